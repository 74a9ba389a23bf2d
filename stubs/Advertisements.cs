// Stands in for Unity Ads, an ad service that is not rebuilt: placements are ready once initialised, a shown one finishes on a later frame, and a shown banner is logged.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public enum BannerPosition { BOTTOM_CENTER }

	public interface IUnityAdsListener
	{
		void OnUnityAdsReady(string placementId);
		void OnUnityAdsDidError(string message);
		void OnUnityAdsDidStart(string placementId);
		void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
	}

	public static class Advertisement
	{
		static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) => initialized = true;
		public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);
		public static bool IsReady(string placementId) => initialized;

		public static void Show(string placementId)
		{
			Debug.Log("Ad shown: " + placementId);
			Host.After(0, () =>
			{
				foreach (var listener in listeners.ToArray()) listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
			});
		}

		public static class Banner
		{
			public static void SetPosition(BannerPosition position) { }
			public static void Show(string placementId) => Debug.Log("Banner shown: " + placementId);
			public static void Hide() { }
		}
	}
}
