// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be had here: it plays
// no video and reports each one watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static void Show (string placementId, ShowOptions showOptions) {
			Console.WriteLine ("Unity Ads: video " + placementId + " watched");
			showOptions.resultCallback (ShowResult.Finished);
		}
	}
}
