// The game's start: does the engine's part. It builds the four scenes as the editor would, sets the
// scripts' fields, runs frames when told to and takes typed commands (see the README).
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Scenes.Register must run before Engine.Load, which calls Engine.scenes by index. Index 0 builds
// the intro, and nothing in it wakes until the first frame runs.
Scenes.Register();
Engine.Load(0);
string line;
// Reads until the input ends or a script calls Application.Quit, which sets Engine.quit. A quit
// during a wait also ends the wait early, since Engine.Run checks the flag every frame.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words, so a blank line has no words and falls to case null.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The lookup sees only active objects, so click and set treat an inactive object as missing.
    var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        case "quit":
            return;
        case "wait":
            // wait takes seconds, not frames: Engine.Run rounds seconds / Time.deltaTime, so wait
            // 1.5 at 0.02 s runs 75 frames.
            Engine.Run(Number(words[1]));
            break;
        case "screen":
            // No frame runs here. Scripts see the new size the next time they read it, for
            // instance on the next wait.
            Screen.width = int.Parse(words[1]);
            Screen.height = int.Parse(words[2]);
            break;
        case "show":
            Show();
            break;
        // This guard comes before the click and set cases so that they can use target without a
        // null check. With no name, ElementAtOrDefault gives null and the message ends after
        // "named".
        case "click" or "set" when target == null:
            Console.WriteLine("There is no active object named " + words.ElementAtOrDefault(1));
            break;
        case "click":
            // Pointer-down and then click go to the first handler on the object or up its parents,
            // so a click on a child that has no handler reaches its parent's.
            Engine.Click(target);
            break;
        case "set" when target.GetComponent<Slider>() is Slider slider:
            // The Slider property clamps to its range and fires onValueChanged only on a change,
            // so the game's listeners react as they would to a drag.
            slider.value = Number(words[2]);
            break;
        case "set" when target.GetComponent<Dropdown>() is Dropdown dropdown:
            // The Dropdown fires onValueChanged only when the index differs from the current one,
            // so setting the shown option again does nothing.
            dropdown.value = int.Parse(words[2]);
            break;
        default:
            Console.WriteLine("Commands: wait S, click NAME, set NAME VALUE, screen W H, show, quit");
            break;
    }
}

// Invariant culture, so "0.5" parses the same under any machine locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

// Lists the active objects in creation order, one line each, with a clause for each kind of
// component found on the object.
static void Show()
{
    Console.WriteLine(FormattableString.Invariant($"scene {Engine.scene}, time {Time.time:0.00} s"));
    foreach (var g in Engine.Active())
    {
        var rect = g.GetComponent<RectTransform>();
        // Only a nonzero width shows size and position. Width is the only field checked, so a size
        // with only a height stays hidden.
        var line = "  " + g.name + (rect.sizeDelta.x == 0 ? "" : $": size {rect.sizeDelta} at {rect.anchoredPosition}");
        if (g.GetComponent<Text>() is Text text)
            line += $", text \"{text.text}\"";
        if (g.GetComponent<Image>() is Image image)
            line += FormattableString.Invariant($", fill {image.fillAmount:0.##}, alpha {image.color.a:0.##} {image.sprite}");
        if (g.GetComponent<Slider>() is Slider slider)
            line += FormattableString.Invariant($", value {slider.value:0.##}");
        if (g.GetComponent<Dropdown>() is Dropdown dropdown)
            line += $", option {dropdown.value}";
        if (g.GetComponent<Button>() is Button button)
            line += button.interactable ? ", can be pressed" : ", can't be pressed";
        if (g.GetComponent<Toggle>() is Toggle toggle)
            line += toggle.isOn ? ", on" : ", off";
        if (g.GetComponent<Rigidbody>() != null)
            line += ", body at " + g.transform.position;
        if (g.GetComponent<AudioSource>() is AudioSource audio)
            line += FormattableString.Invariant($", clip {audio.clip}, volume {audio.volume:0.##}, {(audio.isPlaying ? "playing" : "stopped")}");
        Console.WriteLine(line);
    }
    // skybox may be null. The ?. then gives null, which formats as empty text, and a Material
    // prints as its name.
    Console.WriteLine(FormattableString.Invariant(
        $"sky {RenderSettings.skybox} rotated {RenderSettings.skybox?.GetFloat("_Rotation"):0.#}, listener volume {AudioListener.volume}"));
}

/// <summary>The four scenes, named and joined as the game's scenes are.</summary>
public static class Scenes
{
    /// <summary>
    /// The array order is the build index used by Engine.Load and SceneManager.LoadScene: 0 intro,
    /// 1 menu, 2 game loading, 3 game.
    /// </summary>
    public static void Register() => Engine.scenes = new Action[] { Intro, Menu, GameLoading, Game };

    /// <summary>
    /// A null parent makes a root. Setting Transform.parent also adds the object to the parent's
    /// children, which activation and click bubbling walk.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() =>
        Make(name, parent).AddComponent<T>();

    /// <summary>
    /// The listener is wired as the editor's OnClick list would wire it, so it runs only while the
    /// Button is interactable.
    /// </summary>
    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static void Intro()
    {
        Console.WriteLine("scene 0");
        // Adsetus and Flurry are roots, and the intro test still finds them active in the menu
        // after the scene change.
        Make<AdsetusManager>("Adsetus").adsetusKey = "adsetus-key";
        Make<FlurryManager>("Flurry").flurryKey = "flurry-key";
        Make<UIResizer>("Resizer");
        var intro = Make<StartLoading>("Intro");
        intro.animSpeed = 0.005f;
        intro.backGround = Make<Image>("Background", intro.gameObject);
        intro.circleLoad = Make<Image>("Circle", intro.gameObject);
        intro.loadingText = Make<Text>("LoadingText", intro.gameObject);
    }

    static void Menu()
    {
        Console.WriteLine("scene 1");
        // The logo, buttons and option panel are children of this root, so a click on a child with
        // no handler of its own goes up to the root's components.
        var root = Make<Image>("Menu").gameObject;
        var menu = root.AddComponent<Menu_1>();
        menu.logo = Make<Image>("Logo", root);
        menu.start = Button("Start", root, menu.StartGame);
        menu.options = Button("Options", root, menu.Options);
        menu.quit = Button("Quit", root, menu.Quit);
        menu.optionPanel = Make<Image>("OptionPanel", root);
        var panel = menu.optionPanel.gameObject;
        // The slider, toggles and text sit under the option panel, so hiding the panel hides them
        // too, because activeInHierarchy follows the parents.
        menu.musicLevel = Make<Slider>("Music", panel);
        menu.volumeText = Make<Text>("VolumeText", panel);
        menu.graphic = Make<Toggle>("Graphic", panel);
        menu.blur = Make<Toggle>("Blur", panel);
        menu.mute = Make<Toggle>("Mute", panel);
        // A root object. The game-loading test still finds it in scene 2, playing GameMusic,
        // although that scene makes no player.
        menu.musicPlayer = Make<AudioSource>("MusicPlayer");
        menu.musicPlayer.clip = new AudioClip { name = "MenuMusic" };
        // Started while building, as a Play On Awake source would be, so it is already playing on
        // the first frame.
        menu.musicPlayer.Play();
    }

    static void GameLoading()
    {
        Console.WriteLine("scene 2");
        var loader = Make<LoadGameScene>("Loader");
        // LoadGameScene and LoadGame share the Loader object. Ok calls LoadGame, and Close calls
        // the loader.
        var loadGame = loader.gameObject.AddComponent<LoadGame>();
        loader.animSpeed = 0.005f;
        loader.clip = new AudioClip { name = "GameMusic" };
        loader.loadBar = Make<Slider>("Bar");
        // Widens the default 0..1 range. The loading test waits for the bar to reach 100 before
        // scene 3 loads.
        loader.loadBar.maxValue = 100;
        loader.loadingText = Make<Text>("LoadingText");
        loadGame.image = Make<Image>("Progress");
        // An Image starts with fillAmount 1, so the progress image starts empty only because of
        // this line.
        loadGame.image.fillAmount = 0;
        Button("Ok", null, loadGame.Ok);
        loader.checkConnection = Make<Image>("CheckConnection");
        // Both scripts work on the same panel: the connection test sees Ok hide it and bring it
        // back, and its child Close button calls the loader's DisableCheckConnect.
        loadGame.panel = loader.checkConnection.gameObject;
        loadGame.wifi = Make<Image>("Wifi", loadGame.panel);
        Button("Close", loadGame.panel, loader.DisableCheckConnect);
    }

    static void Game()
    {
        Console.WriteLine("scene 3");
        var controller = Make<BallController>("Controller");
        var ball = Make<Ball>("ball");
        // Faces -z. The launch test reads the distance as minus the ball's z position.
        ball.transform.forward = new Vector3(0, 0, -1);
        ball.gameObject.AddComponent<Rigidbody>();
        // The launch test finds this Slider inactive while the ball flies and active again after
        // the reset.
        Make<Slider>("Slider").gameObject.AddComponent<SliderController>();
        Make<Text>("Win", Make("WinPanel"));
        Make<Text>("Distance", Make("DistancePanel"));
        Make<Text>("Total");
        Make<Text>("Record");
        Make<SensorPanel>("Sensor").ballController = controller;
        var upgrade = Button("Upgrade", null, ball.Upgrade).gameObject;
        upgrade.AddComponent<UpgradeButton>();
        Make<Text>("Price", upgrade);
        // Both upgrade buttons carry UpgradeButton, and free marks the one whose click, per the
        // upgrade test, raises the power at no cost and asks for one ad.
        var free = Button("FreeUpgrade", null, ball.FreeUpgrade).gameObject;
        free.AddComponent<UpgradeButton>().free = true;
        Make<Text>("Label", free).text = "Free upgrade";
        var sound = Make<Image>("Sound");
        var volume = sound.gameObject.AddComponent<Volume>();
        sound.gameObject.AddComponent<Button>();
        // Chained assignment: the image starts on the SoundOn sprite, which is also the on sprite.
        volume.on = sound.sprite = new Sprite { name = "SoundOn" };
        volume.off = new Sprite { name = "SoundOff" };
        var sky = Make<SkyboxChanger>("Sky");
        sky.Skyboxes = new[] { "DaySky", "SunsetSky", "NightSky" }.Select(n => new Material { name = n }).ToArray();
        // The first sky shows from the start, matching option 0, the Dropdown's initial value.
        // Setting 0 later fires nothing, because the index does not change.
        RenderSettings.skybox = sky.Skyboxes[0];
        // The option argument is dropped. The sky test still sees option 2 put the third material
        // on screen.
        sky.gameObject.AddComponent<Dropdown>().onValueChanged.AddListener(option => sky.ChangeSkybox());
        var rotator = Make<SkyboxRotator>("Rotate");
        rotator.gameObject.AddComponent<Button>().onClick.AddListener(rotator.ToggleSkyboxRotation);
        var flags = Make<DealyedActivation>("Flags");
        // The four flags are children of Flags. The flags test finds them hidden at start and all
        // shown after 0.5 s.
        flags.delay = 0.5f;
        foreach (var flag in new[] { "Flag1", "Flag2", "Flag3", "Flag4" })
            Make(flag, flags.gameObject);
    }
}
