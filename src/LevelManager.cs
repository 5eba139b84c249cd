/*
 * Registers itself as the static instance and, on Start, activates the Objects entry picked by the
 * "level" key, read as a zero-based index.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance = null;
    public GameObject[] Objects;

    void Awake()
    {
       
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        Objects[PlayerPrefs.GetInt("level")].SetActive(true);

    }

    public void triggercall()
    {
        Debug.Log("you are in position");
    }
}
