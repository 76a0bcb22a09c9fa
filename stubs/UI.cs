// Stand-in for Unity's UI, events and scene manager, plain: texts hold their text, a button's click
// invokes its onClick listeners, and a scene load takes effect at the end of the frame.
namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;

		public void AddListener (UnityAction call) { calls += call; }
		public void Invoke () { calls?.Invoke (); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component {
		public string text = "";
	}

	public class Button : Component {
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager {
		/// <summary>
		/// At the end of the frame, destroys every object that DontDestroyOnLoad does not keep, then
		/// runs the loader registered for the index.
		/// </summary>
		public static void LoadScene (int sceneBuildIndex) { PlayerLoop.LoadScene (sceneBuildIndex); }
	}
}
