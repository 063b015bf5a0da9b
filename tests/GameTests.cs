/*
 * Plays the example scenes on the stub engine and checks what the scripts leave in PlayerPrefs, on
 * objects and in the console. Each test starts from the constructor's reset: console captured,
 * saved prefs deleted, a fixed random seed, the default screen, volume and frame time, and the
 * scene list registered. Load begins a fresh run at one scene and runs one frame, so Awake and
 * Start have run before any assertion. StartGame plays the intro through to the menu. The captured
 * output also records the ads and the Java bridge calls.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes that example/ builds, as a player would, and reads what the scripts left.</summary>
public class GameTests
{
    readonly StringWriter output = new();

    public GameTests()
    {
        // Set before anything prints, so Ads counts only this test's ads.
        Console.SetOut(output);
        // Clears both the cache and the file, so counts such as StartsCount begin at zero in every
        // test.
        PlayerPrefs.DeleteAll();
        // A fixed seed gives the same prices each run, though the tests still check ranges.
        UnityEngine.Random.seed = 7;
        Screen.width = 1920;
        Screen.height = 1080;
        AudioListener.volume = 1;
        Time.deltaTime = 0.02f;
        Scenes.Register();
    }

    int Ads => Regex.Matches(output.ToString(), "an ad was asked for").Count;

    /// <summary>The scene's object of that name, active or not.</summary>
    static GameObject Named(string name) => Engine.objects.Last(g => g.name == name);

    static T Get<T>(string name) => Named(name).GetComponent<T>();

    /// <summary>
    /// Goes through GameObject.Find, so an inactive target gives null and Engine.Click then does
    /// nothing.
    /// </summary>
    static void Click(string name) => Engine.Click(GameObject.Find(name));

    /// <summary>A new run of the game, at that scene.</summary>
    static void Load(int scene)
    {
        // A test that clicked Quit leaves the flag set, and Engine.Run would then run no frames.
        Engine.quit = false;
        // everything = true also destroys kept objects and resets the physics time, so no managers
        // or music carry over.
        Engine.Load(scene, true);
        Engine.Step();
    }

    /// <summary>From the intro to the menu, as at each start of the game.</summary>
    static void StartGame()
    {
        Load(0);
        // 6 s at 0.02 s is 300 frames; the intro test shows the menu arrives between 4 and 6 s.
        Engine.Run(6);
        Assert.Equal(1, Engine.scene);
    }

    /// <summary>
    /// Strips a unit or sign, as in "120m", "45$" or "+45".
    /// </summary>
    static int Number(string text) => int.Parse(text.Trim('m', '$', '+'));

    [Fact]
    public void IntroFadesShowsOneAdAndLoadsTheMenuKeepingTheManagers()
    {
        Load(0);
        var background = Get<Image>("Background");
        Engine.Run(4);
        Assert.Equal(0, Engine.scene);
        // An alpha between 0.1 and 0.9 at 4 s shows the fade is under way but not done.
        Assert.InRange(background.color.a, 0.1f, 0.9f);
        Engine.Run(2);
        Assert.Equal(1, Engine.scene);
        Assert.Equal(1, Ads);
        Assert.Contains("an ad was asked for (key adsetus-key)", output.ToString());
        // The Java bridge prints each call, and a call's result prints as the class name followed
        // by the member path.
        Assert.Contains("build(com.unity3d.player.UnityPlayer.currentActivity, flurry-key)", output.ToString());
        Assert.NotNull(GameObject.Find("Adsetus"));
        Assert.NotNull(GameObject.Find("Flurry"));
    }

    [Fact]
    public void MenuTakesItsLayoutFromANewScreenSize()
    {
        StartGame();
        Screen.width = 1200;
        Screen.height = 600;
        // One frame lets the layout pick up the 1200 by 600 size.
        Engine.Step();
        Assert.Equal(new Vector2(600, 150), Get<Image>("Logo").rectTransform.sizeDelta);
        Assert.Equal(new Vector2(300, 100), Get<RectTransform>("Start").sizeDelta);
        Assert.Equal(new Vector2(150, 50), Get<RectTransform>("Quit").anchoredPosition);
        Assert.Equal(new Vector2(400, 600), Get<RectTransform>("OptionPanel").sizeDelta);
    }

    [Fact]
    public void MenuCountsStartsStoresTheVolumeStartsAndQuits()
    {
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("StartsCount"));
        Assert.Equal(0.33f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.33f, Get<Slider>("Music").value);
        // The setter fires onValueChanged, and the menu's listener stores and applies the new
        // volume.
        Get<Slider>("Music").value = 0.6f;
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.6f, Get<AudioSource>("MusicPlayer").volume);
        Click("Quit");
        Assert.True(Engine.quit);

        // A second StartGame reloads everything except PlayerPrefs, so the count and the volume
        // come back from the file.
        StartGame();
        Assert.Equal(2, PlayerPrefs.GetInt("StartsCount"));
        Assert.Equal(0.6f, Get<Slider>("Music").value);
        Click("Start");
        // LoadScene only sets pending, and the scene changes at the end of this Step.
        Engine.Step();
        Assert.Equal(2, Engine.scene);
    }

    [Fact]
    public void OptionsSlideOpenAndAClickOutsideThePanelClosesIt()
    {
        StartGame();
        var panel = Get<RectTransform>("OptionPanel");
        Click("Options");
        Engine.Run(1.5f);
        // An x at or below -320 counts as open and at or above 320 as closed.
        Assert.True(panel.anchoredPosition.x <= -320);
        Click("OptionPanel");
        Engine.Run(1.5f);
        Assert.True(panel.anchoredPosition.x <= -320);
        Click("Logo");
        Engine.Run(1.5f);
        Assert.True(panel.anchoredPosition.x >= 320);
    }

    [Fact]
    public void GameLoadingPlaysTheGameMusicFillsTheBarAndLoadsTheGame()
    {
        StartGame();
        Click("Start");
        Engine.Run(1);
        var music = Get<AudioSource>("MusicPlayer");
        Assert.Equal("GameMusic", music.clip.name);
        Assert.True(music.isPlaying);
        var bar = Get<Slider>("Bar");
        // 45 s is 2250 frames, enough for the bar to fill and scene 3 to load.
        Engine.Run(45);
        Assert.Equal(100, bar.value);
        Assert.Equal(3, Engine.scene);
    }

    [Fact]
    public void ConnectionPanelComesBackAfterOkAndCloseHidesIt()
    {
        StartGame();
        Click("Start");
        Engine.Step();
        var panel = Named("CheckConnection");
        Click("Ok");
        // After 1.6 s the panel is back, and the steps below place its return between 1.4 and 1.6
        // s after Ok.
        Engine.Run(1.6f);
        Assert.True(panel.activeSelf);
        Click("Ok");
        Assert.False(panel.activeSelf);
        Engine.Run(1.4f);
        Assert.False(panel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(panel.activeSelf);
        Click("Close");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ATapLaunchesTheBallWhichPaysForItsDistanceAndIsReset()
    {
        Load(3);
        var ball = Named("ball");
        Click("Sensor");
        Engine.Step();
        // The frame after the tap shows the ball and hides the launch slider.
        Assert.True(ball.activeSelf);
        Assert.Null(GameObject.Find("Slider"));
        Engine.Run(1);
        Click("Sensor");
        Engine.Run(10);
        // Vector3 == allows an error of 1e-5 in length; the physics step zeroes a body's
        // velocities once its speed drops below 0.1.
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
        int distance = Number(Get<Text>("Distance").text);
        // The distance is within 1 m of -z.
        Assert.Equal(-ball.transform.position.z, distance, 1f);
        int money = PlayerPrefs.GetInt("Money");
        // The money is within 10% of the distance; the -1 leaves room for rounding down.
        Assert.InRange(money, distance * 0.9f - 1, distance * 1.1f);
        Assert.Equal(money, Number(Get<Text>("Win").text));
        Assert.Equal(distance, PlayerPrefs.GetInt("Record"));

        // Three more seconds reset the game: ball hidden, slider back, totals shown with "$" and
        // "m".
        Engine.Run(3);
        Assert.False(ball.activeSelf);
        Assert.NotNull(GameObject.Find("Slider"));
        Assert.Equal(money + "$", Get<Text>("Total").text);
        Assert.Equal(distance + "m", Get<Text>("Record").text);
        Click("Sensor");
        Engine.Step();
        Assert.True(ball.activeSelf);
    }

    [Fact]
    public void AtMoreFramesThanPhysicsStepsTheBallFliesBeforeItIsScored()
    {
        Load(3);
        // Two frames a physics step: the launch falls on a frame with one, the next frame has none.
        Time.deltaTime = 0.01f;
        Engine.Step();
        Click("Sensor");
        Engine.Run(11);
        Assert.True(PlayerPrefs.GetInt("Record") > 100);
    }

    [Fact]
    public void AShorterLaunchLeavesTheRecord()
    {
        // A saved record above any launch must survive the flight.
        PlayerPrefs.SetInt("Record", 100000);
        Load(3);
        Click("Sensor");
        Engine.Run(11);
        Assert.Equal(100000, PlayerPrefs.GetInt("Record"));
        Assert.Equal("100000m", Get<Text>("Record").text);
    }

    [Fact]
    public void UpgradesCostTheirPriceRaiseItAndRaiseThePower()
    {
        Load(3);
        Assert.Equal(50, PlayerPrefs.GetFloat("Power"));
        int price = PlayerPrefs.GetInt("Next");
        // The first price comes from the seeded Random.Range.
        Assert.InRange(price, 840, 969);
        Assert.Equal(price + "$", Get<Text>("Price").text);
        // With no money the button can't be pressed, and Button fires only when interactable, so
        // this click changes nothing.
        Assert.False(Get<Button>("Upgrade").interactable);
        Click("Upgrade");
        Assert.Equal(50, PlayerPrefs.GetFloat("Power"));

        PlayerPrefs.SetInt("Money", price + 10);
        // One frame lets the upgrade button see the money and enable itself.
        Engine.Step();
        Click("Upgrade");
        Assert.Equal(10, PlayerPrefs.GetInt("Money"));
        // The price grows to between two and three times its old value, and the power rises by
        // 1.5.
        Assert.InRange(PlayerPrefs.GetInt("Next"), price * 2, price * 3 - 1);
        Assert.Equal(PlayerPrefs.GetInt("Next") + "$", Get<Text>("Price").text);
        Assert.Equal(51.5f, PlayerPrefs.GetFloat("Power"));

        Click("FreeUpgrade");
        Assert.Equal(53, PlayerPrefs.GetFloat("Power"));
        // The free upgrade asks for the only ad in this test.
        Assert.Equal(1, Ads);
    }

    [Fact]
    public void SoundSwitchTurnsTheListenerOffForLaterGames()
    {
        Load(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
        Click("Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(-1, PlayerPrefs.GetInt("Volume"));
        Assert.Equal("SoundOff", Get<Image>("Sound").sprite.name);

        // Reset by hand to show that the next load sets the volume back to 0 from the saved -1.
        AudioListener.volume = 1;
        Load(3);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("SoundOff", Get<Image>("Sound").sprite.name);
    }

    [Fact]
    public void SkyPickerSetsAnUnrotatedSkyAndRotateTogglesTurning()
    {
        Load(3);
        var night = Get<SkyboxChanger>("Sky").Skyboxes[2];
        // A rotation left on the night sky must be cleared when that sky is picked.
        night.SetFloat("_Rotation", 30);
        Get<Dropdown>("Sky").value = 2;
        Assert.Same(night, RenderSettings.skybox);
        Assert.Equal(0, night.GetFloat("_Rotation"));

        Click("Rotate");
        Engine.Run(1);
        float turned = night.GetFloat("_Rotation");
        // While turning, the rotation equals Time.time, the clock since the engine first ran,
        // which no test resets.
        Assert.Equal(Time.time, turned);
        Click("Rotate");
        Engine.Run(1);
        // Toggling again stops the turning where it was.
        Assert.Equal(turned, night.GetFloat("_Rotation"));
    }

    [Fact]
    public void FlagsAreHiddenAtStartAndAllShownAfterTheDelay()
    {
        Load(3);
        var flags = Engine.objects.Where(g => g.name.StartsWith("Flag") && g.name != "Flags").ToList();
        Assert.NotEmpty(flags);
        Assert.All(flags, f => Assert.False(f.activeSelf));
        // 0.5 s is the delay the scene set on Flags.
        Engine.Run(0.5f);
        Assert.All(flags, f => Assert.True(f.activeSelf));
    }
}
