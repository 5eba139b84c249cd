// Stand-in for the ad service (UnityEngine.Advertisements): no network; once initialized it
// prints which ad would show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static void Show(string placementId)
        {
            if (isInitialized) Debug.Log("ad: " + placementId);
        }
    }
}
