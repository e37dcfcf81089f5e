// The example host's assets and menu scenes: the SceneManager asset, the loading screen prefab, and
// the scenes Main Menu, Level Select, Tutorial and End, built as Unity's scene files would set them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build must run before any of these scenes loads, because the scene builders read the scenes and
/// loadingScreen fields that only Build fills.
/// </summary>
static class Menus
{
    /// <summary>
    /// One SceneManager asset, made in Build, which every Main Menu build hands to the Game
    /// component.
    /// </summary>
    static SceneManager scenes;
    static GameObject loadingScreen;

    public static void Build()
    {
        // The first three menu scenes share this clip, and End gets its own.
        AudioClip menuMusic = Host.Sound("Menu Music", 120f);
        scenes = ScriptableObject.CreateInstance<SceneManager>();
        // Each entry's name matches a builder registered below; Engine.RequestLoad logs an error
        // and returns null for a name with no registered builder.
        scenes.Set("_scene", new[] { Scene("Main Menu", menuMusic), Scene("Level Select", menuMusic), Scene("Tutorial", menuMusic), Scene("End", Host.Sound("End Music", 120f)) });
        // Levels go through Named as well, so each has a name, a placeholder _scene object,
        // _playOnLoad and music, and also a title and a sprite.
        scenes.Set("_level", new[] { Level("Arena 1", "The Yard"), Level("Arena 2", "The Docks") });
        loadingScreen = Host.Prefab(LoadingScreen);
        // This only registers the builders; a builder runs later, when Engine.Frame takes a load
        // request for that name.
        Engine.AddScene("Main Menu", MainMenu);
        Engine.AddScene("Level Select", LevelSelect);
        Engine.AddScene("Tutorial", Tutorial);
        Engine.AddScene("End", End);
    }

    /// <summary>
    /// Sets the four fields every scene entry shares: _scene gets a fresh UnityEngine.Object
    /// carrying the same name, and _playOnLoad is true for every entry made here.
    /// </summary>
    static T Named<T>(T scene, string name, AudioClip music) where T : SceneObject
    {
        return scene.Set("_name", name).Set("_scene", new Object { name = name }).Set("_playOnLoad", true).Set("_music", music);
    }

    static SceneObject Scene(string name, AudioClip music) { return Named(new SceneObject(), name, music); }

    /// <summary>
    /// Clip and art are named after the level: for example, "Arena 1" gets the clip "Arena 1 Music"
    /// and the art "Arena 1", and the title "The Yard" is kept separately as _title.
    /// </summary>
    static Level Level(string name, string title)
    {
        return Named(new Level(), name, Host.Sound(name + " Music", 120f)).Set("_title", title).Set("_sprite", Host.Art(name));
    }

    /// <summary>
    /// The root carries both the Image and the LoadingUI, so the root's own Image is wired in as
    /// LoadingUI's background, and the other parts are children of the root.
    /// </summary>
    static GameObject LoadingScreen()
    {
        GameObject root = Host.UI("Loading Screen", null, typeof(Image), typeof(LoadingUI));
        root.GetComponent<LoadingUI>()
            .Set("background", root.GetComponent<Image>())
            .Set("messageLoading", Host.Label("Loading Message", root.transform, "Loading..."))
            .Set("progressBar", Host.Bar("Loading Progress", root.transform, 100f, 0f))
            .Set("messageAd", Host.Label("Ad Message", root.transform))
            .Set("loadinAdIconRect", Host.Picture("Ad Icon", root.transform, "Ad Icon").transform);
        return root;
    }

    static void MainMenu()
    {
        // The Game component is created with Main Menu, so it receives the shared loading screen
        // and scene asset only when this scene is built.
        Host.Node("Game", null, typeof(AudioSource), typeof(Game)).GetComponent<Game>()
            .Set("loadingScreen", loadingScreen).Set("sceneManager", scenes).Set("ironSourceAppKey", "example-app-key");
        Transform camera = Host.Node("Menu Camera", null, typeof(Camera), typeof(RootCamera)).transform;
        camera.position = new Vector3(0, 1, -10);
        Transform canvas = Host.UI("Menu Canvas", null).transform;
        Host.Label("Title", canvas, "Arena Shooter");
        GameObject menu = Host.UI("Menu", canvas, typeof(MainMenu));
        // At 1 s into the Start clip, StarAnimation is sent and then PlayAudio, in that order.
        menu.Animate("Start", 1f, a => { a.SendMessage("StarAnimation"); a.SendMessage("PlayAudio"); });
        menu.GetComponent<MainMenu>()
            .Set("startButton", Host.Button("Start", canvas)).Set("playButton", Host.Button("Play", canvas))
            .Set("particles", Host.Node("Intro Particles", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>())
            .Set("animator", menu.GetComponent<Animator>()).Set("rootCamera", camera.GetComponent<RootCamera>());
        // The toggle is made first so it can be given to ToggleUISwap, together with the Sound On
        // picture as goA and the Sound Off picture as goB.
        Toggle toggle = Host.UI<Toggle>("Sound Toggle", canvas);
        Host.UI<ToggleUISwap>("Sound Setting", canvas)
            .Set("toggle", toggle).Set("goA", Host.Picture("Sound On", canvas, "Sound On").gameObject).Set("goB", Host.Picture("Sound Off", canvas, "Sound Off").gameObject);
    }

    static void LevelSelect()
    {
        Transform canvas = Host.UI("Level Select Canvas", null).transform;
        Host.UI<LevelSelect>("Level Picker", canvas)
            .Set("buttonLeft", Host.Button("Left", canvas)).Set("buttonRight", Host.Button("Right", canvas))
            .Set("buttonLevel", Host.Button("Level", canvas)).Set("infiniteModeButton", Host.Button("Endless", canvas))
            .Set("normalModeButton", Host.Button("Normal", canvas)).Set("mainMenuButton", Host.Button("Main Menu", canvas))
            .Set("title", Host.Label("Level Title", canvas)).Set("score", Host.Label("Best Score", canvas))
            .Set("image", Host.Picture("Level Image", canvas))
            .Set("starIcon", Host.Art("Star")).Set("starOutlineIcon", Host.Art("Star Outline"))
            .Set("stars", new[] { Host.Picture("Star 1", canvas), Host.Picture("Star 2", canvas), Host.Picture("Star 3", canvas) })
            .Set("lockpad", Host.Picture("Lockpad", canvas, "Lockpad").gameObject);
    }

    static void Tutorial()
    {
        GameObject canvas = Host.UI("Tutorial", null, typeof(TutorialUI), typeof(Animator));
        Transform t = canvas.transform;
        Text message2 = Host.Label("Tap Message", t, "Tap Skip to go on");
        // The second message starts hidden and is handed to TutorialUI as message2 while inactive.
        message2.gameObject.SetActive(false);
        canvas.GetComponent<TutorialUI>()
            .Set("panelOverlay", Host.Picture("Panel Overlay", t, "Overlay").transform)
            .Set("rightJoystick", Host.Picture("Right Joystick", t, "Joystick").transform)
            .Set("leftJoystick", Host.Picture("Left Joystick", t, "Joystick").transform)
            .Set("buttons", new[] { Rect(Host.Picture("Slot 1", t, "Katana")), Rect(Host.Picture("Slot 2", t, "Handgun")), Rect(Host.Picture("Slot 3", t, "Launcher")) })
            .Set("grenade", Host.Picture("Grenade Button", t, "Grenade").transform)
            .Set("skipButton", Host.Button("Skip", t))
            .Set("message1", Host.Label("Message", t)).Set("message2", message2);
        // Each step's clip, named after the step, sends Initialize plus the step name at 0.5 s and
        // ShowTapMessage at 1 s; for example, the Grenade clip sends InitializeGrenade and then
        // ShowTapMessage.
        foreach (string step in new[] { "RightJoystick", "LeftJoystick", "Grenade" })
        {
            canvas.Animate(step, 0.5f, a => a.SendMessage("Initialize" + step));
            canvas.Animate(step, 1f, a => a.SendMessage("ShowTapMessage"));
        }
        // The Buttons step runs longer, with messages at 0.5, 2, 3.5 and 4 s, so the tap message
        // comes after both text changes.
        canvas.Animate("Buttons", 0.5f, a => a.SendMessage("InitializeButtons"));
        canvas.Animate("Buttons", 2f, a => a.SendMessage("SetButtonText2"));
        canvas.Animate("Buttons", 3.5f, a => a.SendMessage("SetButtonText3"));
        canvas.Animate("Buttons", 4f, a => a.SendMessage("ShowTapMessage"));
    }

    /// <summary>
    /// The cast throws InvalidCastException unless the component's transform is a RectTransform.
    /// </summary>
    static RectTransform Rect(Component c) { return (RectTransform)c.transform; }

    static void End()
    {
        GameObject canvas = Host.UI("End", null, typeof(EndUI));
        Host.Label("End Message", canvas.transform, "Thanks for playing!");
        ButtonUI home = Host.Button("Home", canvas.transform);
        // Home starts hidden and is shown 0.5 s into the Skip clip; because the lambda captures
        // this instance, it shows this scene's button.
        home.gameObject.SetActive(false);
        canvas.Animate("Skip", 0.5f, a => home.gameObject.SetActive(true));
        canvas.GetComponent<EndUI>().Set("skipButton", Host.Button("Skip", canvas.transform)).Set("homeButton", home);
    }
}
