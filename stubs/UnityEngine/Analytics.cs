// Stand-in for Unity Analytics (UnityEngine.Analytics): each call is written to the log.
namespace UnityEngine.Analytics
{
	/// <summary>
	/// These calls return nothing, unlike Unity's, which return an AnalyticsResult.
	/// </summary>
	public static class Analytics
	{
		public static void Transaction (string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Debug.Log ("[Analytics] transaction " + productId + " " + amount + " " + currency);
		}

		public static void SetUserId (string userId)
		{
			Debug.Log ("[Analytics] user " + userId);
		}

		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log ("[Analytics] " + customEventName + " " + string.Join (", ", eventData));
		}
	}
}
