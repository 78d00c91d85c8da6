// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics.LogEvent): prints each event.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("Firebase Analytics: " + name);
        }
    }
}
