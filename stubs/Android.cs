// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java side behind
// it: the game's Android activity with its store's ad SDK, answering in this process. Its channel is
// "oppo" unless the environment variable CHANNEL names another.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable {
		/// <summary>
		/// The registered ad slots: position to type (1 interstitial, 2 banner).
		/// </summary>
		internal static readonly Dictionary<int, int> slots = new Dictionary<int, int> ();

		public void Dispose () {
		}

		public T Call<T> (string methodName, params object[] args) {
			if (methodName != "getChannel") {
				throw new MissingMethodException (methodName);
			}
			return (T)(object)(Environment.GetEnvironmentVariable ("CHANNEL") ?? "oppo");
		}

		public void CallStatic (string methodName, params object[] args) {
			Call (methodName, args);
		}

		/// <summary>
		/// UInitInterstitialAd and UInitBanner take (activity, adId, openId, position, type).
		/// </summary>
		public void Call (string methodName, params object[] args) {
			switch (methodName) {
			case "UInitInterstitialAd":
			case "UInitBanner":
				slots [(int)args [3]] = (int)args [4];
				Console.WriteLine ("Android: " + methodName + " position " + args [3]);
				break;
			case "UShowInterstitialAd":
				Show ((int)args [0], 1);
				break;
			case "UShowBanner":
				Show (slots.FirstOrDefault (s => s.Value == 2).Key, 2);
				break;
			case "UQuitGame":
				Console.WriteLine ("Android: quit");
				PlayerLoop.Quit ();
				break;
			default:
				throw new MissingMethodException (methodName);
			}
		}

		/// <summary>
		/// Shows a registered slot, then calls back through UnitySendMessage as the Java side does,
		/// with the position as a string.
		/// </summary>
		static void Show (int position, int type) {
			GameObject receiver = GameObject.Find ("SDKManager");
			if (slots.ContainsKey (position) && slots [position] == type) {
				Console.WriteLine ("Android: ad " + position + " shown");
				receiver.SendMessage ("onAdShow", position.ToString ());
				receiver.SendMessage ("onAdClose", position.ToString ());
			} else {
				Console.WriteLine ("Android: ad " + position + " failed");
				receiver.SendMessage ("onAdFailed", position.ToString ());
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
		}

		/// <summary>
		/// currentActivity is the game's activity.
		/// </summary>
		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject, new () {
			return new T ();
		}
	}
}
