// Stand-in for the OneSignal push SDK: no service behind it; EndInit keeps the opened-notification
// handler, and OpenNotification (host/tests) opens a notification carrying the given additional data.
using System.Collections.Generic;

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    private static NotificationOpened notificationOpened;

    /// <summary>
    /// appId is ignored in this stub, unlike the OneSignal SDK, which starts its service under that
    /// app ID.
    /// </summary>
    public static UnityBuilder StartInit(string appId)
    {
        return new UnityBuilder();
    }

    public class UnityBuilder
    {
        private NotificationOpened opened;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit()
        {
            notificationOpened = opened;
        }
    }

    public static void OpenNotification(Dictionary<string, object> additionalData)
    {
        if (notificationOpened != null)
        {
            OSNotificationPayload payload = new OSNotificationPayload { additionalData = additionalData };
            notificationOpened(new OSNotificationOpenedResult { notification = new OSNotification { payload = payload } });
        }
    }
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
}
