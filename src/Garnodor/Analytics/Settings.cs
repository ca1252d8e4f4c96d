using System.Collections.Generic;

namespace Garnodor.Analytics {
    public class Settings
    {

        private Dictionary<string,object> initProperties = new Dictionary<string, object>();

        // Metadata app identifier and version. Similar to build id
        public string BundleIdentifier { get; set; }
        public string BundleVersion { get; set; }

        // Id for this device, should be unique per device per app
        public string DeviceIdentifier { get; set; }

        // how often to attempt pushes
        public float PushInterval { get; set; } = 3f;

        public LogLevel LogLevel { get; set; } = LogLevel.WARNING;

        /// <summary>
        /// Starts empty so the tests list is never null when SetAbTests is not called.
        /// </summary>
        public List<ABTest> ABTests { get; set; } = new List<ABTest>();

        public Dictionary<string,object> InitProperties
        {
            get
            {
                return initProperties ;
            }
        }
        
    }
}
