// Stand-in for Firebase Analytics: an event is printed instead of sent.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Engine.Print("[analytics] " + name);
        }
    }
}
