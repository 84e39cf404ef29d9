using UnityEngine;

[System.Serializable]
public class Sound
{
	public SoundDescription description = new SoundDescription ();
	public AudioClip audioClip;

	/// <summary>
	/// A negative volume plays the clip at full volume.
	/// </summary>
	public void playOneShot (AudioSource source, float volume)
	{
		if (volume < 0) {
			source.PlayOneShot (audioClip);
		} else {
			source.PlayOneShot (audioClip, volume);
		}
	}
}
