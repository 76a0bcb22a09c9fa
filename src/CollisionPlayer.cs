/*
 * Ends the run when the player hits this collider: impact sound, player marked dead, isPlaying
 * cleared, camera shake, then the end menu.
 */
using UnityEngine;

public class CollisionPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.CompareTag ("Player")) {
			AudioController.Instance.HitPlatform ();
			other.gameObject.GetComponent<PlayerController> ().IsDead = true;
			GameController.Instance.isPlaying = false;
			FindObjectOfType<CameraFollow> ().Shake ();
			GameController.Instance.GameOver ();
		}
	}
}
