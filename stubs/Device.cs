// Stand-in for the device and the renderer, plain: each prints one line for what it would play or
// show. The game is built for Android, so Application.platform says Android.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object {
	}

	/// <summary>
	/// A muted source prints nothing; unmuted while playing, it is heard again.
	/// </summary>
	public class AudioSource : Component {
		public AudioClip clip;
		bool muted;

		public bool isPlaying { get; private set; }
		public bool mute {
			get { return muted; }
			set {
				bool heard = muted && !value && isPlaying;
				muted = value;
				if (heard) {
					Say ("play " + clip.name);
				}
			}
		}

		public void Play () {
			isPlaying = true;
			Say ("play " + clip.name);
		}

		public void Pause () {
			if (isPlaying) {
				Say ("pause");
			}
			isPlaying = false;
		}

		public void Stop () {
			if (isPlaying) {
				Say ("stop");
			}
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip oneShot) { Say ("play " + oneShot.name); }

		void Say (string what) {
			if (!muted) {
				Console.WriteLine (name + ": " + what);
			}
		}
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL (string url) { Console.WriteLine ("Browser: open \"" + url + "\""); }
	}

	public static class ScreenCapture {
		/// <summary>
		/// Writes a blank 1x1 placeholder PNG.
		/// </summary>
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes (filename, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII="));
			Console.WriteLine ("Screen: captured " + filename);
		}
	}
}
