/*
 * Animates the player with a string state and one chained coroutine. ChangeState shows a sprite
 * set at 0.05 s per frame, then starts itself again for whatever state is current, so the state
 * setters take effect at the end of the running cycle. Sprites load from Resources under the
 * stored character name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAnimator : MonoBehaviour
{
	public string state;
	public Sprite[] playerRunSprites;
	public Sprite[] playerJumpSprites;
	public Sprite[] playerDoubleJumpSprites;
	public Sprite[] playerDieSprites;
	public Sprite[] playerFallSprites;
	public GameObject doubleJumpAnim;
	public GameObject jumpEffect;
	private PlayerController playerControl;
	private SpriteRenderer playerSprite;

	private bool isDead;
	void Start ()
	{
		playerSprite = GetComponent<SpriteRenderer> ();
		state = "Run";
		LoadPlayerSprite ();
		StartCoroutine (ChangeState (playerRunSprites));
		playerControl = GetComponent<PlayerController> ();
	}
	/// <summary>
	/// Spins the player 15 degrees per frame during a double jump and resets its rotation
	/// otherwise.
	/// </summary>
	void Update() {
		if (state.Equals ("DoubleJump")) {
			transform.Rotate (new Vector3 (0, 0, -15));
		} else {
			transform.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// A running cycle keeps the array it was given, so new sprites show from the next cycle on.
	/// </summary>
	public void LoadPlayerSprite() {
		string currentPlayer = PlayerPrefs.GetString ("CurrentPlayer", "stickman");
		playerRunSprites = Resources.LoadAll<Sprite> (currentPlayer + "/run");
		playerJumpSprites = Resources.LoadAll<Sprite> (currentPlayer + "/jump");
		playerDoubleJumpSprites = Resources.LoadAll<Sprite> (currentPlayer + "/roll");
		playerDieSprites = Resources.LoadAll<Sprite> (currentPlayer + "/die");
		playerFallSprites = Resources.LoadAll<Sprite> (currentPlayer + "/fall");
	}
	/// <summary>
	/// Each set must hold at least one sprite: with zero frames nothing yields, and the next cycle
	/// starts in the same frame.
	/// </summary>
	IEnumerator ChangeState(Sprite[] listSprite) {
		int sizeList = listSprite.Length;
		int i = 0;
		while (sizeList > 0) {
			playerSprite.sprite = listSprite [i];
			sizeList--;
			i++;
			yield return new WaitForSeconds (0.05f);
		}
		// Once death is flagged, with four die sprites the cycle plays them forward, then
		// backward, eight frames or about 0.4 s, and then shows the end menu.
		if (isDead) {
			sizeList = listSprite.Length;
			i = listSprite.Length - 1;
			while (sizeList > 0) {
				playerSprite.sprite = listSprite [i];
				sizeList--;
				i--;
				yield return new WaitForSeconds (0.05f);
			}
			GameController.Instance.GameOver ();
		}
		// In the Die case, the first pass starts the die cycle and sets isDead; when that cycle
		// returns here, isDead is already set, so nothing starts and the chain stops.
		switch (state) {
		case "Die":
			if(!isDead) {
				AudioController.Instance.Dead ();
				StartCoroutine (ChangeState (playerDieSprites));
				isDead = true;
			}
			break;
		case "DoubleJump":
			StartCoroutine (ChangeState (playerDoubleJumpSprites));
			break;
		case "Fall":
			StartCoroutine (ChangeState (playerFallSprites));
			break;
		case "Jump":
			StartCoroutine (ChangeState (playerJumpSprites));
			break;
		case "Run":
			StartCoroutine (ChangeState (playerRunSprites));
			break;
		}

		yield return null;
	}

	public void PlayerRun() {
		jumpEffect.SetActive (false);
		state = "Run";	
	}
	public void PlayerJump() {
		AudioController.Instance.Jump ();
		jumpEffect.SetActive (false);
		state = "Jump";	
	}
	public void PlayerDoubleJump() {
		AudioController.Instance.DoubleJump ();
		doubleJumpAnim.transform.position = transform.position - new Vector3 (0, 0.2f, 0);
		doubleJumpAnim.SetActive (true);
		jumpEffect.SetActive (true);
		state = "DoubleJump";
		Invoke ("DisableDoubleJumpAnim", 0.3f);	
	}
	public void PlayerDie() {
		jumpEffect.SetActive (false);
		state = "Die";	
	}
	public void PlayerFall() {
		jumpEffect.SetActive (false);
		state = "Fall";	
	}
	void DisableDoubleJumpAnim() {
		doubleJumpAnim.SetActive (false);
	}
}
