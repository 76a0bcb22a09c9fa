/*
 * Plays music and sound effects through one instance that survives scene loads and that other
 * scripts reach through Instance. It keeps the mute flag in PlayerPrefs under "Mute" (1 for
 * muted), and Start applies that flag to both sources.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	private static AudioController instance;

	public AudioSource music;
	public AudioSource sound;

	public AudioClip[] listAudioClip;

	private int mute;
	private bool isMute;

	public static AudioController Instance {
		get { return instance;}
	}

	/// <summary>
	/// The first instance claims the static slot and survives scene loads; any later copy destroys
	/// itself and returns before it reads prefs or starts music.
	/// </summary>
	void Start () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			if (instance != this) {
				Destroy (gameObject);
				return;
			}
		}
		mute = PlayerPrefs.GetInt ("Mute", 0);
		if (mute == 1) {
			isMute = true;
		} else {
			isMute = false;
		}
		music.mute = isMute;
		sound.mute = isMute;
		MusicPlay ();
	}
	
	public void Mute(bool isMuteSet) {
		music.mute = isMuteSet;
		sound.mute = isMuteSet;
		if (isMuteSet) {
			mute = 1;
		} else {
			mute = 0;
		}
		PlayerPrefs.SetInt ("Mute", mute);
	}

	public void MusicPlay() {
		music.clip = listAudioClip [4];
		music.Play ();
	}

	/// <summary>
	/// Stops the sound source first, so this cue cuts off whatever the source reports playing,
	/// while CoinPickup, HitPlatform and Dead layer over it instead.
	/// </summary>
	public void Jump() {
		if (sound.isPlaying) {
			sound.Stop ();
		}
		sound.PlayOneShot (listAudioClip [0]);
	}

	public void DoubleJump() {
		if (sound.isPlaying) {
			sound.Stop ();
		}
		sound.PlayOneShot (listAudioClip [1]);
	}

	public void PassPlatform() {
		if (sound.isPlaying) {
			sound.Stop ();
		}
		sound.PlayOneShot (listAudioClip [3]);
	}

	public void CoinPickup() {
		sound.PlayOneShot (listAudioClip [3]);
	}

	public void HitPlatform() {
		sound.PlayOneShot (listAudioClip [4]);
	}

	public void Dead() {
		sound.PlayOneShot (listAudioClip [5]);
	}

	public void MusicPause() {
		music.Pause ();
	}

	public void MusicResume() {
		// This runs on every grounded frame, and the guard keeps Play from restarting a track that
		// is already playing.
		if (!music.isPlaying) {
			music.Play ();
		}
	}
}
