/*
 * Drives the whole game without a screen and checks what the player would see or keep. Each test
 * gets its own temporary prefs file and a captured console. It starts the program, feeds it
 * commands through Program.Do, and steps PlayerLoop frame by frame. It then checks the printed
 * texts, buttons and player lines and the values saved in PlayerPrefs. The helpers clear the
 * captured output before they act, so each one returns only what its own step printed. Tests run
 * one at a time because they share the console, the static player loop and the CHANNEL variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, through the scene as the start builds it, reading what the
/// player would see or keep.
/// </summary>
public class JobTests : IDisposable {
	/// <summary>
	/// Console writes go here once the constructor redirects them; the helpers empty it before each
	/// step they take.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	/// <summary>
	/// GetTempFileName creates an empty file with a unique name, so values saved by one test never
	/// reach another.
	/// </summary>
	readonly string prefs = Path.GetTempFileName ();
	/// <summary>
	/// Startup output of the first launch, kept for the test that checks ad slot registration.
	/// </summary>
	readonly string launched;

	/// <summary>
	/// The order matters: the console is redirected first so startup lines are captured, and the
	/// seed is set before launch so platform and coin rolls repeat the same way each run.
	/// </summary>
	public JobTests () {
		Console.SetOut (output);
		UnityEngine.Random.InitState (2);
		launched = Launch ();
	}

	/// <summary>
	/// Clearing CHANNEL keeps one test's channel from reaching the next test's launches.
	/// </summary>
	public void Dispose () {
		Environment.SetEnvironmentVariable ("CHANNEL", null);
		File.Delete (prefs);
	}

	/// <summary>
	/// Starts the program anew on the prefs saved so far; returns what it printed.
	/// </summary>
	string Launch (bool snap = false) {
		output.GetStringBuilder ().Clear ();
		// Prefs set by a test before calling Launch are read by the new start, because it loads
		// from this file.
		PlayerPrefs.FilePath = prefs;
		Program.Launch (snap);
		return output.ToString ();
	}

	/// <summary>
	/// Runs the commands in order, such as "click Play", "tap", "wait 0.1" or "send ...", and
	/// returns everything they printed together.
	/// </summary>
	string Do (params string[] commands) {
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands) {
			Program.Do (command);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Frames until done, at most 20 s of them.
	/// </summary>
	string Until (Func<bool> done) {
		output.GetStringBuilder ().Clear ();
		// The condition is checked before each step, so no frame runs if it already holds.
		for (int frame = 0; !done (); frame++) {
			Assert.True (frame < 1000, "timed out");
			PlayerLoop.Step ();
		}
		return output.ToString ();
	}

	/// <summary>
	/// Right after Play: taps once a platform, at the moments that land the player on the next one,
	/// and once more at frame extraTap.
	/// </summary>
	string Survive (float seconds, Action eachFrame = null, int extraTap = 0) {
		output.GetStringBuilder ().Clear ();
		// A tap comes before the step so that frame handles it. Scheduled taps fall on frames 166,
		// 241, 316 and so on, 75 frames apart. The default extraTap of 0 never matches because
		// frames start at 1.
		for (int frame = 1; frame <= seconds / Time.deltaTime; frame++) {
			if (frame >= 166 && (frame - 166) % 75 == 0 || frame == extraTap) {
				PlayerLoop.Tap ();
			}
			PlayerLoop.Step ();
			eachFrame?.Invoke ();
		}
		return output.ToString ();
	}

	static string Buttons (string printed) {
		// Takes the last buttons line, because one command can print several screens; Last throws
		// if there is none.
		return printed.Split ('\n').Last (l => l.StartsWith ("buttons: "));
	}

	[Fact]
	public void StartShowsTheMainMenuFromTheSavedPrefs () {
		// Set before Launch so the menu shows them, best score first and then coins.
		PlayerPrefs.SetInt ("BestScore", 7);
		PlayerPrefs.SetInt ("Coin", 12);
		string screen = Launch ();
		Assert.Contains ("Music: play MusicHit", screen);
		Assert.Contains ("texts: 最佳分数: 7 | 12\nbuttons: Play, Shop, SoundOn, Rate, Rank\nplayer: Run, stickman/run/0\n", screen);
	}

	[Fact]
	public void TapToPlayScrollsPlatformsFromThePoolAndLoopsTheBackground () {
		Assert.Contains ("texts: 最佳分数: 0 | 0 | 0\nbuttons: \n", Do ("click Play"));
		Transform background = GameObject.Find ("Background").transform;
		float lastX = background.position.x;
		bool looped = false;
		HashSet<GameObject> active = new HashSet<GameObject> (), used = new HashSet<GameObject> ();
		int spawned = 0;
		Survive (12, () => {
			// Only objects named "Platform" are counted as platforms.
			PlatformCotroller[] platforms = UnityEngine.Object.FindObjectsOfType<PlatformCotroller> ().Where (p => p.name == "Platform").ToArray ();
			foreach (PlatformCotroller platform in platforms) {
				Assert.InRange (platform.transform.position.y, -3, -2);
				// A platform not seen on the previous frame must enter between x 8.9 and 9, at the
				// right edge.
				Assert.InRange (platform.transform.position.x, active.Contains (platform.gameObject) ? -12 : 8.9f, 9);
			}
			foreach (CoinSelect coin in UnityEngine.Object.FindObjectsOfType<CoinSelect> ()) {
				Assert.True (platforms.Contains (coin.transform.parent.GetComponent<PlatformCotroller> ()));
				Assert.Equal (Vector3.zero, coin.transform.localPosition);
			}
			// Counts platforms that appear fresh each frame. If, say, 5 objects were used and 7
			// appearances were counted, objects came back from the pool.
			spawned += platforms.Count (p => !active.Contains (p.gameObject));
			active = new HashSet<GameObject> (platforms.Select (p => p.gameObject));
			used.UnionWith (active);
			// The background only moves right when it wraps back to its start.
			looped |= background.position.x > lastX;
			lastX = background.position.x;
		});
		Assert.InRange (used.Count, 1, 5);
		Assert.True (spawned > used.Count);
		Assert.True (looped);
	}

	[Fact]
	public void JumpThenWeakerDoubleJumpAndNoThird () {
		Do ("click Play");
		// The short wait lets the jump state show in the player line.
		string jump = Do ("tap", "wait 0.1");
		Assert.Contains ("Sound: play Jump\n", jump);
		Assert.Contains ("Music: pause", jump);
		Assert.EndsWith ("player: Jump, stickman/jump/0\n", jump);
		Rigidbody2D body = GameObject.Find ("Player").GetComponent<Rigidbody2D> ();
		string doubleJump = Do ("tap");
		Assert.Contains ("Sound: play DoubleJump", doubleJump);
		// Right after the second tap the vertical speed is exactly 4.
		Assert.Equal (4, body.velocity.y);
		Assert.NotNull (GameObject.Find ("DoubleJumpAnim"));
		Assert.EndsWith ("player: DoubleJump, stickman/roll/0\n", Do ("wait 0.1"));
		Assert.NotEqual (0, GameObject.Find ("Player").transform.rotation.eulerAngles.z);
		// A third tap plays no sound, so no third jump happens.
		Assert.DoesNotContain ("Sound:", Do ("wait 0.2", "tap"));
		Assert.Null (GameObject.Find ("DoubleJumpAnim"));
		Assert.EndsWith ("player: Fall, stickman/fall/0\n", Do ("wait 0.5"));
		string landed = Do ("wait 1");
		Assert.Contains ("Music: play MusicHit", landed);
		Assert.EndsWith ("player: Run, stickman/run/0\n", landed);
	}

	[Fact]
	public void PassingAPlatformScoresAndANewBestIsSavedAtOnce () {
		PlayerPrefs.SetInt ("BestScore", 1);
		Launch ();
		Do ("click Play");
		Assert.Contains ("Sound: play PassCoin", Survive (4));
		// Score 1 only matches the saved best, so BestScore stays 1 until the score passes it.
		Assert.Contains ("texts: 最佳分数: 1 | 0 | 1\n", Do ("wait 0"));
		Assert.Equal (1, PlayerPrefs.GetInt ("BestScore"));
		Assert.Contains ("texts: 最佳分数: 2 | 0 | 2\n", Do ("wait 1.5"));
		Assert.Equal (2, PlayerPrefs.GetInt ("BestScore"));
	}

	[Fact]
	public void CoinsGiveAGrowingRewardWithAShortPopup () {
		Do ("click Play");
		Text popup = UnityEngine.Object.FindObjectOfType<GameController> ().animationCoinText;
		List<string> shown = new List<string> ();
		int popupFrames = 0;
		Survive (11, () => {
			// Each popup text is recorded once. While it shows, no coin may remain within 0.6 of x
			// = -3.
			if (popup.gameObject.activeSelf && (shown.Count == 0 || shown.Last () != popup.text)) {
				shown.Add (popup.text);
				Assert.DoesNotContain (UnityEngine.Object.FindObjectsOfType<CoinSelect> (), c => Math.Abs (c.transform.position.x + 3) < 0.6f);
			}
			popupFrames += popup.gameObject.activeSelf ? 1 : 0;
		});
		Assert.Equal (new[] { "+1", "+2", "+3" }, shown);
		// Each popup stays up exactly 15 frames, so three popups give 45 frames.
		Assert.Equal (3 * 15, popupFrames);
		// Rewards of 1 + 2 + 3 give 6 coins.
		Assert.Contains ("texts: 最佳分数: 6 | 6 | 6", Do ("wait 0"));
		Assert.Equal (6, PlayerPrefs.GetInt ("Coin"));
		// A double jump passes over a coin, which leaves with its platform; when the pool hands the
		// platform out again, the coin doesn't come back beside the one its roll places.
		UnityEngine.Random.InitState (2);
		Launch ();
		Do ("click Play");
		// Frame 441 lies 50 frames after the scheduled tap at 391, so it makes a double jump.
		// Grouping coins by parent checks that no platform carries two coins.
		Survive (13, () => Assert.DoesNotContain (UnityEngine.Object.FindObjectsOfType<CoinSelect> ().GroupBy (c => c.transform.parent), coins => coins.Count () > 1), 441);
		// The extra tap must not end the run within 13 s.
		Assert.Null (GameObject.Find ("EndMenu"));
	}

	[Fact]
	public void HittingAPlatformEndsTheRunAndTheGroundedPlayerDies () {
		Do ("click Play");
		// With no taps the player runs into a platform; stepping stops as soon as EndMenu exists.
		Assert.Contains ("Sound: play MusicHit", Until (() => GameObject.Find ("EndMenu") != null));
		// One more frame so the camera has moved off x = y = 0 before it is read.
		PlayerLoop.Step ();
		Vector3 camera = GameObject.Find ("Main Camera").transform.position;
		Assert.True (camera.x != 0 || camera.y != 0);
		string dead = Do ("wait 2");
		Assert.Contains ("Sound: play Dead", dead);
		// With seed 2 the first run ends at best score 3.
		Assert.EndsWith ("texts: 最佳分数: 3 | 1 | 3 | 3 | 最佳分数: 3\nbuttons: Replay\nplayer: Die, stickman/die/0\n", dead);
	}

	[Fact]
	public void EveryFourthRestartShowsAnInterstitialAndTheCountSurvivesARelaunch () {
		// The relaunch before restart 3 shows the restart count is read back from prefs. Only the
		// fourth reload shows the interstitial.
		for (int restart = 1; restart <= 4; restart++) {
			if (restart == 3) {
				Launch ();
			}
			// Every run starts with an empty buttons line and a last text of 0.
			Assert.Contains (" | 0\nbuttons: \n", Do ("click Play"));
			Until (() => GameObject.Find ("EndMenu") != null);
			string reloaded = Do ("click Replay", "wait 0.1");
			Assert.Contains ("texts: 最佳分数: " + PlayerPrefs.GetInt ("BestScore") + " | " + PlayerPrefs.GetInt ("Coin") + "\nbuttons: Play,", reloaded);
			Assert.Equal (restart == 4, reloaded.Contains ("Android: ad 1 shown"));
		}
		Assert.Equal (1, PlayerPrefs.GetInt ("OffClickAd"));
		// After the interstitial shows on the fourth restart, TurnAds is back at 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("TurnAds"));
	}

	[Fact]
	public void ShopListsTheCharactersWithTheCurrentOneOwnedAndHighlighted () {
		string shop = Do ("click Shop");
		// Each character is followed by its price, and the current one has a ✔ after its price.
		Assert.Contains ("小黑侠 | 0 | ✔ | 黄峰 | 50 | 白天使 | 100 | 红女巫 | 150 | 绿巨 | 200 | 梦蓝 | 250 | 蜘蛛人 | 300 | 皮卡丘 | 350 | 死侍 | 400\n", shop);
		// Owned characters get a Select button; the others also get a Lock button with the same
		// index.
		Assert.Contains ("buttons: Back, Select 0, Lock 1, Select 1, Lock 2,", shop);
		Assert.Contains ("buttons: Play, Shop, SoundOn, Rate, Rank\n", Do ("click Back"));
	}

	[Fact]
	public void BuyingTakesThePriceOrOpensTheAdOffer () {
		Do ("click Shop");
		// With no coins, Lock 1 opens the video offer instead of buying.
		Assert.Contains ("buttons: Back, WatchVideo, Cancel, Select 0, Lock 1,", Do ("click Lock 1"));
		PlayerPrefs.SetInt ("Coin", 120);
		Launch ();
		string bought = Do ("click Shop", "click Lock 1");
		// 120 coins minus the price of 50 leaves 70.
		Assert.Contains ("texts: 最佳分数: 0 | 70 |", bought);
		Assert.StartsWith ("buttons: Back, Select 0, Select 1, Lock 2,", Buttons (bought));
		Assert.Equal (70, PlayerPrefs.GetInt ("Coin"));
		// Ownership is saved as 1 under the character's key.
		Assert.Equal (1, PlayerPrefs.GetInt ("stickman yellow"));
	}

	[Fact]
	public void SelectingAnOwnedCharacterMakesItCurrent () {
		PlayerPrefs.SetInt ("stickman yellow", 1);
		Launch ();
		string selected = Do ("click Shop", "click Select 1", "wait 0.1");
		Assert.Contains ("小黑侠 | 0 | 黄峰 | 50 | ✔ | 白天使", selected);
		Assert.EndsWith ("player: Run, stickman yellow/run/0\n", selected);
		Assert.Equal ("stickman yellow", PlayerPrefs.GetString ("CurrentPlayer"));
		// Character 2 isn't owned, so selecting it leaves the current one unchanged.
		Do ("click Select 2");
		Assert.Equal ("stickman yellow", PlayerPrefs.GetString ("CurrentPlayer"));
	}

	[Fact]
	public void ARewardedVideoPaysFiftyCoinsAndCancelClosesTheOffer () {
		// A price of 400 with 0 coins opens the offer.
		Do ("click Shop", "click Lock 8");
		Assert.DoesNotContain ("WatchVideo", Do ("click Cancel"));
		string watched = Do ("click Lock 8", "click WatchVideo");
		Assert.Contains ("Unity Ads: video rewardedVideo watched", watched);
		Assert.Contains ("texts: 最佳分数: 0 | 50 |", watched);
		// Buttons reads the last screen, since the offer screen printed earlier in the same output
		// still lists WatchVideo.
		Assert.DoesNotContain ("WatchVideo", Buttons (watched));
		Assert.Equal (50, PlayerPrefs.GetInt ("Coin"));
	}

	[Fact]
	public void MutingIsSavedAndReadAtTheNextStart () {
		// The sound button's label flips from SoundOn to SoundOff.
		Assert.Contains ("buttons: Play, Shop, SoundOff, Rate, Rank", Do ("click SoundOn"));
		Assert.DoesNotContain ("Sound:", Do ("click Play", "tap"));
		// The saved Mute value stops the music at the next start.
		string relaunched = Launch ();
		Assert.DoesNotContain ("Music:", relaunched);
		Assert.Contains ("SoundOff", relaunched);
		string unmuted = Do ("click SoundOff");
		Assert.Contains ("Music: play MusicHit", unmuted);
		Assert.Contains ("buttons: Play, Shop, SoundOn, Rate, Rank", unmuted);
		Assert.Equal (0, PlayerPrefs.GetInt ("Mute"));
	}

	[Fact]
	public void RateOpensTheStoreAddressAndRankTheLeaderboard () {
		Assert.Contains ("Browser: open \"\"", Do ("click Rate"));
		Assert.Contains ("Leaderboard: opened", Do ("click Rank"));
	}

	[Fact]
	public void BackAsksTheAndroidSideToQuit () {
		// Back also stops the player loop.
		Assert.Contains ("Android: quit", Do ("back"));
		Assert.False (PlayerLoop.Running);
	}

	[Fact]
	public void OppoRegistersTheAdSlotsAndTheCallbacksSaveTheirPositions () {
		// With CHANNEL unset, startup registers the interstitial slot at 7 and the banner at 8.
		Assert.Contains ("Android: UInitInterstitialAd position 7\nAndroid: UInitBanner position 8\n", launched);
		// The message is delivered to the SDKManager object, which saves the position as
		// OnClickAd.
		Do ("send SDKManager onAdClick 3");
		Assert.Equal (3, PlayerPrefs.GetInt ("OnClickAd"));
		SDKManager.GetInstance ().AdShowRequest_Unity ("Banner");
		// A banner request saves the banner's position, 8, as OffClickAd.
		Assert.Equal (8, PlayerPrefs.GetInt ("OffClickAd"));
		Environment.SetEnvironmentVariable ("CHANNEL", "vivo");
		Assert.DoesNotContain ("Android: UInit", Launch ());
		// With a different channel, no slots are registered and the request leaves OffClickAd at
		// 8.
		SDKManager.GetInstance ().AdShowRequest_Unity ("Ad", 1);
		Assert.Equal (8, PlayerPrefs.GetInt ("OffClickAd"));
	}

	[Fact]
	public void SnapSavesAScreenshotEveryTwoSeconds () {
		// The folder is removed first so the count starts at zero.
		if (Directory.Exists ("ScreenshotFolder")) {
			Directory.Delete ("ScreenshotFolder", true);
		}
		// With snap on, 4.1 s of waiting takes shots at 2 s and 4 s, so two files.
		Launch (true);
		Do ("wait 4.1");
		Assert.Equal (2, Directory.GetFiles ("ScreenshotFolder", "???? shot.png").Length);
	}
}
