/*
 * Builds the game scene in code. Load creates each object, adds its components, fills the fields
 * the scripts read and binds button clicks to controller methods, while the helpers make named
 * child objects, optionally with a box collider, a Text or a Button. Objects made inactive here,
 * such as the play, end, shop and ads menus and the platform and coin templates, stay in the scene
 * but out of play until something activates or copies them. Every ground object shares one layer,
 * which the player's ground check masks on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene, built in code as loading it in Unity would: its objects, their components, the
/// fields the scripts read and the buttons' OnClick lists.
/// </summary>
public static class GameScene {
	/// <summary>
	/// The player's ground mask is built from this index, 1 &lt;&lt; 8 = 256, so the start
	/// platform, the floor and the platform template must all sit on this layer for the ground
	/// check to see them.
	/// </summary>
	const int GroundLayer = 8;

	/// <summary>
	/// snap is only handed on to the camera's Cmh component.
	/// </summary>
	public static void Load (bool snap) {
		GameObject mainCamera = new GameObject ("Main Camera");
		mainCamera.transform.position = new Vector3 (0, 0, -10);
		mainCamera.AddComponent<CameraFollow> ();
		mainCamera.AddComponent<Cmh> ().snap = snap;

		AudioController audio = new GameObject ("AudioController").AddComponent<AudioController> ();
		audio.music = Child ("Music", audio.gameObject).AddComponent<AudioSource> ();
		audio.sound = Child ("Sound", audio.gameObject).AddComponent<AudioSource> ();
		// The clips carry names only, and listAudioClip gets them in this order.
		string[] clips = { "Jump", "DoubleJump", "Unused", "PassCoin", "MusicHit", "Dead" };
		audio.listAudioClip = clips.Select (c => new AudioClip { name = c }).ToArray ();

		GameObject canvas = new GameObject ("Canvas");
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		// MainMenu starts active; the play and end menus start inactive, so their labels below are
		// hidden with them.
		game.mainMenu = Child ("MainMenu", canvas);
		game.playMenu = Child ("PlayMenu", canvas, false);
		game.endMenu = Child ("EndMenu", canvas, false);
		game.bestScoreText = Label ("BestScore", canvas);
		game.coinText = Label ("Coin", canvas);
		// The running score label starts at "0"; the other labels start empty.
		game.scoreText = Label ("Score", game.playMenu, "0");
		game.endScoreText = Label ("EndScore", game.endMenu);
		game.endBestScoreText = Label ("EndBestScore", game.endMenu);
		game.coinAnim = new GameObject ("CoinAnim");
		// CoinAnim is a root object outside the canvas, and its label starts inactive and empty.
		game.animationCoinText = Label ("CoinAdd", game.coinAnim, "", false);
		AddButton ("Play", game.mainMenu, game.TapToPlay);
		AddButton ("Replay", game.endMenu, game.Reset);

		LevelManager level = new GameObject ("LevelManager").AddComponent<LevelManager> ();
		// Both controllers hold the same MainMenu object, so either one can show or hide it.
		level.mainMenu = game.mainMenu;
		level.shopMenu = Child ("ShopMenu", canvas, false);
		level.adsMenu = Child ("AdsMenu", canvas, false);
		AddButton ("Shop", game.mainMenu, level.ShowShop);
		AddButton ("Back", level.shopMenu, level.BackHome);
		AddButton ("WatchVideo", level.adsMenu, level.WatchVideo);
		AddButton ("Cancel", level.adsMenu, level.CancelAds);
		// There are nine entries. The loop gives each one id i and a price of i * 50, so
		// "stickman" at index 0 costs 0 and "deadpool" at index 8 costs 400.
		string[] names = { "stickman", "stickman yellow", "stickman white", "stickman pink", "stickman green", "stickman blue", "spiderman", "pikachu", "deadpool" };
		level.charList = new List<LevelManager.Character> ();
		level.buttonCharList = new GameObject [names.Length];
		for (int i = 0; i < names.Length; i++) {
			level.charList.Add (new LevelManager.Character { id = i, coin = i * 50, charText = names [i] });
			level.buttonCharList [i] = Child ("Char " + i, level.shopMenu);
			CharButton charButton = level.buttonCharList [i].AddComponent<CharButton> ();
			charButton.id = i;
			charButton.charText = Label ("Name " + i, charButton.gameObject);
			charButton.coinText = Label ("Price " + i, charButton.gameObject);
			// The check-mark highlight starts hidden and is stored as its GameObject, not as the
			// Text.
			charButton.charSelect = Label ("Highlight " + i, charButton.gameObject, "✔", false).gameObject;
			charButton.charUnLock = AddButton ("Lock " + i, charButton.gameObject, null);
			charButton.selectButton = AddButton ("Select " + i, charButton.gameObject, null);
		}

		HomeController home = new GameObject ("HomeController").AddComponent<HomeController> ();
		// SoundOn and SoundOff both call ChangeSound; HomeController keeps both objects.
		home.soundOn = AddButton ("SoundOn", game.mainMenu, home.ChangeSound);
		home.soundOff = AddButton ("SoundOff", game.mainMenu, home.ChangeSound);
		AddButton ("Rate", game.mainMenu, home.RateGame);
		AddButton ("Rank", game.mainMenu, home.Rank);
		new GameObject ("AdsManager").AddComponent<AdsManager> ();
		new GameObject ("LeaderboardController").AddComponent<LeaderboardController> ();

		// The player stands at x -3 on the start platform; the platforms scroll past it.
		GameObject player = Place ("Player", null, -3, -1, 0.6f, 1);
		player.tag = "Player";
		player.AddComponent<SpriteRenderer> ();
		player.AddComponent<Rigidbody2D> ();
		PlayerController control = player.AddComponent<PlayerController> ();
		control.jumpForce = 6;
		control.groundCheck = Child ("GroundCheck", player).transform;
		// Local y -0.5 is the bottom edge of the 1-tall player. With the player centred at y -1,
		// that puts the check at -1.5, the top of the start platform (centre -2, height 1).
		control.groundCheck.localPosition = new Vector3 (0, -0.5f, 0);
		control.groundCheckRadius = 0.05f;
		// 1 << 8 = 256, the GroundLayer bit.
		control.whatIsGround = 1 << GroundLayer;
		PlayerAnimator animator = player.AddComponent<PlayerAnimator> ();
		animator.doubleJumpAnim = new GameObject ("DoubleJumpAnim");
		// The double-jump effect is a root object and the jump effect a child of the player; both
		// start inactive.
		animator.doubleJumpAnim.SetActive (false);
		animator.jumpEffect = Child ("JumpEffect", player, false);

		// Centred at x -1.25 and 15.5 wide, the platform spans x -9 to 6.5 under the player at -3.
		GameObject startPlatform = Place ("StartPlatform", null, -1.25f, -2, 15.5f, 1);
		startPlatform.layer = GroundLayer;
		startPlatform.AddComponent<PlatformCotroller> ();
		// Centred at y -7 and 100 wide, the floor spans x -50 to 50 with its top at -6.5, far
		// below the platforms. It carries CollisionPlayer.
		GameObject floor = Place ("Floor", null, 0, -7, 100, 1);
		floor.layer = GroundLayer;
		floor.AddComponent<CollisionPlayer> ();

		// A platform is 4.5 wide with a gap of 1.5: the generator, drifting at 3, steps by distance
		// 4.5 while the platforms move at 4.
		GameObject platform = Place ("Platform", null, 0, 0, 4.5f, 1);
		platform.layer = GroundLayer;
		// The template stays inactive, so only the copies made from it take part in play.
		platform.SetActive (false);
		platform.AddComponent<PlatformCotroller> ();
		// This trigger sits at x 2.25, the right edge of the 4.5-wide platform. At 20 tall it
		// spans y -10 to 10, so the player crosses it at any height.
		Place ("Pass", platform, 2.25f, 0, 0.1f, 20, true).AddComponent<PlatformPass> ();
		// This solid strip spans x -2.25 to -2.05, the left edge, and y -0.5 to 0.3, below the
		// platform top at 0.5, so it catches a player running into the side rather than one
		// landing on top.
		Place ("Side", platform, -2.15f, -0.1f, 0.2f, 0.8f).AddComponent<CollisionPlayer> ();
		new GameObject ("PlatformPooler").AddComponent<ObjectPooler> ().poolObject = platform;
		GameObject coin = Place ("Coin", null, 0, 0, 0.5f, 1.5f, true);
		// The offset lifts the coin's trigger so that it spans y 0.5 to 2.0 above the coin's own
		// position.
		coin.GetComponent<Collider2D> ().offset = new Vector2 (0, 1.25f);
		coin.SetActive (false);
		coin.AddComponent<CoinSelect> ();
		coin.AddComponent<RotateObject> ().direction = 1;
		new GameObject ("CoinPooler").AddComponent<ObjectPooler> ().poolObject = coin;

		// The generator and its point both start at x 9, right of the start platform's end at 6.5.
		PlatformGenerator generator = Place ("PlatformGenerator", null, 9, 0).AddComponent<PlatformGenerator> ();
		generator.pointGenerator = Place ("PointGenerator", null, 9, 0);
		generator.listPlatform = new GameObject ("Platforms");
		generator.distance = 4.5f;
		generator.min = -3;
		generator.max = -2;
		// With the default width of 0 this is a bare position with no collider.
		Place ("DestroyPlatform", null, -12, 0);

		BackgroundMoving background = new GameObject ("Background").AddComponent<BackgroundMoving> ();
		// The background markers sit at x 6 and -6, and the background moves at speed 2.
		background.startPos = Place ("BackgroundStart", null, 6, 0).transform;
		background.endPos = Place ("BackgroundEnd", null, -6, 0).transform;
		background.speed = 2;
	}

	/// <summary>
	/// The object is parented before its active flag is set. A child made active under an inactive
	/// parent is still out of play until the parent is activated.
	/// </summary>
	static GameObject Child (string name, GameObject parent, bool active = true) {
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent == null ? null : parent.transform);
		child.SetActive (active);
		return child;
	}

	/// <summary>
	/// An object at local (x, y), with a box collider of that size unless it is 0 wide.
	/// </summary>
	static GameObject Place (string name, GameObject parent, float x, float y, float width = 0, float height = 0, bool trigger = false) {
		GameObject box = Child (name, parent);
		box.transform.localPosition = new Vector3 (x, y, 0);
		// A width of 0, the default, adds no collider, so Place(name, parent, x, y) gives a bare
		// marker; height is used only together with width.
		if (width > 0) {
			Collider2D collider = box.AddComponent<Collider2D> ();
			collider.size = new Vector2 (width, height);
			collider.isTrigger = trigger;
		}
		return box;
	}

	static Text Label (string name, GameObject parent, string text = "", bool active = true) {
		Text label = Child (name, parent, active).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// This returns the button's GameObject, not the Button, which is what the controller fields
	/// store.
	/// </summary>
	static GameObject AddButton (string name, GameObject parent, UnityAction click) {
		GameObject button = Child (name, parent);
		button.AddComponent<Button> ().onClick.AddListener (click);
		return button;
	}
}
