// Stand-in for the OneSignal push-notification service. Init records the app's keys and the
// handler; the host delivers a push with DeliverPush. Own code written from the project's callers.
using System;
using System.Collections.Generic;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    static NotificationReceived _handler;

    public static string AppId { get; private set; }
    public static string GoogleProjectNumber { get; private set; }
    /// <summary>Whether pushes are shown as alerts while the app is active.</summary>
    public static bool InAppAlert { get; private set; }

    public static void Init(string appId, string googleProjectNumber, NotificationReceived handler)
    {
        AppId = appId;
        GoogleProjectNumber = googleProjectNumber;
        _handler = handler;
    }

    public static void EnableInAppAlertNotification(bool enable)
    {
        InAppAlert = enable;
    }

    /// <summary>Host API: a push arrives; it goes to the handler given to Init (none: dropped).</summary>
    public static void DeliverPush(string message, Dictionary<string, object> data, bool isActive)
    {
        if (_handler != null)
            _handler(message, data, isActive);
    }

    internal static void ResetState()
    {
        _handler = null;
        AppId = null;
        GoogleProjectNumber = null;
        InAppAlert = false;
    }
}
