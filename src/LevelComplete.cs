/*
 * Forwards EndLevel to GameM.instance.LevelComplete; Start and Update do nothing.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
    void EndLevel()
    {
        GameM.instance.LevelComplete();
    }
}
