/*
 * Overlay that persists across scenes and has two panels: an ad-wait panel with a shaking icon,
 * and a scene-load panel with a progress bar. LoadAd pauses the game and shows the ad panel.
 * LoadScene swaps to the load panel, polls an AsyncOperation each frame, raises onSceneLoaded when
 * it finishes, and hides the overlay. Close hides it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class LoadingUI : Singleton<LoadingUI>
{
    [SerializeField]
    Image background = null;

    [Header("Scene")]
    [SerializeField]
    Text messageLoading = null;
    [SerializeField]
    Slider progressBar = null;

    [Header("Ad")]
    [SerializeField]
    Text messageAd = null;
    [SerializeField]
    RectTransform loadinAdIconRect = null;

    public delegate void OnSceneLoaded();
    public static OnSceneLoaded onSceneLoaded;

    bool isLoading;
    AsyncOperation async;
    Tweener tweener;
    Coroutine coroutine;

    /// <summary>
    /// Reads the single instance, so an instance must already be set by Awake.
    /// </summary>
    public static bool IsLoading { get { return instance.isLoading; } }

    public static void MessageAd(string message, float seconds)
    {
        // Seconds are truncated, so 4.7 prints as 4s.
        instance.messageAd.text = string.Format("Loading Ad ({0}s)... {1}", (int)seconds, message);
    }

    void Awake()
    {
        // Only the first copy survives; copies found in later loaded scenes destroy themselves.
        if (Exists)
        {
            Destroy(gameObject);
            return;
        }

        SetInstance();
        DontDestroyOnLoad(gameObject);
        // The overlay starts hidden; LoadAd or LoadScene activates it.
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Stops the looping shake and its last tween, then resets the icon's scale so a shake cut
        // off midway leaves no distortion.
        if (coroutine != null) StopCoroutine(coroutine);
        if (tweener != null) tweener.Kill();

        loadinAdIconRect.localScale = Vector3.one;
    }

    public static void LoadAd()
    {
        Game.pause = true;

        instance.ActiveScene(false, null);
        instance.ActiveAd(true);
    }

    void ActiveAd(bool value)
    {
        messageAd.gameObject.SetActive(value);
        loadinAdIconRect.gameObject.SetActive(value);

        if (!value) return;

        gameObject.SetActive(true);
        // SetUpdate(true) runs the fade on unscaled time, as does the realtime wait in ShakeAd, so
        // both keep moving when Time.timeScale is zero.
        background.DOColor(new Color(1, 1, 1, 0.9f), 1f).SetUpdate(true);

        coroutine = StartCoroutine(ShakeAd());
    }

    IEnumerator ShakeAd()
    {
        while (true)
        {
            tweener = loadinAdIconRect.DOShakeScale(1, 0.25f, 10, 90, true).SetUpdate(true);
            yield return new WaitForSecondsRealtime(5f);
        }
    }

    public static void Close()
    {
        instance.gameObject.SetActive(false);
    }

    public static void LoadScene(AsyncOperation async)
    {
        instance.ActiveAd(false);
        instance.ActiveScene(true, async);
    }

    void ActiveScene(bool value, AsyncOperation async)
    {
        messageLoading.gameObject.SetActive(value);
        progressBar.gameObject.SetActive(value);
        this.async = async;
        progressBar.value = 0;

        if (!value) return;

        background.color = Color.white;
        gameObject.SetActive(true);
        StartCoroutine(ILoad());
    }

    IEnumerator ILoad()
    {
        isLoading = true;

        while (true)
        {
            // AsyncOperation.progress runs from 0 to 1, so the bar receives 0 to 100.
            progressBar.value = async.progress * 100;

            if (async.isDone)
            {
                if (onSceneLoaded != null) onSceneLoaded();

                // isLoading is cleared only after the callback, so listeners still see IsLoading
                // as true.
                gameObject.SetActive(false);
                isLoading = false;

                yield break;
            }

            yield return null;
        }
    }
}
