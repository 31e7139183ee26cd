// Stands in for Firebase Analytics for Unity (Firebase.Analytics.FirebaseAnalytics), with no network:
// the settings are taken and each logged event's name is kept in order.
// Stand-in only: FirebaseAnalytics.LoggedEvents.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>Stand-in only: the names of the events logged, oldest first.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetUserProperty(string name, string property)
        {
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
        }

        public static void LogEvent(string name)
        {
            LoggedEvents.Add(name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LoggedEvents.Add(name);
        }
    }
}
