/*
 * Tests drive the game through the same command path as the host. Open registers the scene
 * builders, clears prefs, passes through Splash so AdManager exists and is kept, sets the given
 * prefs and then loads the wanted scene. Play feeds lines to Program.Do and returns what they
 * print. Shown and Get look objects up with GameObject.Find, which sees only objects active in the
 * hierarchy. Checks cover scene names, panel visibility, timeScale, texts, fill amounts and
 * PlayerPrefs after whole 0.02 s frames.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests, which share the engine's static state, run one after another.
public class GameTests
{
    // Starts as the host does, through Splash (which makes AdManager), with the given prefs.
    static void Open(string scene, params (string key, int value)[] prefs)
    {
        Program.Register();
        // DeleteAll replaces the in-memory dictionary, so playerprefs.txt is never read here, and
        // nothing in these tests calls Save.
        PlayerPrefs.DeleteAll();
        // A test that clicks yes leaves Quit set, and Run would then run no frames.
        Engine.Quit = false;
        Engine.Load("Splash");
        Engine.Frame();
        // Set between the two loads, so the target scene's scripts see these prefs when they start
        // on the next Frame.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        // timeScale is static; an earlier test may have left it at 0.
        Time.timeScale = 1;
        Engine.Load(scene);
        Engine.Frame();
    }

    // Typed commands, as the host reads them; returns what they print.
    static string Play(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out is swapped so output can be returned, and finally puts it back even if a
        // command throws.
        Console.SetOut(output);
        try { Array.ForEach(commands, Program.Do); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// GameObject's bool conversion: false when nothing active has that name.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name);
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void Splash_shows_the_main_menu_after_two_seconds_of_half_speed_time()
    {
        Open("Splash");
        // The title's half speed means each frame adds 0.01 s, so two seconds need about 200
        // frames: 195 frames stay short and 10 more cross the mark.
        Play("wait 3.9");
        Assert.Equal("Splash", Engine.Scene);
        Play("wait 0.2");
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void Settings_sliders_set_the_volumes_for_the_other_scenes()
    {
        Open("MainMenu");
        // settingbtn comes first because the sliders sit under OptionPanel and cannot be found
        // while it is hidden.
        Play("click Mainmenu.settingbtn", "slider MusicSlider 0.25", "slider SoundSlider 0.5", "wait 0.02");
        Assert.Equal(0.25f, Get<AudioSource>("BGMusic").volume);
        Play("click Mainmenu.backmethod");
        Assert.False(Shown("OptionPanel"));
        // Two frames; the first loads the next scene, whose sources are then checked.
        Play("click Mainmenu.playgame", "wait 0.04");
        Assert.Equal((0.25f, 0.5f), (Get<AudioSource>("BGMusic").volume, Get<AudioSource>("ButtonTap").volume));
    }

    [Fact]
    public void Escape_opens_the_exit_panel_and_yes_quits()
    {
        Open("MainMenu");
        Play("key Escape");
        Assert.True(Shown("ExitPanel"));
        Play("click Mainmenu.Nobtn");
        Assert.False(Shown("ExitPanel"));
        Play("click Mainmenu.yesbtn");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void Rate_us_and_more_games_open_the_store()
    {
        Open("MainMenu");
        Assert.Contains("details?id=" + Application.identifier, Play("click Mainmenu.RateUs"));
        Assert.Contains("open https://", Play("click Mainmenu.Moregame"));
    }

    [Fact]
    public void Play_loads_level_selection_whose_choice_loads_gameplay_and_back_the_menu()
    {
        Open("MainMenu");
        Assert.Contains("ad: video", Play("click Mainmenu.playgame"));
        // 0.9 is the load operation's progress before the frame that loads the scene.
        Assert.Equal(0.9f, Get<Image>("LoadingBar").fillAmount);
        Play("wait 0.02");
        Assert.Equal("LevelSelection", Engine.Scene);
        Play("click levelSelection.Select1 1", "wait 0.04");
        Assert.Equal(("GamePlay", 1), (Engine.Scene, PlayerPrefs.GetInt("Level")));
        Open("LevelSelection");
        Play("click levelSelection.Back", "wait 0.02");
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Theory]
    [InlineData(0, 1)] // first start: level 1 is open
    [InlineData(2, 2)]
    [InlineData(9, 3)] // never more than the buttons
    public void Level_selection_opens_levels_up_to_UnlockLevel(int unlocked, int open)
    {
        Open("LevelSelection", ("UnlockLevel", unlocked));
        // Open buttons: 0 unlocked still opens one, 2 opens two, 9 is capped at the three buttons
        // built.
        for (int n = 1; n <= 3; n++) Assert.Equal(n <= open, Get<Button>("LevelButton" + n).interactable);
    }

    [Fact]
    public void Gameplay_starts_the_chosen_level_frozen_behind_its_objective()
    {
        Open("GamePlay", ("Level", 2));
        Assert.True(Shown("Level2") && !Shown("Level1") && Shown("ObjectivePanel"));
        Assert.StartsWith("Empty the garbage at 3 stops", Get<Text>("ObjectiveText").text);
        Assert.Equal(("2", 0f), (Get<Text>("Tasks").text, Time.timeScale));
        Play("click GameM.BackbtnPanel");
        Assert.Equal((false, 1f), (Shown("ObjectivePanel"), Time.timeScale));
        Play("click GameM.objbutton1");
        Assert.Equal((true, 0f), (Shown("ObjectivePanel"), Time.timeScale));
    }

    [Fact]
    public void Countdown_stops_behind_objective_and_pause_and_fails_the_level_at_zero()
    {
        Open("GamePlay", ("Level", 3));
        Play("click GameM.BackbtnPanel", "wait 1.5", "click GameM.objbutton1", "wait 1");
        // Level 3's countdown starts at 120 s; only the 1.5 s with the objective closed count, as
        // the objective sets timeScale to 0, leaving 118.5 s, shown as 0:01:58.
        Assert.Equal("0:01:58", Get<Text>("Countdown").text);
        Play("click GameM.BackbtnPanel", "click GameM.Paused", "wait 1");
        Assert.Equal("0:01:58", Get<Text>("Countdown").text);
        Assert.True(Shown("PausePanel") && !Shown("PauseButton"));
        Play("click GameM.ResumeButton");
        Assert.True(!Shown("PausePanel") && Shown("PauseButton") && !Shown("LevelFailPanel"));
        // 5930 frames, a little more than the 118.5 s left.
        Play("wait 118.6");
        Assert.True(Shown("LevelFailPanel"));
        Assert.Equal("0:00:00", Get<Text>("Countdown").text);
        Assert.False(Get<AudioSource>("BGMusic").isPlaying);
    }

    [Fact]
    public void Staying_at_a_stop_fills_its_bar_and_moves_on_to_the_next()
    {
        Open("GamePlay", ("Level", 1));
        Play("click GameM.BackbtnPanel", "enter L1Stop1", "wait 2");
        Assert.True(Shown("L1Stop1Background") && Get<Image>("L1Stop1Bar").fillAmount > 0.2f);
        Play("exit L1Stop1");
        Assert.True(!Shown("L1Stop1Background") && Get<Image>("L1Stop1Bar").fillAmount == 0);
        Play("enter L1Stop1", "wait 7");
        var truck = GameObject.Find("Model_Truck");
        Assert.True(Shown("L1Stop2") && !Shown("L1Stop1") && Shown("Camera1") && Shown("L1Stop1Trash"));
        Assert.Equal("0", Get<Text>("Tasks").text);
        Assert.True(truck.GetComponent<Rigidbody>().isKinematic && truck.GetComponent<Animation>().isPlaying);
        Play("wait 3");
        Assert.True(!Shown("Camera1") && !Shown("L1Stop1Trash") && Shown("L1Stop1Garbage"));
        Assert.False(truck.GetComponent<Rigidbody>().isKinematic || truck.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void Level_completes_three_seconds_after_the_last_stop()
    {
        Open("GamePlay", ("Level", 1), ("UnlockLevel", 1));
        // Ten seconds finish the first stop, as the previous test shows takes 7 s plus 3; the
        // second stop then needs 7 s and the panel 3 more.
        Play("click GameM.BackbtnPanel", "enter L1Stop1", "wait 10", "enter L1Stop2", "wait 7");
        Assert.False(Shown("LevelCompletePanel"));
        Play("wait 3");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(("0", 2), (Get<Text>("Tasks").text, PlayerPrefs.GetInt("UnlockLevel")));
    }

    [Theory]
    [InlineData(2, 3)] // the highest unlocked level unlocks the next
    [InlineData(1, 2)] // a lower one does not
    public void Level_complete_event_unlocks_only_from_the_highest_level(int level, int unlockedAfter)
    {
        Open("GamePlay", ("Level", level), ("UnlockLevel", 2));
        // Calls EndLevel directly, as an animation event would.
        Assert.Contains("ad: interstitial", Play("click LevelComplete.EndLevel"));
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockLevel"));
    }

    [Fact]
    public void Steering_panel_chooses_buttons_tilt_or_wheel()
    {
        Open("GamePlay", ("Level", 1));
        Play("click GameM.StaringPanel");
        Assert.Equal((true, 0f), (Shown("SteeringPanel"), Time.timeScale));
        var car = RCCCarControllerV2.obj;
        foreach (var (choice, tilt, wheel) in new[] { ("Tilt", true, false), ("steeringwheel", false, true), ("Btn", false, false) })
        {
            Play("click GameM." + choice, "wait 0.02");
            Assert.Equal((tilt, wheel), (car.useAccelerometerForSteer, car.steeringWheelControl));
        }
        Play("click GameM.Back1");
        Assert.Equal((false, 1f), (Shown("SteeringPanel"), Time.timeScale));
    }

    [Theory]
    [InlineData("restart", "GamePlay")]
    [InlineData("Next", "LevelSelection")]
    [InlineData("Back", "LevelSelection")]
    [InlineData("Homebtn", "MainMenu")]
    public void Level_buttons_load_their_scene_through_the_loading_panel(string button, string scene)
    {
        Open("GamePlay", ("Level", 1));
        // The pressed button's loading bar shows at once; one frame later the new scene is built
        // with its own panel hidden.
        Play("click GameM." + button);
        Assert.True(Shown("LoadingBar"));
        Play("wait 0.02");
        Assert.Equal((scene, false), (Engine.Scene, Shown("LoadingPanel")));
    }

    [Fact]
    public void Health_drains_five_of_a_hundred_every_two_seconds()
    {
        Open("GamePlay", ("Level", 1));
        Assert.Equal(0.95f, Get<Image>("HealthBar").fillAmount);
        Play("click GameM.BackbtnPanel", "wait 2.1");
        Assert.Equal(0.9f, Get<Image>("HealthBar").fillAmount);
    }

    [Fact]
    public void Level_manager_shows_the_saved_object_and_triggers_log()
    {
        // "level" differs in case from "Level"; value 2 picks index 2, LevelObject3.
        Open("GamePlay", ("Level", 1), ("level", 2));
        Assert.True(Shown("LevelObject3") && !Shown("LevelObject1"));
        Assert.Contains("you are in position", Play("click LevelManager.triggercall"));
        Assert.Contains("onEnter", Play("enter PickUp"));
    }
}
