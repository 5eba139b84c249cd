/*
 * Builds the level select screen: on Start it locks every level button, then unlocks as many as
 * the stored UnlockLevel count allows, starting from the first. Choosing a level stores its
 * one-based number under "Level" for GameM and loads the gameplay scene asynchronously, while Back
 * returns to the main menu; both fill the loading bar during the load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;

public class levelSelection : MonoBehaviour
{
    public bool ready;
    public GameObject[] LevelButtons;
    public GameObject LoadingPanel;
    public Image loadingbar;
    AsyncOperation async;
    public AudioSource BGMusic;
    public AudioSource buttontap;

    // Use this for initialization
    void Start()
    {
        BGMusic.Play();
        AdManager.instance.InitialAds();
        BGMusic.volume = PlayerPrefs.GetFloat("Music");
        buttontap.volume = PlayerPrefs.GetFloat("Sound");

        if (LevelButtons.Length>0)
        {
            for(int i = 0; i < LevelButtons.Length; i++)
            {
                LevelButtons[i].GetComponent<Button>().interactable = false;
            }
            // A missing key reads as 0, so the first visit stores 1 and level one opens.
            if (PlayerPrefs.GetInt("UnlockLevel") == 0)
            {
                PlayerPrefs.SetInt("UnlockLevel", 1);
            }
            // Example: UnlockLevel 3 with 10 buttons enables buttons 0 to 2; the length check
            // stops at the last button when more levels are unlocked than there are buttons.
            for (int i = 0; i < PlayerPrefs.GetInt("UnlockLevel") && i < LevelButtons.Length; i++)
            {
                Debug.Log(PlayerPrefs.GetInt("UnlockLevel"));
                LevelButtons[i].GetComponent<Button>().interactable = true;
            }
        }
    }
    public void Select1(int value)
    {
        AdManager.instance.ShowUnityAd();
        // The value must be one-based, since GameM indexes its arrays with it minus one.
        PlayerPrefs.SetInt("Level", value);
        LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene1");
    }
    public void Back()
    {
        AdManager.instance.ShowUnityAd();
        buttontap.Play();
        LoadingPanel.SetActive(true);
        StartCoroutine("LoadScene2");
    }

    IEnumerator LoadScene1()
    {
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
    IEnumerator LoadScene2()
    {
        async = SceneManager.LoadSceneAsync("MainMenu");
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
