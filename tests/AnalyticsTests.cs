using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The analytics demo: its buttons log their events through the stand-in analytics.
public class AnalyticsTests
{
    [Fact]
    public void DemoButtonsLogTheirEventsOnceFirebaseIsReady()
    {
        Game.Start();
        // No scene holds the demo: it is put on a new object, as Unity would host it.
        FirebaseAnalyticsDemo demo = new GameObject("FirebaseAnalyticsDemo").AddComponent<FirebaseAnalyticsDemo>();
        Game.Run("frames 1");
        // Start's dependency check answers on the thread pool; the buttons wait for it.
        FieldInfo initialized = typeof(FirebaseAnalyticsDemo).GetField("firebaseInitialized", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.True(SpinWait.SpinUntil(() => (bool)initialized.GetValue(demo), 5000));

        Game.Run(
            "call FirebaseAnalyticsDemo.AnalyticsLogin",
            "call FirebaseAnalyticsDemo.AnalyticsProgress",
            "call FirebaseAnalyticsDemo.AnalyticsScore",
            "call FirebaseAnalyticsDemo.AnalyticsGroupJoin",
            "call FirebaseAnalyticsDemo.AnalyticsLevelUp");

        string log = Game.Log.ToString();
        Assert.Contains(string.Join("\n",
            "Enabling data collection.",
            "Analytics: SetAnalyticsCollectionEnabled True",
            "Set user properties.",
            "Analytics: SetUserProperty sign_up_method=Google",
            "Analytics: SetUserId uber_user_510",
            "Analytics: SetMinimumSessionDuration 00:00:10",
            "Analytics: SetSessionTimeoutDuration 00:30:00",
            "Logging a login event.",
            "Analytics: LogEvent login",
            "Logging a progress event.",
            "Analytics: LogEvent progress percent=0.4000000059604645",
            "Logging a post-score event.",
            "Analytics: LogEvent post_score score=42",
            "Logging a group join event.",
            "Analytics: LogEvent join_group group_id=spoon_welders",
            "Logging a level up event.",
            "Analytics: LogEvent level_up level=5 character=mrspoon hit_accuracy=3.140000104904175") + "\n", log.Replace("\r", ""));
    }
}
