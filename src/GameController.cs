/*
 * Holds the run flag, score, best score and coins, mirrors them to UI text and PlayerPrefs
 * ("BestScore", "Coin", "TurnAds"), and switches the main, play and end menus. Other scripts reach
 * it through the static Instance that Start sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public static GameController Instance{ get; set; }

	[HideInInspector]
	public bool isPlaying;

	public GameObject mainMenu;
	public GameObject playMenu;
	public GameObject endMenu;
	public Text scoreText;
	public Text endScoreText;
	public Text bestScoreText;
	public Text endBestScoreText;
	public Text coinText;
	public Text animationCoinText;
	public GameObject coinAnim;

	private int score;
	private int bestScore;
	private int coin;
	public int coinAdd;
	private int turnAds;
	private PlayerController player;
	void Start ()
	{
		Instance = this;
		player = FindObjectOfType<PlayerController> ();
		bestScore = PlayerPrefs.GetInt ("BestScore");
		bestScoreText.text = "最佳分数: " + bestScore;
		coin = PlayerPrefs.GetInt ("Coin");
		coinText.text = string.Empty + coin;
		turnAds = PlayerPrefs.GetInt ("TurnAds", 0);


	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SDKManager.GetInstance ().Quit_Unity ();
		}
	}

	/// <summary>
	/// Starts only from idle with a living player, so repeated taps or taps after death leave the
	/// menus alone.
	/// </summary>
	public void TapToPlay ()
	{
		if (!isPlaying && !player.IsDead) {
			isPlaying = true;
			mainMenu.SetActive (false);
			playMenu.SetActive (true);
		}
	}

	/// <summary>
	/// TurnAds counts reloads across scenes: with 3 stored, this call reaches 4, shows an
	/// interstitial and stores 0, so every fourth reload shows one.
	/// </summary>
	public void Reset ()
	{
		turnAds++;
		if (turnAds == 4) {
			turnAds = 0;
			AdsManager.Instance.ShowInterstitial ();
		}
		PlayerPrefs.SetInt ("TurnAds", turnAds);
		SceneManager.LoadScene (1);
	}

	public void AddScore ()
	{
		score++;
		// A new best is written to prefs at once, not at game over.
		if (score > bestScore) {
			bestScore = score;
			PlayerPrefs.SetInt ("BestScore", bestScore);
			bestScoreText.text = "最佳分数: " + bestScore;
		}
		scoreText.text = string.Empty + score;
	}

	public void Replay ()
	{
	
	}

	public void GameOver ()
	{
		endMenu.SetActive (true);
		endScoreText.text = string.Empty + score;
		endBestScoreText.text = "最佳分数: " + bestScore;
	}

	/// <summary>
	/// coinAdd grows by one per pickup and is added whole, so with coinAdd starting at 0, three
	/// pickups give 1, 2 and 3, six in all; the floating text hides 0.3 s later.
	/// </summary>
	public void AddCoin (Transform tf)
	{
		coinAdd++;
		coin += coinAdd;
		animationCoinText.gameObject.SetActive (true);
		coinAnim.gameObject.transform.position = tf.position;
		Invoke ("DisableAnimation", 0.3f);
		animationCoinText.text = "+" + coinAdd;
		coinText.text = string.Empty + coin;
		PlayerPrefs.SetInt ("Coin", coin);
	}
	public void AddCoin ()
	{
		coin += 50;
		coinText.text = string.Empty + coin;
		PlayerPrefs.SetInt ("Coin", coin);
	}
	/// <summary>
	/// Does not check the balance; LevelManager.BuyClick checks the stored coins before calling.
	/// </summary>
	public void SubCoin(int coinSub) {
		coin -= coinSub;
		PlayerPrefs.SetInt ("Coin", coin);
		coinText.text = string.Empty + coin;
	}

	void DisableAnimation ()
	{
		animationCoinText.gameObject.SetActive (false);
	}
}
