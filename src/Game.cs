/*
 * Awake lets the first instance survive scene loads and destroys later copies. It wipes saved
 * preferences when the stored version differs, starts the ad SDK, registers the instances and
 * spawns the loading screen. It also hooks scene loads so that music restarts only when the new
 * scene's clip differs. Pause lives in Time.timeScale and is broadcast through onPause. LoadAd
 * polls every frame until an ad is ready or its timer runs out, and raises onAdPlayed in every
 * outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Game is a singleton class that plays music on scenes,
// handles ads and sets game variables

public class Game : Singleton<Game>
{
    /// <summary>
    /// Compared with the saved float at startup; changing it erases all PlayerPrefs on the next
    /// launch.
    /// </summary>
    private static readonly float version = 2.2f;
    private static readonly string versionKey = "VersionKey";
    public static bool loadingAd { get; protected set; }
    /// <summary>
    /// Asks the SDK on every read; nothing is cached.
    /// </summary>
    public static bool RewardedAdReady { get { return IronSource.Agent.isRewardedVideoAvailable(); } }
    private static readonly string tutorialKey = "tutorialKey";
    public static bool tutorial
    {
        get
        {
            return PlayerPrefsX.GetBool (tutorialKey);
        }
        set
        {
            PlayerPrefsX.SetBool(tutorialKey, value);
        }
    }

    // Game events

    public delegate void OnAdPlayed();
    public static OnAdPlayed onAdPlayed = null;
    public delegate void OnPause(bool value);
    public static OnPause onPause = null;

    // Attributes

    private SceneObject activeScene = null;
    private AudioSource _audio = null;
    private static bool _pause;

    // Unity

    [SerializeField]
    private GameObject loadingScreen = null;

    // Scriptable Objects

    [Header("Scriptable Objects")]
    [SerializeField]
    private SceneManager sceneManager = null;

    // Ads

    [Header("Ads")]
    [SerializeField]
    private string ironSourceAppKey;

    /// <summary>
    /// Read from Time.timeScale, so any code that sets timeScale to 0 also counts as paused.
    /// </summary>
    public static bool pause
    {
        get
        {
            return Time.timeScale == 0;
        }
        set
        {
            // Unpausing sets timeScale to exactly 1, and listeners receive the value read back
            // from timeScale.
            Time.timeScale = value == true ? 0 : 1;
            if(onPause!=null)
            {
                onPause(pause);
            }
        }
    }
    private Timer timer = new Timer ();
    private static float _time;
    public static float timeScale
    {
        get
        {
            return Time.timeScale;
        }
    }
    public static float MusicVolume
    {
        get
        {
            return Singleton<Game>.instance._audio.volume;
        }
        set
        {
            Singleton<Game>.instance._audio.volume = value;
        }
    }

    // Unity

    private void Awake()
    {
        // A second copy removes itself before doing any setup, so the surviving instance keeps its
        // audio and subscriptions.
        if (Exists)
        {
            Destroy(gameObject);
            return;
        }
        pause = false;
        Initialize();
        InitializeAds();
        SetInstance();
        sceneManager.SetInstance();
        GameObject screen = Instantiate(loadingScreen);
        // Removes Unity's (Clone) suffix so the object keeps its prefab name.
        screen.name = screen.name.Replace("(Clone)", string.Empty);
        DontDestroyOnLoad(gameObject);
        // _audio must be assigned before OnSceneLoaded, which is called directly so the first
        // scene gets its music without waiting for the LoadingUI event.
        _audio = GetComponent<AudioSource>();
        OnSceneLoaded();
        LoadingUI.onSceneLoaded += OnSceneLoaded;
    }

    // Private

    private void Initialize()
    {
        // A missing key or a different version both wipe every preference, including the tutorial
        // flag; the current version is then written back.
        if (!PlayerPrefs.HasKey(versionKey))
        {
            PlayerPrefs.DeleteAll();
        }
        else if (PlayerPrefs.GetFloat(versionKey) != version)
        {
            PlayerPrefs.DeleteAll();
        }
        PlayerPrefs.SetFloat(versionKey, version);
    }
    private void OnSceneLoaded()
    {
        // On the first call, the scene's music plays without comparing clips.
        if(activeScene == null)
        {
            activeScene = SceneManager.Active;
            PlayMusic(activeScene.music);
            return;
        }
        // With the same clip, playback keeps running instead of restarting.
        if (activeScene.music == SceneManager.Active.music)
        {
            activeScene = SceneManager.Active;
            return;
        }
        activeScene = SceneManager.Active;
        PlayMusic(activeScene.music);
    }

    // Music

    public static void StopMusic()
    {
        if (null == Singleton<Game>.instance._audio)
        {
            return;
        }
        Singleton<Game>.instance._audio.Stop();
    }
    public static void PlayMusic()
    {
        if (null == Singleton<Game>.instance._audio)
        {
            return;
        }
        Singleton<Game>.instance._audio.Play();
    }
    private void PlayMusic(AudioClip clip)
    {
        // A null clip stops and clears playback only while something is playing; otherwise the
        // null clip is assigned below.
        if(clip == null && _audio.isPlaying)
        {
            _audio.Stop();
            _audio.clip = null;
            return;
        }
        _audio.loop = true;
        _audio.clip = clip;
        // The clip is always assigned and set to loop; playOnLoad only decides whether it starts
        // now.
        if (SceneManager.Active.playOnLoad == true)
        {
            _audio.Play();
        }
    }

    // Ads

    private void InitializeAds()
    {
        IronSource.Agent.init(ironSourceAppKey);
        IronSource.Agent.loadInterstitial();
        // Each closed interstitial triggers a new load, so a replacement is requested every time.
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
    }
    private void InterstitialAdClosedEvent()
    {
        IronSource.Agent.loadInterstitial ();
    }
    public static void LoadAd(bool rewarded)
    {
        // Only one load coroutine runs at a time; calls made during a load are ignored.
        if(loadingAd)
        {
            return;
        }
        Singleton<Game>.instance.StartCoroutine(Singleton<Game>.instance.InternalLoadAd(rewarded));
    }
    public static void PlayAd(bool rewarded)
    {
        if(rewarded)
        {
            IronSource.Agent.showRewardedVideo();
            return;
        }
        IronSource.Agent.showInterstitial ();
        // Interstitials are reloaded right after being shown; rewarded videos are not reloaded
        // here.
        IronSource.Agent.loadInterstitial();
    }
    private IEnumerator InternalLoadAd(bool rewarded)
    {
        loadingAd = true;
        LoadingUI.LoadAd ();
        timer.unscaleTime = true;
        timer.Set(5);
        while (true)
        {
            // The message is refreshed every frame with the timer's current value.
            LoadingUI.MessageAd("\n\nAd may play after this window closes", timer.time);
            if(rewarded)
            {
                if (IronSource.Agent.isRewardedVideoAvailable())
                {
                    PlayAd(rewarded);
                    loadingAd = false;
                    LoadingUI.Close();
                    if (onAdPlayed != null)
                    {
                        onAdPlayed();
                    }
                    yield break;
                }
            }
            else if(IronSource.Agent.isInterstitialReady())
            {
                PlayAd (rewarded);
                loadingAd = false;
                LoadingUI.Close ();
                if (onAdPlayed != null)
                {
                    onAdPlayed();
                }
                yield break;
            }
            // The timeout path also raises onAdPlayed, so listeners are notified whether or not an
            // ad was shown.
            if (timer.Over (false) == true)
            {
                loadingAd = false;
                LoadingUI.Close();
                if (onAdPlayed != null)
                {
                    onAdPlayed();
                }
                yield break;
            }
            yield return null;
        }
    }
    private void OnApplicationPause (bool isPaused)
    {
        // Passes Unity's application pause state on to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
