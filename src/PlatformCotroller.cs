/*
 * Moves a platform left 4 units per second while the player lives and a run is on, and deactivates
 * it, back into its pool, once it passes the object named "DestroyPlatform".
 */
using UnityEngine;

public class PlatformCotroller : MonoBehaviour {

	private Transform tf;
	private GameObject endPos;
	private PlayerController playerControl;
	void Start () {
		tf = gameObject.transform;
		endPos = GameObject.Find ("DestroyPlatform");
		playerControl = FindObjectOfType<PlayerController> ();
	}
	void Update() {
		if (tf.position.x < endPos.transform.position.x) {
			gameObject.SetActive (false);
		}
	}
	void FixedUpdate () {
		if (!playerControl.IsDead && GameController.Instance.isPlaying) {
			tf.Translate (new Vector3 (-4f, 0, 0) * Time.deltaTime);
		}
	}
}
