// Stand-in for the Prime31 Android plug-ins: Google Play billing (GoogleIAB, GoogleIABManager) and
// notifications (EtceteraAndroid). Nothing is sold here: billing is supported and lists a sku for
// each id asked, but every purchase fails unless a test's own call sets GoogleIAB.paid. Its events
// come on a later frame, as from the device, never inside the call.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId, originalJson, signature;
	}

	public class GoogleSkuInfo
	{
		public string productId, priceCurrencyCode;
		public long priceAmountMicros;
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		/// <summary>False: unpaid. Only a test's own call sets it.</summary>
		public static bool paid;

		public static void init (string publicKey)
		{
			Player.NextFrame (() => GoogleIABManager.billingSupportedEvent?.Invoke ());
		}

		public static void queryInventory (string[] skus)
		{
			List<GoogleSkuInfo> found = skus.Select (id => new GoogleSkuInfo { productId = id, priceCurrencyCode = "EUR" }).ToList ();
			Player.NextFrame (() => GoogleIABManager.queryInventorySucceededEvent?.Invoke (new List<GooglePurchase> (), found));
		}

		public static void purchaseProduct (string sku)
		{
			if (paid)
				Player.NextFrame (() => GoogleIABManager.purchaseSucceededEvent?.Invoke (Purchase (sku)));
			else
				Player.NextFrame (() => GoogleIABManager.purchaseFailedEvent?.Invoke ("the billing stand-in sells nothing", 3));
		}

		public static void consumeProduct (string sku)
		{
			if (paid)
				Player.NextFrame (() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke (Purchase (sku)));
			else
				Player.NextFrame (() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke ("nothing to consume"));
		}

		static GooglePurchase Purchase (string sku)
		{
			return new GooglePurchase { productId = sku, originalJson = "{\"productId\":\"" + sku + "\"}", signature = "" };
		}
	}

	public static class Utils
	{
		public static void logObject (object obj)
		{
			Debug.Log (JsonSerializer.Serialize (obj, new JsonSerializerOptions { IncludeFields = true }));
		}
	}

	public class AndroidNotificationConfiguration
	{
		public long secondsFromNow;
		public string title, subtitle, tickerText, smallIcon, largeIcon;

		public AndroidNotificationConfiguration (long secondsFromNow, string title, string subtitle, string tickerText)
		{
			this.secondsFromNow = secondsFromNow;
			this.title = title;
			this.subtitle = subtitle;
			this.tickerText = tickerText;
		}
	}

	public static class EtceteraAndroid
	{
		/// <summary>Host side: the notifications scheduled, in order; a notification's id is its place here.</summary>
		public static List<AndroidNotificationConfiguration> scheduled = new List<AndroidNotificationConfiguration> ();

		public static int scheduleNotification (AndroidNotificationConfiguration notification)
		{
			scheduled.Add (notification);
			Debug.Log ("[Notifications] in " + notification.secondsFromNow + " s: " + notification.title + ": " + notification.subtitle);
			return scheduled.Count;
		}
	}
}
