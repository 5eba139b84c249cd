// The start: does Unity's part for the game's scripts and no more. It builds the four scenes in
// code, runs the frames and reads typed commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scene builders must be in Engine.Scenes before the first Frame, because Load only
        // records the name and Frame then runs the builder, followed by Awake and Start of the new
        // scripts.
        Register();
        Engine.Load("Splash");
        Engine.Frame();
        // The loop ends at end of input, on a line that trims to "quit", or once Engine.Quit is
        // set; the flag is tested before each read, so Application.Quit stops input at once.
        for (string line; !Engine.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            Do(line);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs one typed command. Anything unknown prints one line saying so.
    /// </summary>
    public static void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm and a blank line gives no
        // words, which FirstOrDefault turns into the null case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A bad number, a missing argument, a missing object or an exception thrown by a script
        // method (Send passes it on unwrapped) ends here with only its message printed, so the
        // loop goes on.
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                // Frames are counted by rounding seconds / 0.02: "wait 1.5" runs 75 frames, while
                // "wait 0.01" gives 0.5, which rounds to even and runs none.
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                // The second word names the script type and method; each later word is parsed as
                // an int and boxed, so "click levelSelection.Select1 1" calls Select1(1), and no
                // other argument type can be passed.
                case "click": Click(words[1].Split('.'), words.Skip(2).Select(n => (object)int.Parse(n)).ToArray()); break;
                // Found through Named, so a slider under a hidden panel cannot be set until that
                // panel is shown; the value is written directly.
                case "slider": Named(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture); break;
                case "key": Engine.Hold(Enum.Parse<KeyCode>(words[1])); break;
                // The truck's collider is the one entering and the named object is the trigger
                // whose scripts get OnTriggerEnter; exit reaches them only for a pair entered
                // before.
                case "enter": Engine.Enter(Truck(), Named(words[1])); break;
                case "exit": Engine.Exit(Truck(), Named(words[1])); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    // What a button's onClick, or an animation event, does.
    static void Click(string[] target, object[] args)
    {
        // Searches every object, inactive and kept ones too, and takes the first script whose
        // runtime type name matches exactly, in Engine.Objects order.
        var behaviour = Engine.Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == target[0]);
        if (behaviour is null) Console.WriteLine("no behaviour " + target[0]);
        else if (!behaviour.Send(target[1], args)) Console.WriteLine("no method " + target[1]);
    }

    /// <summary>
    /// Objects that are inactive or under an inactive parent are not found; the exception's message
    /// is what Do prints.
    /// </summary>
    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Only the first object tagged "tresh" is used, active or not; a missing object or a missing
    /// Collider both end in the exception.
    /// </summary>
    static Collider Truck() =>
        Engine.Objects.FirstOrDefault(o => o.tag == "tresh")?.GetComponent<Collider>() ?? throw new ArgumentException("no truck in this scene");

    static void Show()
    {
        Console.WriteLine("scene " + Engine.Scene + ", timeScale " + Time.timeScale);
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var slider = o.GetComponent<Slider>();
            var button = o.GetComponent<Button>();
            // Shows the first of text, fill, slider value or locked flag, tested in that order
            // through Object's bool conversion; an interactable button or a bare object prints
            // only its name.
            Console.WriteLine(o.name + (text ? " " + text.text : image ? " fill " + image.fillAmount
                : slider ? " value " + slider.value : button && !button.interactable ? " locked" : ""));
        }
    }

    /// <summary>
    /// The scene builders: just the objects that the scripts' fields and Find name, art left out.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Splash"] = () =>
        {
            Add<SplashSceneScript>("SplashScene").splashImage = Add<Image>("SplashImage");
            Add<AdManager>("AdManager");
        };
        Engine.Scenes["MainMenu"] = () =>
        {
            var menu = Add<Mainmenu>("Mainmenu");
            // Panels start inactive, so children placed under them, such as the sliders, stay
            // hidden from Find until a script shows the panel.
            menu.optionpanel = Obj("OptionPanel", active: false);
            menu.MusicSlider = Add<Slider>("MusicSlider", menu.optionpanel);
            menu.SoundSlider = Add<Slider>("SoundSlider", menu.optionpanel);
            (menu.LoadingPanel, menu.loadingbar) = Loading();
            menu.ExitPanel = Obj("ExitPanel", active: false);
            (menu.BGMusic, menu.buttontap) = Sources();
        };
        Engine.Scenes["LevelSelection"] = () =>
        {
            var selection = Add<levelSelection>("levelSelection");
            selection.LevelButtons = Enumerable.Range(1, 3).Select(n => Add<Button>("LevelButton" + n).gameObject).ToArray();
            (selection.LoadingPanel, selection.loadingbar) = Loading();
            (selection.BGMusic, selection.buttontap) = Sources();
        };
        Engine.Scenes["GamePlay"] = BuildGamePlay;
    }

    static void BuildGamePlay()
    {
        var game = Add<GameM>("GameM");
        game.objectivePanel = Obj("ObjectivePanel", active: false);
        game.objText = Add<Text>("ObjectiveText", game.objectivePanel);
        game.levelFail = Obj("LevelFailPanel", active: false);
        game.levelComplete = Obj("LevelCompletePanel", active: false);
        game.PausPannel = Obj("PausePanel", active: false);
        game.SteeringPanel = Obj("SteeringPanel", active: false);
        (game.LoadingPanel, game.loadingbar) = Loading();
        game.pausebtn = Obj("PauseButton");
        game.countdownText = Add<Text>("Countdown");
        game.tasktext = Add<Text>("Tasks");
        (game.BGMusic, game.buttontap) = Sources();
        game.timers = new[] { 60f, 90f, 120f };
        game.totaltask = new[] { 1, 2, 3 };
        game.objectives = new string[3];
        game.cameraArray = new GameObject[3];
        game.Levels = new GameObject[3];
        for (int n = 1; n <= 3; n++)
        {
            // Level n has n+1 stops, so level 2 reads "at 3 stops".
            game.objectives[n - 1] = "Empty the garbage at " + (n + 1) + " stops before the time runs out";
            game.cameraArray[n - 1] = Obj("Camera" + n, active: false);
            var level = game.Levels[n - 1] = Obj("Level" + n, active: false);
            parking previous = null;
            // Stops run L{n}Stop1 to L{n}Stop{n+1}; only the first starts active, each points to
            // the next through next, and only the last has isComplete set: in level 1, L1Stop1
            // leads to L1Stop2, which completes it.
            for (int k = 1; k <= n + 1; k++)
            {
                var stop = Add<parking>("L" + n + "Stop" + k, level, k == 1);
                stop.gameObject.AddComponent<Collider>();
                // Bar and background hang under the stop and hide with it; trash and garbage hang
                // under the level and outlive it.
                stop.health = Add<Image>(stop.name + "Bar", stop.gameObject).gameObject;
                stop.Background = Obj(stop.name + "Background", stop.gameObject, false);
                stop.trash = Obj(stop.name + "Trash", level, false);
                stop.garbage = Obj(stop.name + "Garbage", level, false);
                // previous is null on the first pass, which the bool conversion reads as false.
                if (previous) previous.next = stop.gameObject;
                previous = stop;
            }
            previous.isComplete = true;
        }
        var truck = Obj("Model_Truck");
        truck.tag = "tresh";
        truck.AddComponent<Collider>();
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<Animation>();
        truck.AddComponent<RCCCarControllerV2>();
        Add<HealthScript>("Health").healthBar = Add<Image>("HealthBar");
        Add<LevelManager>("LevelManager").Objects = Enumerable.Range(1, 3).Select(n => Obj("LevelObject" + n, active: false)).ToArray();
        Add<PickUpScript>("PickUp").gameObject.AddComponent<Collider>();
        Add<LevelComplete>("LevelEnd");
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.Objects, so it belongs to the scene
    /// being built and goes at the next load.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name, parent);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static (GameObject, Image) Loading()
    {
        var panel = Obj("LoadingPanel", active: false);
        return (panel, Add<Image>("LoadingBar", panel));
    }

    static (AudioSource, AudioSource) Sources() => (Add<AudioSource>("BGMusic"), Add<AudioSource>("ButtonTap"));
}
