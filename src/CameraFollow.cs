/*
 * Shakes the camera for about a second after Shake is called, then pins it back to where it stood
 * at Start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private float shakeIntensity;
	private Vector3 originalPos;
	private Vector3 startPos;
	void Start () {
		startPos = gameObject.transform.position;
	}

	public void Shake() {
		shakeIntensity = 1f;
	}

	/// <summary>
	/// Each shaking step offsets from the previous step's position with z forced to -10, so the
	/// jitter drifts; the else branch resets to startPos every step.
	/// </summary>
	void FixedUpdate () {
		if (shakeIntensity > 0f) {
			originalPos = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -10);
			gameObject.transform.position = originalPos;
			transform.position = originalPos + Random.insideUnitSphere * .02f;
			shakeIntensity -= Time.deltaTime;
		} else {
			shakeIntensity = 0f;
			originalPos = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -10);
			gameObject.transform.position = startPos;
		}
	}
}
