/*
 * Static helpers that take an AudioPoint from the pool and play a clip at a world position, either
 * once or looping, at a given or random pitch; each returns that AudioPoint, or null when the pool
 * yields none.
 */
using UnityEngine;

public static class Audio
{
    /// <summary>
    /// Shared bounds for the RandomPitch variants; changing them affects every caller, and
    /// Random.Range picks a float between them inclusive.
    /// </summary>
    public static float minPitch = 0.9f;
	public static float maxPitch = 1f;
    public static AudioPoint PlayOneShot(Vector3 atPosition, AudioClip clip, float pitch = 1f)
    {
		var audioSource = Pool.Component<AudioPoint>(PoolKey.AudioSource);

		if(null == audioSource){
			return null;
		}

		audioSource.PlayOneShot(atPosition, clip, pitch);

		return audioSource;
	}
	public static AudioPoint PlayOneShot(Vector3 atPosition, AudioClip clip, float minPitch, float maxPitch)
	{
		return PlayOneShot(atPosition, clip, Random.Range(minPitch, maxPitch));
	}
	public static AudioPoint PlayOneShot_RandomPitch(Vector3 atPosition, AudioClip clip)
	{
		return PlayOneShot(atPosition, clip, minPitch, maxPitch);
	}
	public static AudioPoint Play(Vector3 atPosition, AudioClip clip, float pitch = 1f)
	{
		var audioSource = Pool.Component<AudioPoint>(PoolKey.AudioSource);

		if(null == audioSource){
			return null;
		}

		audioSource.Play(atPosition, clip, pitch);

		return audioSource;
	}
	public static AudioPoint Play(Vector3 atPosition, AudioClip clip, float minPitch, float maxPitch)
	{
		return Play(atPosition, clip, Random.Range(minPitch, maxPitch));
	}
	public static AudioPoint Play_RandomPitch(Vector3 atPosition, AudioClip clip)
	{
		return Play(atPosition, clip, minPitch, maxPitch);
	}
}
