/*
 * Gathers audio-engine and device details into label strings for logging and an optional on-screen
 * readout. Start publishes this instance through the static current field and calls Refresh, which
 * reads Unity's audio settings and TBEngine's version, license and source count, logs each string
 * and sets ready. While ready and onScreen both hold, Update refreshes the source count every
 * frame and OnGUI draws the labels. Stop clears ready, which hides the readout but keeps the
 * strings.
 */
using UnityEngine;
using TBE_3DCore;

public class TBE_ScreenDebug : MonoBehaviour
{
	private bool   ready    = false;
	private bool   onScreen = false; //set to True to display to screen, for debugging.
	
	private string version         = string.Empty; // Unity plugin version
	private string unityVersion    = string.Empty;
	private string expectedVersion = string.Empty;
	private string license         = string.Empty;
	private string numSources      = string.Empty;
	private string sampleRate      = string.Empty;
	private string bufferSize      = string.Empty;
	private string deviceModel     = string.Empty;
	private string os              = string.Empty;

	/// <summary>
	/// Set in Start to the latest instance that ran Start.
	/// </summary>
	public static TBE_ScreenDebug current;


    void Start ( ) {
        current = this;
        Refresh();
    }
		
	public void Refresh () {

		int    rate = AudioSettings.outputSampleRate;
		int    bufferLength;
		int    num;
        // Only the buffer length goes into the labels.
        AudioSettings.GetDSPBufferSize(out bufferLength, out num);
	
		Debug.Log("=================== TBE: On Start ===================");
		version         = "Core: v" + TBEngine.getVersionMajor() + "." + TBEngine.getVersionMinor()+ "." + TBEngine.getVersionPatch();
		// These two are fixed text, not queried from the engine.
		unityVersion    = "Unity: 1.1.2";
		expectedVersion = "Expected: 1.1.2";
		license         = "License: " + TBE_3DCore.TBEngine.getLicenseStatus();
		numSources      = "Num Sources: " + TBE_3DCore.TBSource.getNumberOfSources();
		sampleRate      = "Sample Rate: " + rate;
		bufferSize      = "Buffer Size: " + bufferLength;
		deviceModel     = "Model: " + SystemInfo.deviceModel;
		os              = "OS: " + SystemInfo.operatingSystem;
		
		Debug.Log(version);
		Debug.Log(unityVersion);
		Debug.Log(expectedVersion);
		Debug.Log(license);
		Debug.Log(numSources);
		Debug.Log(sampleRate);
		Debug.Log(bufferSize);
		Debug.Log(deviceModel);
		Debug.Log(os);
		Debug.Log("=================== TBE: End Start ===================");

        ready = true;
    }
	
	//Public function for those other scripts to call to clear the screen
	public void Stop ( ) {
		ready = false;
	}

	private void Update ( ) {

		if (ready && onScreen) {
			numSources = "Num Sources: " + TBE_3DCore.TBSource.getNumberOfSources();
		}
	}
	
	void OnGUI () {
		if ( ready == false ) return;
		if ( onScreen == false ) return;
		
		// Labels sit at fixed pixel offsets from the top-left, in a different order from the log,
		// with license above expectedVersion.
		GUI.Label(new Rect(10, 10, 600, 200), version);
		
		GUI.Label(new Rect(10, 20, 600, 200), unityVersion);
		
		GUI.Label(new Rect(10, 40, 600, 200), license);
		
		GUI.Label(new Rect(10, 60, 600, 200), expectedVersion);
		
		GUI.Label(new Rect(10, 80, 600, 200), numSources);
		
		GUI.Label(new Rect(10, 100, 600, 200), sampleRate);
		
		GUI.Label(new Rect(10, 120, 600, 200), bufferSize);			
		
		GUI.Label(new Rect(10, 140, 600, 200), deviceModel);
		
		GUI.Label(new Rect(10, 160, 600, 200), os);
	}
}
