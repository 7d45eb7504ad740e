namespace PushService
{
    public delegate void onPostPushNotificationOpened(onPostPushNotificationSender sender);

    /// <summary>
    /// A push backend; onStartup registers the listener for opened notifications.
    /// </summary>
    public interface PushServiceImpl
    {
        void onStartup(onPostPushNotificationOpened listener);
    }
}
