/*
 * Scrolls a background left at speed units per second while the player lives, and wraps it back to
 * startPos's x once it reaches endPos, keeping y and z.
 */
using UnityEngine;

public class BackgroundMoving : MonoBehaviour {

	public Transform startPos;
	public Transform endPos;
	public float speed;
	private Transform tf;
	private PlayerController playerControl;

	void Start () {
		tf = gameObject.transform;
		playerControl = FindObjectOfType<PlayerController> ();
	}
	
	void FixedUpdate () {
		if (!playerControl.IsDead) {
			tf.Translate (new Vector3 (-speed, 0, 0) * Time.deltaTime);
		}
		if (tf.position.x <= endPos.position.x) {
			tf.position = new Vector3 (startPos.position.x, tf.position.y, tf.position.z);
		}
	}
}
