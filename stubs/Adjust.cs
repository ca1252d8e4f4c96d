// Stand-in for the Adjust SDK, not a rebuild: attribution comes from Adjust's servers, which this
// program can't reach. The host hands in the link the game was installed through (installLink),
// and start answers once per launch as the servers would, from that link's query.
using System;
using System.Web;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose
    }

    public class AdjustAttribution
    {
        public string adid, network, adgroup, campaign, creative, clickLabel, trackerName, trackerToken;
    }

    public class AdjustConfig
    {
        internal Action<AdjustAttribution> attributionChanged;
        internal Action<string> deferredDeeplink;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
        }

        public void setAttributionChangedDelegate(Action<AdjustAttribution> callback, string sceneName)
        {
            attributionChanged = callback;
        }

        public void setDeferredDeeplinkDelegate(Action<string> callback, string sceneName)
        {
            deferredDeeplink = callback;
        }

        public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink)
        {
        }
    }

    public static class Adjust
    {
        public static string installLink;

        /// <summary>
        /// The attribution's fields are the link's query parameters of the same names; a
        /// deep_link parameter goes to the deferred deeplink delegate.
        /// </summary>
        public static void start(AdjustConfig config)
        {
            if (installLink == null)
                return;
            var query = HttpUtility.ParseQueryString(new Uri(installLink).Query);
            installLink = null;
            var attribution = new AdjustAttribution();
            foreach (var field in typeof(AdjustAttribution).GetFields())
                field.SetValue(attribution, query[field.Name]);
            config.attributionChanged?.Invoke(attribution);
            if (query["deep_link"] != null)
                config.deferredDeeplink?.Invoke(query["deep_link"]);
        }
    }
}
