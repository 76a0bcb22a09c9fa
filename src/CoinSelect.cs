/*
 * Collects a coin when the player enters its trigger: it plays the pickup sound, credits coins at
 * its position and hides the coin.
 */
using UnityEngine;

public class CoinSelect : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.CompareTag ("Player")) {
			AudioController.Instance.CoinPickup ();
			GameController.Instance.AddCoin (transform);
			gameObject.SetActive (false);
		}
	}

}
