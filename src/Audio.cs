/*
 * Persistent singleton that plays each clip on a new object at a given position and destroys that
 * object after the clip's length. twoD makes the sound non-spatial.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
	public static Audio instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlaySound(AudioClip clip, float volume, Vector3 position, bool twoD = false)
	{
		GameObject sound = new GameObject("Sound");
		sound.transform.position = position;
		AudioSource source = sound.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.spatialBlend = twoD ? 0f : 1f;
		source.Play();
		Destroy(sound, clip.length);
	}
}
