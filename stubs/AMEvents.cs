// Stand-in for the ad service plug-in (AMEvents), compiled into the app's assembly beside the delegate
// it uses. There is no ad network: an interstitial closes as soon as it shows.
using FenriVo;

namespace AMEvents
{
    public static class Ad
    {
        static bool crossShown;
        public static event EmptyEventHandler CrossClicked;

        public static void EnableCross(bool enable) { crossShown = enable; }

        /// <summary>Stands for the user's tap on the ad's cross.</summary>
        public static void ClickCross()
        {
            UnityEngine.Debug.Log("Ad cross clicked (cross shown: " + crossShown + ")");
            CrossClicked?.Invoke();
        }

        public static class Interstitial
        {
            public static event EmptyEventHandler Impression, Finished, VideoImpression, VideoFinished;

            public static void ShowInterstitial()
            {
                if (Banner.IsAdDisabled()) return;
                Impression?.Invoke();
                Finished?.Invoke();
            }
        }

        public static class Banner
        {
            static bool disabled;
            public static void DisableAd() { disabled = true; }
            public static bool IsAdDisabled() { return disabled; }
        }
    }
}
