/*
 * Drives the home sound toggle: Awake shows the on or off icon from the stored "Mute" flag, and
 * ChangeSound flips it.
 */
using UnityEngine;

public class HomeController : MonoBehaviour {

	public GameObject soundOff;
	public GameObject soundOn;

	private int mute;
	private bool isMute;

	void Awake() {
		mute = PlayerPrefs.GetInt ("Mute", 0);
		if (mute == 1) {
			soundOff.SetActive (true);
			soundOn.SetActive (false);
		} else {
			soundOff.SetActive (false);
			soundOn.SetActive (true);
		}
	}
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ChangeSound() {
		// The stored flag, not the field, decides the new state; AudioController.Mute writes it
		// back, so the next call sees the change.
		mute = PlayerPrefs.GetInt ("Mute", 0);
		if (mute == 1) {
			isMute = false;
		} else {
			isMute = true;
		}

		AudioController.Instance.Mute (isMute);

		if (isMute) {
			soundOff.SetActive (true);
			soundOn.SetActive (false);
		} else {
			soundOff.SetActive (false);
			soundOn.SetActive (true);
		}
	}
	public void RateGame() {
		Application.OpenURL ("");
	}
	public void Rank() {
		FindObjectOfType<LeaderboardController> ().showLeaderBoardsUI ();
	}
}
