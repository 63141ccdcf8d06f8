// Stand-in for the Vungle video ads plugin: playAd plays the whole video at once (the game is paused behind it) and reports it finished.
using System;

public class AdFinishedEventArgs : EventArgs
{
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public class Vungle
{
    // Length of the placeholder video, in seconds, and how many videos played, for the host.
    public static double VideoDuration = 15;
    public static int PlayCount;

    static string s_appId;

    internal static void Reset() { onAdFinishedEvent = null; s_appId = null; PlayCount = 0; }

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string winAppId) { s_appId = androidAppId; }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (s_appId == null) return;
        PlayCount++;
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { TimeWatched = VideoDuration, TotalDuration = VideoDuration, IsCompletedView = true });
    }
}
