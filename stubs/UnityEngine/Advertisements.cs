// Stand-in for Unity's ad service, which cannot be reached here: it shows no ad, it only logs
// the placement that would be shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        /// <summary>A placement is ready once ads are initialised.</summary>
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId) => Debug.Log("Advertisement shown: " + placementId);
    }
}
