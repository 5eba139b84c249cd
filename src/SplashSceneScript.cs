/*
 * Runs the splash at half speed, then loads MainMenu; Invoke counts scaled time, so the 2 second
 * delay lasts about 4 real seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashSceneScript : MonoBehaviour {
    public Image splashImage;
    // Use this for initialization
    void Start () {
        Time.timeScale = 0.5f;
        Invoke("CallSplash", 2.0f);
	}
	
    void CallSplash()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
