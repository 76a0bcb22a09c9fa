/*
 * Spins the object 5 degrees per physics step times direction, so a direction of 0 stops it.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	Transform tf;
	public int direction;
	void Start () {
		tf = gameObject.transform;
	}
	
	void FixedUpdate () {
		tf.Rotate (new Vector3 (0, 0, 5 * direction));
	}
}
