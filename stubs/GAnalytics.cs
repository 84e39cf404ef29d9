// Stand-in for the GAnalytics plug-in (analytics hits sent to a service): each hit is written to
// the log.
public class GAnalytics
{
	public static GAnalytics gua = new GAnalytics ();

	public void sendEventHit (string category, string action, string label, long value)
	{
		UnityEngine.Debug.Log ("[GAnalytics] " + category + " " + action + " " + label + " " + value);
	}
}
