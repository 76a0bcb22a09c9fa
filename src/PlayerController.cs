/*
 * Checks the ground each frame with a circle overlap, reads taps for a jump and one mid-air double
 * jump, and tells PlayerAnimator which pose to show; being grounded resumes the music and being
 * airborne pauses it. CollisionPlayer sets IsDead.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	private bool isDoubleJump;
	private bool isGround;
	private bool isDead;
	private bool isJump;
	public float jumpForce;
	private Rigidbody2D playerRigid;
	public Transform groundCheck;
	public float groundCheckRadius;
	public LayerMask whatIsGround;
	private PlayerAnimator playerAnimator;
	public bool IsDead {
		get {
			return isDead;
		}
		set {
			isDead = value;
		}
	}
	// Use this for initialization
	void Start ()
	{
		isDoubleJump = true;
		playerRigid = GetComponent<Rigidbody2D> ();
		playerAnimator = GetComponent<PlayerAnimator> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		isGround = Physics2D.OverlapCircle (groundCheck.position, groundCheckRadius, whatIsGround);
		if (isGround) {
			if (!isDead) {
				AudioController.Instance.MusicResume ();
				playerAnimator.PlayerRun ();
			} else {			
				playerAnimator.PlayerDie ();
			}
			isDoubleJump = true;
		} else {
			AudioController.Instance.MusicPause ();
		}
		if (Input.GetMouseButtonDown (0) && !isDead && GameController.Instance.isPlaying) {
			// Both checks use the same isGround, so one tap never does both; with jumpForce 10,
			// the jump sets 10 upward and the double jump 8.
			if (isGround) {
				playerAnimator.PlayerJump ();
				playerRigid.velocity = new Vector2 (playerRigid.velocity.x, jumpForce);
				isJump = true;
			}
			if (!isGround && isDoubleJump) {
				playerAnimator.PlayerDoubleJump ();
				playerRigid.velocity = new Vector2 (playerRigid.velocity.x, jumpForce - 2);
				isDoubleJump = false;
			}
		}
		if (playerRigid.velocity.y < 0) {
			// During a double jump the fall pose waits 0.2 s so the roll shows, and every falling
			// frame in that state queues another delayed call.
			if (playerAnimator.state.Equals ("DoubleJump")) {
				Invoke ("PlayerFall", 0.2f);
			} else {
				PlayerFall ();
			}

		}
	}
	void PlayerFall() {
		playerAnimator.PlayerFall ();
	}
}
