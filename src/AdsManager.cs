using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

	/// <summary>
	/// Set by the scene's AdsManager when it starts, as GameController does.
	/// </summary>
	public static AdsManager Instance{ get; set; }

	void Start () {
		Instance = this;
	}

	/// <summary>
	/// Asks the Android side for interstitial slot 1.
	/// </summary>
	public void ShowInterstitial () {
		SDKManager.GetInstance ().AdShowRequest_Unity ("Ad", 1);
	}

	/// <summary>
	/// Shows a Unity Ads rewarded video; only one watched to the end pays the reward.
	/// </summary>
	public void ShowUnityAds () {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		Advertisement.Show ("rewardedVideo", options);
	}

	void HandleShowResult (ShowResult result) {
		if (result == ShowResult.Finished) {
			FindObjectOfType<LevelManager> ().ReceivedCoin ();
		}
	}
}
