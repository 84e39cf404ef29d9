// Stand-in for the Unity engine's audio (UnityEngine, UnityEngine.Audio): there is no sound
// device, so clips are lengths, and each play or stop of an AudioSource and each mixer snapshot
// transition is written to the log. The mixer keeps its exposed values.
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		/// <summary>A blank clip of that many samples.</summary>
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		public AudioMixerGroup outputAudioMixerGroup;

		public void Play ()
		{
			Debug.Log ("[Audio] " + name + " plays " + clip?.name + (loop ? " in a loop" : ""));
		}

		/// <summary>A one-shot play has no end to cut here, so there is nothing to stop.</summary>
		public void Stop ()
		{
		}

		public void PlayOneShot (AudioClip clip, float volumeScale = 1)
		{
			Debug.Log ("[Audio] " + name + " plays " + clip?.name + " once at " + volumeScale);
		}
	}

	public static class AudioSettings
	{
		public static int outputSampleRate = 48000;

		/// <summary>The stand-in's output: four buffers of 1024 samples.</summary>
		public static void GetDSPBufferSize (out int bufferLength, out int numBuffers)
		{
			bufferLength = 1024;
			numBuffers = 4;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		/// <summary>Host side: the snapshots the mixer holds.</summary>
		public List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot> ();
		Dictionary<string, float> values = new Dictionary<string, float> ();

		public AudioMixerSnapshot FindSnapshot (string name)
		{
			return snapshots.Find (s => s.name == name);
		}

		public bool SetFloat (string name, float value)
		{
			values [name] = value;
			return true;
		}

		public bool GetFloat (string name, out float value)
		{
			return values.TryGetValue (name, out value);
		}

		public bool ClearFloat (string name)
		{
			return values.Remove (name);
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;

		public void TransitionTo (float timeToReach)
		{
			Debug.Log ("[Audio] " + audioMixer?.name + " goes to snapshot " + name + " in " + timeToReach + " s");
		}
	}

	public class AudioMixerGroup : Object
	{
	}
}
