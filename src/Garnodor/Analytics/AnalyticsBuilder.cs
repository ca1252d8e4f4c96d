/*
 * Collects settings through chained setters that return the builder. Build fills any identifier,
 * version or device ID that is still null from Unity's application and system info, then hands the
 * settings to Analytics.Init.
 */
using System.Collections.Generic;

namespace Garnodor.Analytics {
    public class AnalyticsBuilder
    {
        Settings settings = new Settings();

        public AnalyticsBuilder SetAbTests(List<ABTest> abTests){
            // The list is stored as given, not copied, so later changes to it show up in the
            // settings.
            settings.ABTests = abTests;
            return this;
        }

        public AnalyticsBuilder SetLogLevel(LogLevel logLevel){
            settings.LogLevel = logLevel;
            return this;
        }

        public void Build(){

			if (settings.BundleIdentifier == null)
			{
				settings.BundleIdentifier = UnityEngine.Application.identifier;
			}
			if (settings.BundleVersion == null)
			{
				settings.BundleVersion = UnityEngine.Application.version;
			}
			if (settings.DeviceIdentifier == null)
			{
				settings.DeviceIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			}
			Analytics.Init(settings);
			
        }
    }


}
