// Stand-in for Unity Ads (UnityEngine.Advertisements), not the ad service: a video is ready unless
// the environment variable ADS_NO_VIDEO is set; Show prints the video and reports that it finished,
// or that the player skipped it where ADS_SKIP_VIDEO is set.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool IsReady(string placementId) {
			return Environment.GetEnvironmentVariable("ADS_NO_VIDEO") == null;
		}

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("video " + placementId + " shown");
			options.resultCallback(Environment.GetEnvironmentVariable("ADS_SKIP_VIDEO") == null ? ShowResult.Finished : ShowResult.Skipped);
		}
	}
}
