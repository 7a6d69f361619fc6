// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): nothing is sent; each
// call prints one line to Console.Out saying what it logs.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Print("SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void SetUserProperty(string name, string property)
        {
            Print("SetUserProperty " + name + "=" + property);
        }

        public static void SetUserId(string userId)
        {
            Print("SetUserId " + userId);
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
            Print("SetMinimumSessionDuration " + timeSpan);
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
            Print("SetSessionTimeoutDuration " + timeSpan);
        }

        public static void LogEvent(string name)
        {
            Print("LogEvent " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        /// <summary>
        /// Names go unchecked here; Firebase drops event names over 40 characters or using
        /// characters besides letters, digits and underscores.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = "LogEvent " + name;
            foreach (Parameter parameter in parameters)
            {
                line += " " + parameter;
            }
            Print(line);
        }

        private static void Print(string line)
        {
            Console.Out.WriteLine("Analytics: " + line);
        }
    }
}
