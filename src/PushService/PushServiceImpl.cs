/*
 * Passes opened push notifications from the OneSignal SDK on to app listeners. PushServiceMgr is a
 * lazily created singleton that builds a PushServiceOneSignal. Its StartInit hands its own
 * callback to that service, which starts the SDK. When a notification is opened, the service wraps
 * the notification's additional data and itself in an onPostPushNotificationSender, and the
 * manager raises OnPostPushOpened with it. Nothing reaches subscribers until StartInit has run.
 */
using UnityEngine;

namespace PushService
{
    public struct onPostPushNotificationSender
    {
        public readonly System.Collections.Generic.Dictionary<string, object> dic;
        public readonly object sender;

        public onPostPushNotificationSender(System.Collections.Generic.Dictionary<string, object> dic, object sender)
        {
            this.dic = dic;
            this.sender = sender;
        }
    }

    internal class PushServiceOneSignal : PushServiceImpl
    {
        private onPostPushNotificationOpened _listener;
        private readonly string ApplicationID = "YOUR_ONESIGNAL_APP_ID";

        void PushServiceImpl.onStartup(onPostPushNotificationOpened listener)
        {
            _listener = listener;
            OneSignal.StartInit(ApplicationID)
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();
        }

        private void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            // A null result, or a service started without a listener, drops the notification
            // without any effect.
            if (result != null && _listener != null)
            {
                _listener(new onPostPushNotificationSender(result.notification.payload.additionalData, this));
            }
        }
    }

    internal class PushServiceMgr
    {
        private static PushServiceMgr _instance;
        private PushServiceImpl _service;
        private PushServiceMgr()
        {
            _service = buildPushServicePlatform();
        }

        public event onPostPushNotificationOpened OnPostPushOpened;

        private static PushServiceMgr _CreateInstance()
        {
            if (_instance == null)
            {
                _instance = new PushServiceMgr();
            }

            return _instance;
        }

        public static PushServiceMgr Instance
        {
            // The first read creates the instance, and with it the OneSignal service object.
            get { return _instance ?? _CreateInstance(); }
        }

        public void StartInit()
        {
            if (_service != null)
            {
                _service.onStartup(OnPostPushMessageSuccess);
            }
        }

        private void OnPostPushMessageSuccess(onPostPushNotificationSender sender)
        {
            // With no subscribers attached, the opened notification goes nowhere.
            if (OnPostPushOpened != null) OnPostPushOpened(sender);
        }

        private PushServiceImpl buildPushServicePlatform()
        {
            return new PushServiceOneSignal();
        }
    }
}
