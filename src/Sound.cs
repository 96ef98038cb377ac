using UnityEngine;

/// <summary>
/// Plays its clips through the AudioSource on its GameObject. Where a level has right and wrong
/// sounds, clip 0 is the right one and clip 1 the wrong one.
/// </summary>
public class Sound : MonoBehaviour
{
	public AudioClip[] clips;

	public void Play ()
	{
		Play (0);
	}

	public void Play (int i)
	{
		AudioSource source = GetComponent<AudioSource> ();
		if (clips != null && i < clips.Length)
		{
			source.clip = clips [i];
		}
		source.Play ();
	}

	public void Stop ()
	{
		GetComponent<AudioSource> ().Stop ();
	}
}
