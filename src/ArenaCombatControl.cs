/*
 * Drives a side-view fighter from keyboard input each frame: x velocity follows the horizontal
 * axis, facing flips by negating x scale, tilt is reset, Space attacks on a per-weapon cooldown,
 * holding E blocks and locks movement, and W jumps once per ground contact. Start needs at least
 * six weapons entries for the hard-coded stats.
 */
using UnityEngine;

public class ArenaCombatControl : MonoBehaviour {

	private Rigidbody2D Player;

	private Animator myAnimator;

	[SerializeField]
	private float speed;
	/// <summary>
	/// Set true by touching a ground-tagged collider and false on jumping, so no jump is possible
	/// before the first landing.
	/// </summary>
	private bool canJump;
	private bool LookRight = true;
	private bool canMove = true;

	private float attackSpeedCooldown;

	public WeaponStats[] weapons;
	public int currentWeapon;




	private void Start() {
		weapons[currentWeapon].attackSpeed = 1;
		Player = GetComponent<Rigidbody2D>();
		myAnimator = GetComponent<Animator> ();
		
		SetWeaponStats();
	}
	
	private void Update() {
		
		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");

		Movement (horizontal);
		FlipPlayer (horizontal);
		RotatePlayerZaxis(horizontal);
		Attack();
		Block();
		Jump();
	}

	private void Movement(float horizontal) {
		if (canMove) {
			// Only x is overwritten so gravity and jumps keep acting; with speed 4 and input 0.5
			// the x velocity is 2.
			Player.velocity = new Vector2 (speed * horizontal, Player.velocity.y);
			myAnimator.SetFloat ("speed", Mathf.Abs (horizontal));
		}


	}
	private void Attack() {
		// The cooldown counts down every frame; after a hit with attackSpeed 2, Space is ignored
		// for two seconds, and the attack flag stays true for that one frame only.
		attackSpeedCooldown -= Time.deltaTime;
		if (Input.GetKeyDown (KeyCode.Space) && attackSpeedCooldown <= 0) {
			attackSpeedCooldown = weapons[currentWeapon].attackSpeed;
			myAnimator.SetBool ("attack", true);
		} else {

			myAnimator.SetBool ("attack", false);
		}
	}
		
	private void Block() {
		// Key down and key up are checked separately, so a press and release in the same frame
		// ends unblocked.
		if (Input.GetKeyDown (KeyCode.E)) {
			myAnimator.SetBool ("block", true);
			Player.velocity = Vector2.zero; //when player isblocking, it freezes the player in place
			//stops the player from moving while they are blocking
			canMove = false;
	
		} if (Input.GetKeyUp (KeyCode.E)) { 
			myAnimator.SetBool ("block", false);
			canMove = true;

		} 
	}
	private void Jump() {
		if (Input.GetKeyDown (KeyCode.W) && canJump == true) {
			canJump = false;
			Player.AddForce (new Vector2 (0, 300));
		}
	}
	private void FlipPlayer(float horizontal) {
		// Flips only when input points against the current facing; zero input keeps it.
		if (horizontal > 0 && !LookRight || horizontal < 0 && LookRight) {
			LookRight = !LookRight;
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		} 
	}
	//this was added allow the player to be on spin along the axis when crossing the middle of the arena
	private void RotatePlayerZaxis(float horizonal) {
		
		Vector3 EulerAngles = gameObject.transform.rotation.eulerAngles;

		Vector3 location = transform.localPosition;

		// Outside x from -4 to 5 the rotation is reset upright; inside, a z tilt between 90 and
		// 270 degrees becomes 0, since Mathf.Clamp(0, 0, 0) is 0, so 120 becomes 0 while 60 stays.
		if (location.x < -4 || location.x > 5) {
			transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (EulerAngles.z > 90 && EulerAngles.z <= 180) {
			EulerAngles.z = Mathf.Clamp (0, 0, 0);
			transform.rotation = Quaternion.Euler (EulerAngles);
		} else if (EulerAngles.z > 180 && EulerAngles.z < 270) {
			EulerAngles.z = Mathf.Clamp (0, 0, 0);
			transform.rotation = Quaternion.Euler (EulerAngles);
		} 

	}
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "ground") {
			canJump = true;
		}
	}
	private void SetWeaponStats() {
		// attackSpeed is the cooldown in seconds read by Attack, so larger is slower: weapon 3
		// attacks at most every four seconds.
		weapons[0].damageMin = 1;
		weapons[0].damageMax = 5;
		weapons[0].attackSpeed = 1f;

		weapons[1].damageMin = 2;
		weapons[1].damageMax = 5;
		weapons[1].attackSpeed = 2f;

		weapons[2].damageMin = 3;
		weapons[2].damageMax = 6;
		weapons[2].attackSpeed = 2f;

		weapons[3].damageMin = 3;
		weapons[3].damageMax = 4;
		weapons[3].attackSpeed = 4f;
	
		weapons[4].damageMin = 6;
		weapons[4].damageMax = 12;
		weapons[4].attackSpeed = 1f;
	
		weapons[5].damageMin = 5;
		weapons[5].damageMax = 10;
		weapons[5].attackSpeed = 3f;

	}
}
