/*
 * Runs one unloading stop: while a collider tagged "tresh" stays in this trigger a progress bar
 * fills, and leaving empties it. A full bar freezes and animates Model_Truck, shows the trash,
 * switches to the level camera and disables this stop; three seconds later wait restores the truck
 * and camera and shows the garbage. A set next stop is counted and activated, and an isComplete
 * stop ends the level after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class parking : MonoBehaviour
{

    public GameObject next;

    public GameObject health;
    public GameObject Background;
    public bool isComplete;
    public GameObject trash;
    public GameObject garbage;
    // Use this for initialization
    void Start()
    {
        health.GetComponent<Image>().fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "tresh")
        {
            Background.SetActive(true);
            // Each physics step inside adds 0.003; fillAmount is clamped to 1, so after 334 steps
            // it equals 1 exactly and the check below passes.
            health.GetComponent<Image>().fillAmount = health.GetComponent<Image>().fillAmount + 0.003f;
            if (health.GetComponent<Image>().fillAmount == 1)
            {
                health.GetComponent<Image>().fillAmount = 0;
                Background.SetActive(false);
             trash.SetActive(true);
            GameObject.Find("Model_Truck").GetComponent<Rigidbody>().isKinematic = true;
           
                Invoke("wait", 3);
                gameObject.SetActive(false);
                GameM.instance.camer();
                
                GameObject.Find("Model_Truck").GetComponent<Animation>().Play();
              
                // Only stops that hand over to a next stop raise the task count.
                if (next)
                {
                    GameM.instance.task();
                    next.SetActive(true);
                }
                Debug.Log("Parking Done");
                if (isComplete)
                {
                    Invoke("animDelay", 3);
                }
            }
        }
    }
    void animDelay()
    {
        GameM.instance.LevelComplete();
    }
    private void wait()
    {
        GameM.instance.cameexit();
        GameObject.Find("Model_Truck").GetComponent<Animation>().Stop();
        GameObject.Find("Model_Truck").GetComponent<Rigidbody>().isKinematic = false;
        trash.SetActive(false);
        garbage.SetActive(true);
    }
    void OnTriggerExit(Collider other)
    {
        // The truck leaving before the bar fills throws away the progress.
        if (other.tag == "tresh")
        {
            health.GetComponent<Image>().fillAmount = 0;
            Background.SetActive(false);
        }
    }

}
