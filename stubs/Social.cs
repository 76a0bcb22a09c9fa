// Stand-in for the leaderboard service behind Unity's Social API, which can't be had here: it only
// says that the leaderboard opened.
using System;

namespace UnityEngine
{
	public static class Social {
		public static void ShowLeaderboardUI () { Console.WriteLine ("Leaderboard: opened"); }
	}
}
