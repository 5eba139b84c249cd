/*
 * Logs a message when any collider enters this trigger; nothing else happens.
 */
using UnityEngine;

public class PickUpScript : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("onEnter");
      
    }
}
