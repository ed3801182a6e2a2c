    /// <summary>
    /// Static project settings, all writable fields: one language, six screen resolutions written
    /// as text, a banner method name, a banner position whose unset coordinates are null strings,
    /// portrait orientation, and a loaded flag that starts false.
    /// </summary>
    public static class MProjectInfo
    //static class for Project constants
    {
        public struct banPos
        {
            public string x;
            public string y;
        }
        public static string[] availableLanguages = {
            "Default"
        };
        public static string[] resolutions = {
            "960 x 540",
            "1280 x 720",
            "1920 x 1080",
            "2047 x 1536",
            "2048 x 1080",
            "2048 x 1440"
        };
        public static string bannerMethod = "customInterface";
        public static banPos bannerPosition;
        public static string orientation = "Portrait";
        public static bool _loaded = false;
    }
