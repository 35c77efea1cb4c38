/*
 * Exposes a static SetNotification entry point taking an enable flag; its body is empty.
 */
using UnityEngine;

public class NotificationHelper {

	public NotificationHelper ()
	{
	}


	public static void SetNotification(bool enable) {

	}
}
