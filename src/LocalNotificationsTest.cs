using UnityEngine;
using Prime31;


public class LocalNotificationsTest : MonoBehaviour
{

	void OnGUI()
	{
		// Debug button. It schedules one notification 7 seconds ahead, with French text when the
		// game language is FR and English otherwise.
		if( GUILayout.Button( "Notification in 7s" ) )
		{
			// can set either (or both) largeIcon and smallIcon small_icon and large_icon tipically correspond to the icons on res/drawable-xxx
			var notification = new AndroidNotificationConfiguration(
				7,
				"A Blind Legend",  GameController.current.lang == Lang.FR ? "Vous avez fait le plein de vies !":"Your free lives counter is full!", 
				string.Empty )
			{ 
				smallIcon = "small_icon",
				largeIcon = "large_icon"
			};
			
			var notificationId = EtceteraAndroid.scheduleNotification( notification );
			Debug.Log( "notificationId: " + notificationId );
		}
	}

}
