/*
 * Drives the main menu: it plays music, keeps the music and sound sliders in step with
 * PlayerPrefs, and handles buttons for settings, rating, other games, quitting and starting play.
 * Starting play shows the loading panel and loads level selection asynchronously while filling the
 * bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Mainmenu : MonoBehaviour
{
    public GameObject optionpanel;
    public GameObject LoadingPanel;
    public GameObject ExitPanel;
    AsyncOperation async;
    public Image loadingbar;
    public AudioSource BGMusic;
    public AudioSource buttontap;

    public Slider MusicSlider;
    public Slider SoundSlider;

    void Start()
    {
        BGMusic.Play();
        // The time scale persists across scenes, so it is reset here after the splash or gameplay
        // may have changed it.
        Time.timeScale = 1;
        AdManager.instance.InitialAds();

        // A missing key reads as 0, so on a first run both sliders, and the volumes Update copies
        // from them, start silent.
        MusicSlider.value = PlayerPrefs.GetFloat("Music");
        SoundSlider.value = PlayerPrefs.GetFloat("Sound");
    }
    void Update()
    {
        BGMusic.volume = MusicSlider.value;
        buttontap.volume = SoundSlider.value;
        // GameM and levelSelection read these saved values as their volumes.
        PlayerPrefs.SetFloat("Music", MusicSlider.value);
        PlayerPrefs.SetFloat("Sound", SoundSlider.value);

        // GetKey is true on every frame the key is held, so the panel simply stays shown.
        if (Input.GetKey(KeyCode.Escape))
        {
            ExitPanel.SetActive(true);
        }
    } 
    
   public void yesbtn()
    {
        Application.Quit();
    }
    public void Nobtn()
    {
        ExitPanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void playgame()
    {
       buttontap.Play();
        AdManager.instance.ShowUnityAd();
      LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene");
    }
    public void backmethod()
    {
        AdManager.instance.ShowUnityAd();
        optionpanel.SetActive(false);
   
    }
 public void settingbtn()
    {
        buttontap.Play();
        AdManager.instance.ShowUnityAd();
        optionpanel.SetActive(true);
    }
    public void RateUs()
    {
        buttontap.Play();
        // Builds the store page address from this app's own identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Moregame()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
    IEnumerator LoadScene()
    {
       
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
}
