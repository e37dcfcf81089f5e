/*
 * A pooled positional sound: playing detaches it from its parent and moves it to a world point,
 * and once its AudioSource stops, Update deactivates it and reattaches it to the parent cached in
 * Awake.
 */
using UnityEngine;

public class AudioPoint : MonoBehaviour
{
	private Transform parent;

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	private AudioSource audioSource;
	
	void Awake()
	{
	    parent = transform.parent;
		audioSource = GetComponent<AudioSource>();
	}

	void Update()
	{
		if(audioSource.isPlaying){
			return;
		}

	    gameObject.SetActive(false);
		transform.parent = parent;
	}

	public void PlayOneShot(Vector3 atPosition, AudioClip clip, float pitch = 1f)
	{
		audioSource.pitch = pitch;
		// loop is reset because the same source may have looped from an earlier Play.
		audioSource.loop = false;

	    gameObject.SetActive(true);
		transform.parent = null;
		position = atPosition;
		audioSource.PlayOneShot(clip);
	}
	public void Play(Vector3 atPosition, AudioClip clip, float pitch = 1f)
	{
		audioSource.pitch = pitch;

	    gameObject.SetActive(true);
		transform.parent = null;
		position = atPosition;

		audioSource.clip = clip;
		audioSource.Play();
		// loop is set after Play starts, so a Play sound keeps isPlaying true and stays out until
		// Stop; the next Update then returns it.
		audioSource.loop = true;
	}

	public void Stop()
	{
		audioSource.Stop();
	}
}
