/*
 * Scores a point with the pass sound each time the player enters this trigger during a run.
 */
using UnityEngine;

public class PlatformPass : MonoBehaviour {

	private bool isPass;

	void Start () {
	
	}
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("Player") && GameController.Instance.isPlaying) {
			AudioController.Instance.PassPlatform ();
			GameController.Instance.AddScore ();
		}
	}
}
