/// <summary>
/// Hands the game's events to Firebase Analytics.
/// </summary>
public class FireBaseAnalytic
{
    public static void LogEvent(string name)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
    }
}
