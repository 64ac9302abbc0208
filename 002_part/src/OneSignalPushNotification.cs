/*
 * Starts the OneSignal SDK in Start with a handler for opened notifications, which does nothing.
 * It also sets notifications that arrive while the app is in focus to appear as notifications.
 */
using UnityEngine;


public class OneSignalPushNotification : MonoBehaviour
{

	static OneSignal.NotificationOpened notificationOpenedHandler;

	void Start()
	{
		//http://documentation.onesignal.com/docs/unity-sdk
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
			 .HandleNotificationOpened(HandleNotificationOpened)
			 .EndInit();

		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
	}

	// Gets called when the player opens the notification.
	private static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
	}
}
