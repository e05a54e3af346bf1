/*
 * Drives a top-down player from keyboard input each frame: both axes set velocity, facing flips by
 * negating x scale, tilt is reset, Space attacks on a cooldown taken from the current weapon, and
 * holding E blocks and locks movement.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	private Rigidbody2D Player;

	private Animator myAnimator;

	[SerializeField]
	private float speed;

	private bool LookRight = true;
	private bool canMove = true;

	private float attackSpeedCooldown;

	public WeaponStats[] weapons;
	public int currentWeapon;


	private void Start() {
		// Overwrites the selected weapon's attackSpeed with 1, so the cooldown is one second;
		// currentWeapon must index into weapons.
		weapons[currentWeapon].attackSpeed = 1;
		Player = GetComponent<Rigidbody2D>();
		myAnimator = GetComponent<Animator> ();

	}
	private void Update () {

		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");

		Movement (horizontal, vertical);
		FlipPlayer (horizontal);
		RotatePlayerZaxis(horizontal);
		Attack();
		Block();
	}
	private void Movement(float horizontal, float vertical) {
		if (canMove) {
			// Both components are overwritten, so no velocity carries over between frames; speed 3
			// with input (1, 1) gives (3, 3).
			Player.velocity = new Vector2 (speed * horizontal, speed * vertical);
			// Input (0.5, -0.5) gives an animator speed of 1.
			myAnimator.SetFloat ("speed", Mathf.Abs (horizontal) + Mathf.Abs (vertical));
		} 

	}
	private void Attack() {
		attackSpeedCooldown -= Time.deltaTime;
		if (Input.GetKeyDown (KeyCode.Space) && attackSpeedCooldown <= 0) {
			attackSpeedCooldown = weapons[currentWeapon].attackSpeed;
			myAnimator.SetBool ("attack", true);
		} else {

			myAnimator.SetBool ("attack", false);
		}
	}	


	private void Block() {
		// Zeroing velocity and clearing canMove keeps the player still until E is released.
		if (Input.GetKeyDown (KeyCode.E)) {
			myAnimator.SetBool ("block", true);
			Player.velocity = Vector2.zero; 
			canMove = false;
		} if (Input.GetKeyUp (KeyCode.E)) { 
			myAnimator.SetBool ("block", false);
			canMove = true;

		} 
	}
	private void FlipPlayer(float horizontal) {
		if (horizontal > 0 && !LookRight || horizontal < 0 && LookRight) {
			LookRight = !LookRight;
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		} 
	}
	private void RotatePlayerZaxis(float horizonal) {
		
		Vector3 EulerAngles = gameObject.transform.rotation.eulerAngles;

		Vector3 location = transform.localPosition;

		// Outside x from -4 to 5 the body is reset upright. Inside that range, a z tilt of more than 90
		// degrees either way is reset to 0.
		if (location.x < -4 || location.x > 5) {
			transform.localRotation = Quaternion.Euler (0, 0, 0);

		} else if (EulerAngles.z > 90 && EulerAngles.z <= 180) {
			// Mathf.Clamp(0, 0, 0) is 0, so only z is reset while the x and y angles stay.
			EulerAngles.z = Mathf.Clamp (0, 0, 0);
			transform.rotation = Quaternion.Euler (EulerAngles);
		} 
		else if (EulerAngles.z > 180 && EulerAngles.z < 270) {
			EulerAngles.z = Mathf.Clamp (0, 0, 0);
			transform.rotation = Quaternion.Euler (EulerAngles);
		} 

	}
}
