// The analytics server is not part of this program: the log stands in for it, one Debug.Log line
// an event with its name and parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garnodor.Analytics {
    /// <summary>
    /// Init must run before GetGroupForABTest, which reads the stored settings; the event and
    /// property methods do not use them.
    /// </summary>
    public static class Analytics
    {
        static Settings settings;
        static Dictionary<string, object> userProperties = new Dictionary<string, object>();

        public static event Action<string> AdvertisingIDReceived;

        /// <summary>
        /// Each read creates a new AnalyticsBuilder, and nothing here keeps it.
        /// </summary>
        public static AnalyticsBuilder Builder
        {
            get
            {
                return new AnalyticsBuilder();
            }
        }

        public static void Init(Settings settings)
        {
            Analytics.settings = settings;
            // The startup line is written only at DEBUG; at WARNING, Init logs nothing.
            if (settings.LogLevel == LogLevel.DEBUG)
            {
                Debug.Log("Analytics init: " + settings.BundleIdentifier + " " + settings.BundleVersion + ", device " + settings.DeviceIdentifier
                    + ", A/B tests: " + string.Join(", ", settings.ABTests.Select(t => t.Name)));
            }
            // A null ID means tracking is off or the device could not tell.
            Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
            {
                // An error that is null or empty counts as success.
                AdvertisingIDReceived?.Invoke(trackingEnabled && string.IsNullOrEmpty(error) ? advertisingId : null);
            });
        }

        /// <summary>
        /// A test that was not set up gives 0, as for a player outside it.
        /// </summary>
        public static int GetGroupForABTest(string name)
        {
            // Find takes the first test with the name, so when two tests share a name, the later
            // one is never read.
            var test = settings.ABTests.Find(t => t.Name == name);
            return test == null ? 0 : test.GroupID;
        }

        public static void SetUserProperty(string name, double value)
        {
            // Each typed overload boxes its value into the one private store, so a name set first
            // as an int and later as a string simply takes the new value.
            SetUserProperty(name, (object)value);
        }

        public static void SetUserProperty(string name, int value)
        {
            SetUserProperty(name, (object)value);
        }

        public static void SetUserProperty(string name, string value)
        {
            SetUserProperty(name, (object)value);
        }

        static void SetUserProperty(string name, object value)
        {
            userProperties[name] = value;
            Debug.Log("Analytics user property " + name + " = " + value);
        }

        public static void LogEvent(string name)
        {
            // With no parameters the line ends in {}, e.g. "Analytics event Start {}".
            LogEvent(name, new Dictionary<string, object>());
        }

        public static void LogEvent(string name, Dictionary<string, object> parameters)
        {
            // Each pair prints as Key: Value, joined by commas; e.g. LogButton("Menu", "Play")
            // gives a line such as "Analytics event ButtonClicked {Screen: Menu, Button: Play}".
            Debug.Log("Analytics event " + name + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
        }

        public static void LogButton(string screen, string button)
        {
            LogEvent("ButtonClicked", new Dictionary<string, object> { { "Screen", screen }, { "Button", button } });
        }

        public static void LogLevelStarted(string level)
        {
            LogEvent("LevelStarted", new Dictionary<string, object> { { "Level", level } });
        }

        public static void LogLevelSucceeded(string level, Dictionary<string, object> parameters)
        {
            LogLevelEvent("LevelSucceeded", level, parameters);
        }

        public static void LogLevelFailed(string level, Dictionary<string, object> parameters)
        {
            LogLevelEvent("LevelFailed", level, parameters);
        }

        public static void LogLevelResumed(string level, Dictionary<string, object> parameters)
        {
            LogLevelEvent("LevelResumed", level, parameters);
        }

        static void LogLevelEvent(string name, string level, Dictionary<string, object> parameters)
        {
            // The caller's dictionary is copied, not changed; it must not already hold a Level
            // key, since adding Level then makes Dictionary.Add throw.
            LogEvent(name, new Dictionary<string, object>(parameters) { { "Level", level } });
        }

        public static void LogAdDisplayed(AdType adType, string placement)
        {
            // The enum prints by name, as AdType: Interstitial.
            LogEvent("AdDisplayed", new Dictionary<string, object> { { "AdType", adType }, { "Placement", placement } });
        }

        public static void LogAdjustAttribution(string adid, string network, string adgroup, string campaign, string creative, string clickLabel, string trackerName, string trackerToken)
        {
            // A null field prints as nothing after its key, e.g. "campaign: " with no value.
            LogEvent("AdjustAttribution", new Dictionary<string, object> {
                { "adid", adid }, { "network", network }, { "adgroup", adgroup }, { "campaign", campaign },
                { "creative", creative }, { "clickLabel", clickLabel }, { "trackerName", trackerName }, { "trackerToken", trackerToken },
            });
        }
    }
}
