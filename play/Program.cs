using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part, loading the game scene and running its frames with the
/// commands typed on standard input, one a line.
/// </summary>
public static class Program {
	static void Main (string[] args) {
		Launch (args.Contains ("--snap"));
		string line;
		while (PlayerLoop.Running && (line = Console.ReadLine ()) != null) {
			Do (line);
		}
	}

	/// <summary>
	/// Starts the program anew: the SDKManager that lives across loads, then the game scene as
	/// scene 1.
	/// </summary>
	public static void Launch (bool snap) {
		PlayerLoop.Reset ();
		new GameObject ("SDKManager").AddComponent<SDKManager> ();
		PlayerLoop.Scenes [1] = () => GameScene.Load (snap);
		SceneManager.LoadScene (1);
		PlayerLoop.Step ();
		PlayerLoop.Step ();
		Show ();
	}

	/// <summary>
	/// Runs one command, lets at least one frame pass and prints the screen; an unknown command or
	/// a button not on the screen is said so and changes nothing.
	/// </summary>
	public static void Do (string line) {
		string[] words = line.Trim ().Split (' ', 2);
		string rest = words.Length > 1 ? words [1] : "";
		string[] send = rest.Split (' ');
		Button button = UnityEngine.Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.name == rest);
		GameObject target = GameObject.Find (send [0]);
		int frames = 1;
		float seconds;
		if (words [0] == "click" && button != null) {
			button.onClick.Invoke ();
		} else if (words [0] == "tap" && rest == "") {
			PlayerLoop.Tap ();
		} else if (words [0] == "back" && rest == "") {
			PlayerLoop.Press (KeyCode.Escape);
		} else if (words [0] == "wait" && float.TryParse (rest, out seconds) && seconds >= 0) {
			frames = Math.Max (1, (int)Math.Round (seconds / Time.deltaTime));
		} else if (words [0] == "send" && send.Length == 3 && target != null && int.TryParse (send [2], out _)) {
			target.SendMessage (send [1], send [2]);
		} else {
			Console.WriteLine (words [0] == "click" ? "no button " + rest + " on the screen" : "unknown command: " + line);
			return;
		}
		for (int i = 0; i < frames && PlayerLoop.Running; i++) {
			PlayerLoop.Step ();
		}
		Show ();
	}

	/// <summary>
	/// The text of every active Text, the active buttons and the player's state and sprite.
	/// </summary>
	static void Show () {
		Console.WriteLine ("texts: " + string.Join (" | ", UnityEngine.Object.FindObjectsOfType<Text> ().Select (t => t.text)));
		Console.WriteLine ("buttons: " + string.Join (", ", UnityEngine.Object.FindObjectsOfType<Button> ().Select (b => b.name)));
		PlayerAnimator player = UnityEngine.Object.FindObjectOfType<PlayerAnimator> ();
		if (player != null) {
			Console.WriteLine ("player: " + player.state + ", " + player.GetComponent<SpriteRenderer> ().sprite?.name);
		}
	}
}
