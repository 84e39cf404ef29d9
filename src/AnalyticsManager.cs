using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager
{
	public void SendEvent (string category, string action, string label)
	{
		Analytics.CustomEvent (category, new Dictionary<string, object> { { action, label } });
	}
}
