/*
 * Title screen. The start button fires the animator's Start trigger and the play button opens
 * level select. StarAnimation and PlayAudio are public, for outside callers; they emit particles
 * with a camera shake and start the music.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    ButtonUI startButton = null, playButton = null;
    [SerializeField]
    AudioClip audioClip = null;
    [SerializeField]
    ParticleSystem particles = null;
    [SerializeField]
    Animator animator = null;
    [SerializeField]
    RootCamera rootCamera = null;

    AudioPoint audioPoint;

    void OnEnable()
    {
        startButton.up += StartButton;
        playButton.up += LoadLevelSelect;
    }

    void StartButton()
    {
        animator.SetTrigger("Start");
    }

    public void StarAnimation()
    {
        // Random.Range with ints excludes its upper bound, so this emits 30 to 49 particles.
        particles.Emit(Random.Range(30, 50));
        rootCamera.Shake(0.8f);
    }

    public void PlayAudio()
    {
        Game.PlayMusic();
    }

    void LoadLevelSelect()
    {
        SceneManager.Load(SceneManager.LevelSelectName, true);
    }
}
