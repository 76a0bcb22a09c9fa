/*
 * Drifts left at 3 units per second during a run, and each time it passes pointGenerator it spawns
 * a pooled platform there at a random height and steps right by distance. About one platform in
 * three gets a pooled coin.
 */
using UnityEngine;

public class PlatformGenerator : MonoBehaviour {
	private ObjectPooler platformPooler;
	private ObjectPooler coinPooler;
	public GameObject pointGenerator;
	public GameObject listPlatform;
	public float distance;
	public float min;
	public float max;
	private Transform tf;

	void Start () {
		tf = gameObject.transform;
		platformPooler = GameObject.Find ("PlatformPooler").GetComponent<ObjectPooler> ();
		coinPooler = GameObject.Find ("CoinPooler").GetComponent<ObjectPooler> ();

	}
	void Update() {
		if (GameController.Instance.isPlaying) {
			tf.Translate (new Vector3 (-3f, 0, 0) * Time.deltaTime);
		}
		// Platforms move at 4 while this moves at 3, so with pointGenerator standing still and
		// distance 3, a platform spawns every second and consecutive platforms end up 4 units
		// apart.
		if (tf.position.x < pointGenerator.transform.position.x) {
			GenPlatform ();
			tf.position += new Vector3 (distance, 0, 0);
		}
	}

	void GenPlatform() {
		GameObject platform = platformPooler.getPoolObject ();
		platform.transform.position = new Vector3 (pointGenerator.transform.position.x,
			 Random.Range(min, max), pointGenerator.transform.position.z);
		platform.transform.rotation = Quaternion.identity;
		platform.transform.SetParent (listPlatform.transform);
		// Activating first matters: GetComponentsInChildren skips inactive children, so the old
		// coins below are found only once the platform is active.
		platform.SetActive (true);
		// A coin that was passed by stays on its platform; it is hidden so only the roll places one.
		foreach (CoinSelect oldCoin in platform.GetComponentsInChildren<CoinSelect> ()) {
			oldCoin.gameObject.SetActive (false);
		}
		// The integer Random.Range excludes its upper bound, so 0, 1 or 2 comes up and a coin
		// appears about one time in three.
		if (Random.Range (0, 3) == 0) {
			GameObject coin = coinPooler.getPoolObject ();
			coin.transform.position = platform.transform.position;
			coin.transform.rotation = Quaternion.identity;
			coin.transform.SetParent (platform.transform);
			coin.transform.localPosition = Vector3.zero;
			coin.SetActive (true);
		}
	}
}
