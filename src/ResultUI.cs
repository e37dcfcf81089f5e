/*
 * End-of-level results panel. Open records a win or loss, sets the message, sound and buttons, and
 * then activates the object. OnEnable then attaches the buttons and starts a chain of coroutines
 * that count up kills per type, total kills and score, flag a new best, and on a win reveal the
 * earned stars and call ActiveLevel.SetInfinite(true). Skip jumps the chain straight to its final
 * state. The navigation handlers load another scene or reload the level. WatchAd pauses the game
 * and waits for Game.onAdPlayed before it fires the Continue animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System;
using System.Collections;
using DG.Tweening;

public class ResultUI : MonoBehaviour
{
    [Serializable]
    public struct Message
    {
        public string text;
        public Color color;

        public void Set(Text title)
        {
            title.text = text;
            title.color = color;
        }
    }

    /// <summary>
    /// Set by Open before the object is enabled; read at the end of the count-up chain and by Skip.
    /// </summary>
    bool levelCompleted;
    Animator _animator;
    Wave wave;
    LevelManager levelManager;

    [SerializeField]
    GameplayUI gameplayUI = null;
    
    [Header("Buttons")]
    [SerializeField]
    ButtonUI mainMenuButton = null, levelSelectButton = null, retryButton = null, nextLevelButton = null, continueButton = null, watchAdbutton = null;
    [SerializeField]
    [FormerlySerializedAs("infiniteModeButton")]
    ButtonUI endlessModeButton = null;
    [SerializeField]
    ButtonUI skipButton = null;

    [Header("Message")]
    [SerializeField]
    Text message = null;
    [SerializeField]
    Message victoryMessage = default, defeatedMessage = default;

    [Header("Enemies Killed")]
    [SerializeField]
    Text[] killType = null;
    [SerializeField]
    Text kills = null;
    [SerializeField]
    Text score = null;
    
    [Header("Stars")]
    [SerializeField]
    Sprite starIcon = null;
    [SerializeField]
    Sprite starOutlineIcon = null;
    [SerializeField]
    Image[] stars = null;

    [Header("Audio")]
    [SerializeField]
    AudioClip audioCompleted = null;
    [SerializeField]
    AudioClip audioFailed = null;

    /// <summary>
    /// Seconds used for each shake, for the delay between stars, and as the unit of count-up speed.
    /// </summary>
    readonly float animationTime = 0.5f;

    void OnEnable()
    {
        Game.StopMusic();

        mainMenuButton.up += MainMenu;
        levelSelectButton.up += LevelSelect;
        retryButton.up += Retry;
        nextLevelButton.up += NextLevel;
        continueButton.up += Continue;
        watchAdbutton.up += WatchAd;
        endlessModeButton.up += EndlessMode;
        skipButton.up += Skip;

        _animator = GetComponent<Animator>();
        InitializeResults();
    }

    void OnDisable()
    {
        mainMenuButton.up -= MainMenu;
        levelSelectButton.up -= LevelSelect;
        retryButton.up -= Retry;
        nextLevelButton.up -= NextLevel;
        continueButton.up -= Continue;
        watchAdbutton.up -= WatchAd;
        endlessModeButton.up -= EndlessMode;
        skipButton.up -= Skip;

        // Leaving the panel always unpauses the game, which also undoes the pause set by WatchAd.
        Game.pause = false;
    }

    public void Open(bool levelCompleted)
    {
        skipButton.gameObject.SetActive(true);
        continueButton.gameObject.SetActive(false);
        wave = Singleton<WaveProperties>.I as Wave;
        // The endless button starts visible only if the active level has infinite set and the
        // current wave is not already endless.
        bool active = SceneManager.ActiveLevel.infinite && !wave.Endless;

        endlessModeButton.gameObject.SetActive(active);

        this.levelCompleted = levelCompleted;

        if (this.levelCompleted)
        {
            if (audioCompleted) Audio.PlayOneShot(Vector3.zero, audioCompleted);
            victoryMessage.Set(message);

            nextLevelButton.gameObject.SetActive(true);
        }
        else
        {
            if (audioFailed) Audio.PlayOneShot(Vector3.zero, audioFailed);
            defeatedMessage.Set(message);

            nextLevelButton.gameObject.SetActive(false);
        }

        // Activation must come last: it runs OnEnable, which starts the count-up that later reads
        // levelCompleted and wave.
        gameObject.SetActive(true);
    }

    void InitializeResults()
    {
        // Cached here for the count-up coroutines and for Skip.
        levelManager = Finder<LevelManager>.instance as LevelManager;

        message.transform.DOShakeScale(animationTime);

        for (int i = 0; i < killType.Length; i++)
        {
            killType[i].text = "0";
        }

        kills.text = "Kills: 0";
        score.text = "Score: 0";

        StartCoroutine(UpdateKillsByType());
    }

    IEnumerator UpdateKillsByType()
    {
        float t = 0;

        for (int i = 0; i < killType.Length; i++)
        {
            t = 0;

            int value = 0;
            // levelManager.killType needs at least as many entries as there are kill labels.
            int target = levelManager.killType[i];
            Text label = killType[i];

            while (value != target)
            {
                // t grows by deltaTime/animationTime every frame and is used as the MoveTowards
                // step, so counting speeds up over time. At 60 fps with animationTime 0.5, t
                // reaches 1 after 30 frames; until then the int cast keeps value at 0, and after
                // that value climbs by one or more each frame. A target of 0 skips the loop
                // entirely.
                t += Time.deltaTime / animationTime;
                value = (int)Mathf.MoveTowards(value, target, t);
                label.text = value.ToString();

                yield return null;
            }
        }

        StartCoroutine(UpdateKills());
    }

    IEnumerator UpdateKills()
    {
        float t = 0f;
        int value = 0, target = levelManager.kills;
        Text label = kills;

        while (value != target)
        {
            t += Time.deltaTime / animationTime;
            value = (int)Mathf.MoveTowards(value, target, t);
            label.text = string.Format("Kills: {0}", value);
            yield return null;
        }

        StartCoroutine(UpdateScore());
    }

    IEnumerator UpdateScore()
    {
        float t = 0f;
        int value = 0, target = levelManager.score;
        Text label = score;

        while (value != target)
        {
            t += Time.deltaTime / animationTime;
            value = (int)Mathf.MoveTowards(value, target, t);
            label.text = string.Format("Score: {0}", value);
            yield return null;
        }

        // Runs only after the score has finished counting; a new best turns the label yellow and
        // renames it New Best.
        if (levelManager.NewBest())
        {
            label.color = Color.yellow;
            label.text = string.Format("New Best: {0}", value);
            label.transform.DOShakeScale(animationTime);
        }

        // On a loss the skip button is hidden here; on a win, UpdateStars hides it after the last
        // star.
        if (levelCompleted)
        {
            StartCoroutine(UpdateStars());
            _animator.SetTrigger("Victory");
        }
        else
        {
            skipButton.gameObject.SetActive(false);
            _animator.SetTrigger("Failed");
        }
    }

    IEnumerator UpdateStars()
    {
        // Reveals one star per animationTime seconds of real time; stars must hold at least
        // levelManager.stars images.
        for (int i = 0; i < levelManager.stars; i++)
        {
            stars[i].sprite = starIcon;
            stars[i].transform.DOShakeScale(animationTime);

            yield return new WaitForSecondsRealtime(animationTime);
        }

        endlessModeButton.gameObject.SetActive(!wave.Endless);
        endlessModeButton.transform.DOShakeScale(animationTime);

        // Reached only on a win, so only a won level gets SetInfinite(true) here.
        SceneManager.ActiveLevel.SetInfinite(true);
        skipButton.gameObject.SetActive(false);
    }

    void Skip()
    {
        // Halts whichever coroutine in the chain is running, then writes the end state the chain
        // would have reached.
        StopAllCoroutines();

        for (int i = 0; i < killType.Length; i++)
        {
            killType[i].text = levelManager.killType[i].ToString();
        }

        kills.text = string.Format("Kills: {0}", levelManager.kills.ToString());
        score.text = string.Format("Score: {0}", levelManager.score.ToString());

        if (levelManager.NewBest())
        {
            score.color = Color.yellow;
            score.text = string.Format("New Best: {0}", levelManager.score);
            score.transform.DOShakeScale(animationTime);
        }

        if (levelCompleted)
        {
            for (int i = 0; i < levelManager.stars; i++)
            {
                stars[i].sprite = starIcon;
                stars[i].transform.DOShakeScale(animationTime);
            }

            endlessModeButton.gameObject.SetActive(!wave.Endless);
            endlessModeButton.transform.DOShakeScale(animationTime);

            SceneManager.ActiveLevel.SetInfinite(true);

            // Skip fires the same trigger the chain would, so the animator ends in the same state
            // either way.
            _animator.SetTrigger("Victory");
        }
        else
            _animator.SetTrigger("Failed");

        skipButton.gameObject.SetActive(false);
    }

    void Continue()
    {
        // Resets the panel animation and resumes the gameplay UI. It then removes player.dead,
        // adds player.init, and restarts the music.
        _animator.SetTrigger("Reset");

        gameplayUI.Continue();

        Player player = Finder<LevelManager>.Get<Player>();
        player.Remove(player.dead);
        player.Add(player.init);

        Game.PlayMusic();
    }

    void WatchAd()
    {
        Game.pause = true;
        // OnAdPlayed is attached only for this ad and detaches itself when called, so the Continue
        // trigger fires once per ad watched.
        Game.onAdPlayed += OnAdPlayed;
        Game.LoadAd(true);
    }

    void OnAdPlayed()
    {
        _animator.SetTrigger("Continue");
        Game.onAdPlayed -= OnAdPlayed;
    }

    void NextLevel()
    {
        InternalNextLevel();
    }

    void InternalNextLevel()
    {
        // Each Internal method first detaches itself from Game.onAdPlayed. Removing a handler that
        // was never attached leaves the delegate unchanged, so this does nothing when the call
        // comes from a button.
        Game.onAdPlayed -= InternalNextLevel;

        LevelManager levelManager = Finder<LevelManager>.instance as LevelManager;

        // If the level manager has an end scene, that scene loads instead of the next level.
        if (levelManager.end != null)
        {
            levelManager.end.LoadScene(true);
            return;
        }

        // An ad load is requested only after a win, before the next level loads.
        if (levelCompleted) Game.LoadAd(false);

        int index = levelManager.next;
        SceneManager.level[index].LoadLevel();
    }

    void MainMenu()
    {
        InternalMainMenu();
    }

    void InternalMainMenu()
    {
        Game.onAdPlayed -= InternalMainMenu;

        SceneManager.MainMenu.LoadScene(true);
    }

    void LevelSelect()
    {
        InternalLevelSelect();
    }

    void InternalLevelSelect()
    {
        Game.onAdPlayed -= InternalLevelSelect;

        SceneManager.LevelSelect.LoadScene(true);
    }

    void Retry()
    {
        InternalRetry();
    }

    void InternalRetry()
    {
        Game.onAdPlayed -= InternalRetry;

        SceneManager.ActiveLevel.LoadLevel();

        Game.PlayMusic();
    }

    void EndlessMode()
    {
        InternalEndlessMode();
    }

    void InternalEndlessMode()
    {
        Game.onAdPlayed -= InternalEndlessMode;

        // Endless mode is set from the active level's infinite flag rather than forced on.
        SceneManager.SetInfiniteMode(SceneManager.ActiveLevel.infinite);
        SceneManager.ActiveLevel.LoadLevel();

        Game.PlayMusic();
    }
}
