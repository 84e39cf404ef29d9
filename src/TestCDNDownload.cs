/*
 * Times downloads of a filtered set of asset bundles from one chosen server and shows the average
 * speed. Start turns each base URL into its host name for the button labels and keeps only the
 * bundles whose extension is listed in ext. OnGUI draws one button per host, and a click starts
 * the Downloader coroutine. That coroutine fetches the files one after another and updates the
 * progress text every frame. It then writes downloadResults and calls DownloadDone, which clears
 * the downloading flag so the buttons return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


// Quick util to test the connection speeds of the available CDNs
public class TestCDNDownload : MonoBehaviour
{
	public string[] ext;
	public string[] baseUrls;
	public string[] assetBundleNames;

	private string[] domainNames;
	private bool downloading;
	private int len;
	private List<string> assetBundleNamesDownloadList;
	private IEnumerator downloader;


	// Used to display UI
	int startY = 10;
	int width = 200;
	int height = 40;
	int padY = 5;
	int lastY;
	string downloadProgressLabelText;
	string downloadResults;


	private void Start()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		len = baseUrls.Length;
		domainNames = new string[len];

		for (int i = 0; i < len; i++)
		{
			domainNames[i] = new Uri(baseUrls[i]).Host;
		}

		assetBundleNamesDownloadList = new List<string>();

		foreach(string abName in assetBundleNames)
		{
			// Only the text between the first and second dot is compared, so "a.b.c" is checked as
			// "b".
			string extName = abName.Split('.')[1];

			if (Array.IndexOf(ext, extName) > -1)
				assetBundleNamesDownloadList.Add(abName);
		}
	}
	

	void OnGUI()
	{
		Vector2 scale = Vector2.zero;

		if (Screen.height > Screen.width)
		{
			// portrait mode
			scale = new Vector2(Screen.width / 800f, Screen.height / 600f);
		}
		else
		{
			// landscape mode
			scale = new Vector2(Screen.height / 600f, Screen.width / 800f);
		}

		// Only scale.y is used for both axes: in landscape it is width/800, so a 1600x900 screen
		// gives a scale of 2.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.y, scale.y, 1));

		// GUI

		if (downloading == false)
		{
			for (int i = 0; i < len; i++)
			{
				if (GUI.Button(new Rect(10, lastY = startY + (height + padY) * i, width, height), domainNames[i]))
				{
					downloading = true;
					StartCoroutine(downloader = Downloader(baseUrls[i]));
					return;
				}
			}

			lastY += (height + padY);

			if (!string.IsNullOrEmpty(downloadResults))
				GUI.Label(new Rect(10, lastY, 400, 20), downloadResults);
		}
		else
		{
			if (!string.IsNullOrEmpty(downloadProgressLabelText))
				GUI.Label(new Rect(10, startY, 400, 60), downloadProgressLabelText);
		}
		
	}

	private IEnumerator Downloader(string server)
	{
		List<ItemDownloadTimer> timers = new List<ItemDownloadTimer>();

		foreach (string assetBundleName in assetBundleNamesDownloadList)
		{
			string url = server + "assetbundles/" + GameController.VERSION + "/" + Utils.GetCurrentPlatformSmallName() + "/" + assetBundleName;

			using (WWW request = new WWW(url))
			{
				var startTime = Time.realtimeSinceStartup;
				// The do-while yields at least one frame per file, even when the request has
				// already finished.
				do
				{
					downloadProgressLabelText = "Files downloaded : " + timers.Count + "/" + assetBundleNamesDownloadList.Count;
					downloadProgressLabelText += "\n" + assetBundleName;
					downloadProgressLabelText += "\n" + request.bytesDownloaded + " bytes dl";
					yield return null;
				}
				// Wait for the request to complete
				while (!request.isDone);

				var endTime = Time.realtimeSinceStartup;

				// Failed requests are left out of timers, so they count toward neither the average
				// nor the "Files downloaded" total.
				if (string.IsNullOrEmpty(request.error))
				{
					ItemDownloadTimer timer = new ItemDownloadTimer();
					timer.time = endTime - startTime;
					timer.totalSize = request.bytesDownloaded;
					timers.Add(timer);
				}
				
				request.Dispose();
			}
		}

		float totalTime = 0f;
		float totalSize = 0f;
		int fileCount = 0;

		foreach (ItemDownloadTimer iDT in timers)
		{
			totalTime += iDT.time;
			totalSize += iDT.totalSize;
			fileCount++;
		}

		// Total bytes divided by the summed per-file times, so files of 2048 and 2048 bytes taking
		// 1 s each give 2048 B/s, or 2 kb/s.
		float bytesPerSecond = totalSize / totalTime;
		float kbPerSecond = bytesPerSecond / 1024;

		downloadResults = fileCount > 0 ? "Average Speed : " + kbPerSecond + " kb/s" : "No file downloaded";

		yield return null;

		DownloadDone();
	}

	private void DownloadDone()
	{
		downloading = false;
		downloader = null;
	}

	void Update()
	{
	}

	private class ItemDownloadTimer
	{
		public float time;
		public float totalSize;
	}
}
