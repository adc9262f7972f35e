// Stand-in for the Unity Ads service: no adverts are fetched; an advert is ready once the service is
// initialised, and showing one writes that it was shown to the output.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool _isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            _isInitialized = true;
            Console.WriteLine("[advert] initialised" + (testMode ? " in test mode" : string.Empty));
        }

        public static bool IsReady()
        {
            return _isInitialized;
        }

        public static void Show()
        {
            Console.WriteLine("[advert] shown");
        }
    }
}
