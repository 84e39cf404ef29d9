using UnityEngine;
using TBE_3DCore;

public class TBE_SRChange : MonoBehaviour {
	
	public int SampleRate = 44100;
	public int LevelNumber = 1;
	
	
	/// <summary>
	/// Changes the sample rate to specified sample rate, then loads the specified level
	/// </summary>
	void Start () {
		// Set before the level loads, so the next scene starts at this rate.
		AudioSettings.outputSampleRate = SampleRate;
		Debug.Log("Audio Sample Rate Set To: " + AudioSettings.outputSampleRate);
		Application.LoadLevel(LevelNumber);
	}
}
