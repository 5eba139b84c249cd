/*
 * Runs one gameplay level. Awake reads the chosen level number from PlayerPrefs and uses it, minus
 * one, to pick the active level object, objective text, time limit and task count, and Start stops
 * time until the objective panel is closed. Each frame Update applies the stored control mode to
 * the shared car controller and refreshes the remaining-task count, while FixedUpdate runs the
 * countdown that fails the level at zero. Other scripts reach this object through the static
 * instance to count tasks, switch the level camera and finish the level. Button handlers pause and
 * resume by setting Time.timeScale, and scene changes go through coroutines that load
 * asynchronously while filling the loading bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class GameM : MonoBehaviour
{
    public string[] objectives;
    public Text objText;
    public GameObject objectivePanel;

    /// <summary>
    /// Set by the first GameM to wake and left unchanged by any later one; parking and
    /// LevelComplete reach this object through it.
    /// </summary>
    public static GameM instance;
    public GameObject levelFail;
    public GameObject levelComplete;
   
    public GameObject PausPannel;
   
    public GameObject SteeringPanel;
   
    public GameObject LoadingPanel;
    public GameObject camera1;
    public GameObject objbutton;
    public GameObject pausebtn;
    public GameObject carcollidertext;
    public float[] timers;
    public GameObject[] cameraArray;
    /// <summary>
    /// Seconds left in the level, taken from timers for this level and counted down in FixedUpdate.
    /// </summary>
    private float timer;
    public Text carDamageText;
    /// <summary>
    /// One-based level number from the "Level" key; every per-level array here is indexed with it
    /// minus one.
    /// </summary>
    private int CurrentLevel;
    /// <summary>
    /// Holds the same one-based level number and picks this level's entry in cameraArray.
    /// </summary>
    private int cameras;
    public GameObject[] Levels;
    public GameObject[] Cars;
    public Text countdownText;
    public Text counttext;
    public bool Pause;
    public Image loadingbar;
    AsyncOperation async;
    public AudioSource BGMusic;
    public AudioSource buttontap;
    public int[] totaltask;
    internal int completed;
    internal int remaining;
    public Text tasktext;
    void Awake()
    {
        AdManager.instance.InitialAds();
        if (instance == null)
        {
            instance = this;
        }
        
        // Needs a stored value from 1 up to the length of Levels, objectives, timers and
        // totaltask, as levelSelection.Select1 writes; level 2 uses index 1 of each array.
        CurrentLevel = PlayerPrefs.GetInt("Level");
        Levels[CurrentLevel-1].SetActive(true);   
        objText.text = objectives[CurrentLevel- 1];
        objectivePanel.SetActive(true);
        timer = timers[CurrentLevel- 1];
        cameras = PlayerPrefs.GetInt("Level");
        tasktext.text = totaltask[CurrentLevel-1].ToString();
    }
    void Start()
    {
        // A time scale of zero stops FixedUpdate, so the countdown does not run while the
        // objective panel is up; BackbtnPanel sets it back to 1.
        Time.timeScale = 0;
        BGMusic.volume = PlayerPrefs.GetFloat("Music");
        buttontap.volume = PlayerPrefs.GetFloat("Sound");
        BGMusic.Play();
        Pause=false;
        buttontap.Stop();
    }

    void Update()
    {
        // Control 0 means on-screen buttons, 1 tilt and 2 steering wheel, as Btn, Tilt and
        // steeringwheel store; any other value leaves the controller's flags as they are.
        if (PlayerPrefs.GetInt("Control")==0)
        {
            RCCCarControllerV2.obj.useAccelerometerForSteer = false;
            RCCCarControllerV2.obj.steeringWheelControl = false;
        }
        if (PlayerPrefs.GetInt("Control") == 1)
        {
            RCCCarControllerV2.obj.useAccelerometerForSteer = true;
            RCCCarControllerV2.obj.steeringWheelControl = false;
        }
        if (PlayerPrefs.GetInt("Control") == 2)
        {
            RCCCarControllerV2.obj.useAccelerometerForSteer = false;
            RCCCarControllerV2.obj.steeringWheelControl = true;
        }
        // task() raises completed once per finished stop, so the shown number counts down from
        // totaltask. For example, 5 tasks with 2 done shows 3.
        remaining= totaltask[CurrentLevel-1] - completed;
        tasktext.text = remaining.ToString();
    }
    public void task()
    {
        completed++;
    }
    void FixedUpdate()
    {
        // Time.deltaTime here is the scaled fixed step, and FixedUpdate does not run at a time
        // scale of 0, so the clock halts whenever a panel has stopped time.
        timer = timer - Time.deltaTime;
        // Example: a timer of 125.7 gives seconds 5, minutes 2 and hours 0, shown as 0:02:05.
        int seconds = (int)(timer % 60);
        int minutes = (int)(timer / 60) % 60;
        int hours = (int)(timer / 3600) % 24;
        countdownText.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
       
        CountDown();
    }
    public void LevelComplete()
    {
        AdManager.instance.ShowInterstitial();
        Debug.Log("this is value of level  :" + PlayerPrefs.GetInt("UnlockLevel"));
        levelComplete.SetActive(true);
        // A new level is unlocked only when the highest unlocked level is cleared: with
        // UnlockLevel 3, clearing level 3 stores 4, while replaying level 2 leaves it at 3.
        if (CurrentLevel == PlayerPrefs.GetInt("UnlockLevel"))
        {
            PlayerPrefs.SetInt("UnlockLevel", PlayerPrefs.GetInt("UnlockLevel") + 1);
            Debug.Log("this is value of level  :" + PlayerPrefs.GetInt("UnlockLevel"));
        }
        Time.timeScale = 0;
    }
    public  void steeringwheel()
    {
        PlayerPrefs.SetInt("Control", 2);
    }
    public void Tilt()
    {
        PlayerPrefs.SetInt("Control", 1);
    }
    public void Btn()
    {
        PlayerPrefs.SetInt("Control", 0);
    }
    public void restart()
    {
        AdManager.instance.ShowUnityAd();
        BGMusic.Play();
        LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene1");
        Time.timeScale = 1.0f;
    }
   public void Next()
    {
        AdManager.instance.ShowUnityAd();
        buttontap.Play();
        LoadingPanel.SetActive(true);
        // Next and Back both go to level selection; the coroutine resets the time scale, so Next
        // does not set it itself.
        StartCoroutine("LoadScene2");
    }
    public void Back()
    {
        AdManager.instance.ShowUnityAd();
        Time.timeScale = 1.0f;
        buttontap.Play();
        LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene2");
    }
    public void Resume()
    {
        Time.timeScale = 1.0f;
    }
    public void Homebtn()
    {
        AdManager.instance.ShowUnityAd();
        buttontap.Play();
        LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene3");
    }
    public void CountDown()
    {
        // Clamping to 0 keeps the display from going negative; LevelFailMethod stops time, which
        // also stops the FixedUpdate calls that would repeat the failure.
        if (timer <= 0)
        {
            timer = 0;
            LevelFailMethod();
        }

    }
    public void LevelFailMethod()
    {
        AdManager.instance.ShowUnityAd();
        BGMusic.Stop();
        levelFail.SetActive(true);
        Time.timeScale = 0;
    }

    void Movenext()
    {
        SceneManager.LoadScene("LevelSelection");
        
    }
    public  void Paused()
    {
        AdManager.instance.ShowUnityAd();
        // The toggle picks 0 or 1, but the last line of this method replaces it with a near-zero
        // scale, so after any call time is all but stopped until ResumeButton sets 1.
        Pause = !Pause;
        if (Pause)
        {
            Time.timeScale =0f;
        }
        else if(!Pause)
        {
            Time.timeScale =1f;
        }
        PausPannel.SetActive(true);
        pausebtn.SetActive(false);
        Time.timeScale = 0.0000001f;
    }
  public  void ResumeButton()
    {
        Time.timeScale = 1.0f;
        PausPannel.SetActive(false);
        pausebtn.SetActive(true);
    }
    public void StaringPanel()
    {
        SteeringPanel.SetActive(true);
        Time.timeScale = 0f;
    }
    public void Back1()
    {
        Time.timeScale = 1.0f;
        SteeringPanel.SetActive(false);
    }
    public void BackbtnPanel()
    {
        objectivePanel.SetActive(false);
        Time.timeScale = 1f;
    }
    public void camer()
    {
        // Level N uses cameraArray[N-1]; parking turns it on when a stop is done, and parking.wait
        // turns it off three seconds later through cameexit.
        cameraArray[cameras-1].SetActive(true);
    }
    public void cameexit()
    {
        cameraArray[cameras-1].SetActive(false);
    }
    public void objbutton1()
    {
        objectivePanel.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Coroutines advance each frame even at a time scale of 0, so the load proceeds after a pause
    /// or failure; the scale is set to 1 before the next scene runs.
    /// </summary>
    IEnumerator LoadScene3()
    {
        async = SceneManager.LoadSceneAsync("MainMenu");
        Time.timeScale = 1;
        while (!async.isDone)
        {
            // The null check lets the load finish in a scene with no loading bar; the bar follows
            // AsyncOperation.progress as it rises from 0.
            if (loadingbar)
            {
                loadingbar.fillAmount = async.progress;
            }
            yield return null;
        }
    }
    IEnumerator LoadScene2()
    {
        // Same loading loop as LoadScene3, targeting the level selection scene.
        async = SceneManager.LoadSceneAsync("LevelSelection");
        Time.timeScale = 1;
        while (!async.isDone)
        {
            if (loadingbar)
            {
                loadingbar.fillAmount = async.progress;
            }
            yield return null;
        }
    }
    IEnumerator LoadScene1()
    {
        // Same loading loop, reloading the gameplay scene for a restart.
        async = SceneManager.LoadSceneAsync("GamePlay");
        Time.timeScale = 1;
        while (!async.isDone)
        {
            if (loadingbar)
            {
                loadingbar.fillAmount = async.progress;
            }
            yield return null;
        }
    }
}
