// Stand-in for Unity's ads service: it shows no ad. Initialize reports the default rewarded
// placement ready; Show reports the start, then the result, Finished unless a test sets another.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        internal static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        /// <summary>Not part of Unity's API: the result the next ads report; only a test sets it.</summary>
        public static ShowResult nextResult = ShowResult.Finished;
        private const string rewardedPlacement = "Rewarded_Android";

        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);

        public static void Initialize(string gameId, bool testMode)
        {
            foreach (IUnityAdsListener l in listeners.ToArray())
            {
                l.OnUnityAdsReady(rewardedPlacement);
            }
        }

        public static void Show(string placementId)
        {
            foreach (IUnityAdsListener l in listeners.ToArray())
            {
                l.OnUnityAdsDidStart(placementId);
                l.OnUnityAdsDidFinish(placementId, nextResult);
            }
        }
    }
}
