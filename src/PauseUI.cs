/*
 * Pause panel. A slider drives Game.MusicVolume, and three buttons leave the pause by loading
 * level select, the main menu, or the active level again. Handlers are attached on enable and
 * removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour
{
    [SerializeField]
    Slider slider = null;
    [SerializeField]
    ButtonUI mainMenuButton = null, levelSelectButton = null, retryButton = null;

    void OnEnable()
    {
        // The slider is set before the listener is attached, so this initial value is not written
        // back.
        slider.value = Game.MusicVolume;
        slider.onValueChanged.AddListener(OnSliderValueChanged);

        levelSelectButton.up += LevelSelect;
        mainMenuButton.up += MainMenu;
        retryButton.up += Retry;
    }

    void OnDisable()
    {
        slider.onValueChanged.RemoveListener(OnSliderValueChanged);

        levelSelectButton.up -= LevelSelect;
        mainMenuButton.up -= MainMenu;
        retryButton.up -= Retry;
    }

    void LevelSelect()
    {
        SceneManager.Load(SceneManager.LevelSelectName, true);
        // Each exit unpauses the game after it starts the load.
        Game.pause = false;
    }

    
    void MainMenu()
    {
        SceneManager.Load(SceneManager.MainMenuName, true);
        Game.pause = false;
    }

    void Retry()
    {
        SceneManager.ActiveLevel.LoadLevel();
        Game.pause = false;
    }

    void OnSliderValueChanged(float value)
    {
        Game.MusicVolume = value;
    }
}
