/*
 * Opens the platform leaderboard screen through Unity's Social API.
 */
using UnityEngine;

public class LeaderboardController : MonoBehaviour {

	public void showLeaderBoardsUI () {
		Social.ShowLeaderboardUI ();
	}
}
