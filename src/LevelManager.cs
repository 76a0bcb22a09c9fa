/*
 * Runs the character shop. FillList labels each button, shows it as owned or locked from a
 * PlayerPrefs flag keyed by the character's charText, and wires the buy and select clicks. Buying
 * spends stored coins through GameController, selecting stores "CurrentPlayer" and makes
 * PlayerAnimator reload sprites, and a shortfall opens the ads menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	public List<Character> charList;
	public GameObject[] buttonCharList;
	public GameObject shopMenu;
	public GameObject mainMenu;
	public GameObject adsMenu;
	private string currentPlayer;

	[System.Serializable]
	public class Character {
		public int id;
		public int coin;
		public string charText;
		public int unlock;
		public bool isInteracthable;
	}
	// Use this for initialization
	void Start () {
		// The first character, "stickman", is always owned, under its charText name as FillList and
		// BuyClick look it up.
		PlayerPrefs.SetInt ("stickman", 1);
		// Defaults to "stickman"; the select highlight compares this name exactly, case included.
		currentPlayer = PlayerPrefs.GetString ("CurrentPlayer", "stickman");
		FillList ();
	}
	public void FillList() {
		// Walks buttonCharList by index and reads charList at the same index, so charList needs at
		// least as many entries.
		for (int i = 0; i < buttonCharList.Length; i++) {
			CharButton charButton = buttonCharList [i].GetComponent<CharButton> ();
			string charName = charList [i].charText;
			// Known names get a display label, and any other name leaves the label text as it was.
			switch (charName) {
			case "stickman":
				charButton.charText.text = "小黑侠";
				break;
			case "stickman yellow":
				charButton.charText.text = "黄峰";
				break;
			case "stickman white":
				charButton.charText.text = "白天使";
				break;
			case "stickman pink":
				charButton.charText.text = "红女巫";
				break;
			case "stickman green":
				charButton.charText.text = "绿巨";
				break;
			case "stickman blue":
				charButton.charText.text = "梦蓝";
				break;
			case "spiderman":
				charButton.charText.text = "蜘蛛人";
				break;
			case "pikachu":
				charButton.charText.text = "皮卡丘";
				break;
			case "deadpool":
				charButton.charText.text = "死侍";
				break;
			default:
				break;

			}
			charButton.coinText.text = string.Empty + charList [i].coin;
			// Owned means the prefs value under the name is exactly 1, and only owned entries get
			// their select highlight set here.
			if (PlayerPrefs.GetInt (charName) == 1) {
				charButton.charUnLock.SetActive (false);
				charList [i].unlock = 1;
				if (charName.Equals (currentPlayer)) {
					charButton.charSelect.SetActive (true);
				} else {
					charButton.charSelect.SetActive (false);
				}

			} else {
				charButton.charUnLock.SetActive (true);
			}
			charButton.unLock = charList [i].unlock;
			// charButton is declared inside the loop, so each delegate captures its own button;
			// listeners are added, not replaced, so every FillList call attaches another pair.
			charButton.charUnLock.GetComponent<Button> ().onClick.AddListener (delegate() {
				BuyClick (charButton.id);
			});
			charButton.selectButton.GetComponent<Button>().onClick.AddListener(delegate {
				SelectClick(charButton.id);
			});
		}


	}

	/// <summary>
	/// Checks the stored balance: with 120 coins and a price of 100, the character is marked owned,
	/// its lock is hidden and 20 coins remain; below the price, only the ads menu opens.
	/// </summary>
	public void BuyClick(int charID) {
		int charCoin = charList [charID].coin;
		string charName = charList [charID].charText;
		if (PlayerPrefs.GetInt ("Coin") >= charCoin) {
			PlayerPrefs.SetInt (charName, 1);
			buttonCharList [charID].GetComponent<CharButton> ().charUnLock.SetActive (false);
			GameController.Instance.SubCoin (charCoin);
		} else {
			adsMenu.SetActive (true);
		}
	}

	public void SelectClick(int charID) {
		string charName = charList [charID].charText;
		if (PlayerPrefs.GetInt (charName) == 1) {
			PlayerPrefs.SetString ("CurrentPlayer", charName);
			buttonCharList [charID].GetComponent<CharButton> ().charSelect.SetActive (true);
			FindObjectOfType<PlayerAnimator> ().LoadPlayerSprite ();
		}
		// Clears the highlight on every other button, whether or not the selection above took
		// place.
		for (int i = 0; i < buttonCharList.Length; i++) {
			if (buttonCharList [i].GetComponent<CharButton> ().id != charID) {
				buttonCharList [i].GetComponent<CharButton> ().charSelect.SetActive (false);
			}
		}
	}

	public void LoadLevels() {

	}
	IEnumerator ScaleObject(GameObject obj) {
		Vector3 originScale = obj.transform.localScale;
		for (int i = 0; i < 5; i++) {
			yield return new WaitForSeconds (0.0001f);
			obj.transform.localScale = originScale + new Vector3 (0.05f, 0.05f, 0.05f);
			originScale = obj.transform.localScale;
		}
		for (int i = 0; i < 5; i++) {
			yield return new WaitForSeconds (0.0001f);
			obj.transform.localScale = originScale + new Vector3 (-0.05f, -0.05f, -0.05f);
			originScale = obj.transform.localScale;
		}
	}

	public void BackHome() {
		shopMenu.SetActive (false);
		mainMenu.SetActive (true);
	}

	public void ShowShop() {
		shopMenu.SetActive (true);
		mainMenu.SetActive (false);
	}

	public void CancelAds() {
		adsMenu.SetActive (false);
	}

	public void WatchVideo() {
		AdsManager.Instance.ShowUnityAds ();
	}

	/// <summary>
	/// Hides the ads menu and grants the fixed 50 coins of GameController.AddCoin().
	/// </summary>
	public void ReceivedCoin() {
		adsMenu.SetActive (false);
		GameController.Instance.AddCoin ();
	}
}
