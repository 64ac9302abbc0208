// Stand-in for the OneSignal push SDK, a push service that is not rebuilt: it prints what it is asked
// to start with.
public class OSNotificationOpenedResult
{
}

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public static OSInFocusDisplayOption inFocusDisplayType
    {
        set => System.Console.WriteLine("OneSignal: in-focus display " + value);
    }

    public static Builder StartInit(string appId, string googleProjectNumber) => new Builder { appId = appId, projectNumber = googleProjectNumber };

    public class Builder
    {
        internal string appId, projectNumber;
        NotificationOpened opened;

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() => System.Console.WriteLine($"OneSignal: started app {appId}, project {projectNumber}, opened-notification handler {opened?.Method.Name}");
    }
}
