using UnityEngine;
using UnityEngine.SceneManagement; 

public class Collisions : MonoBehaviour {

	public WeaponStats[] weapons;
	public int currentWeapon;

	private float hitpoints = 10;

	private void Update() {
		if (hitpoints <= 0) {
			Death();
		}
	}
	private void OnTriggerEnter2D(Collider2D col) {
		// Only a weapon's trigger costs one point, so ten hits reach zero.
		if (col.tag != "Weapon") {
			return;
		} else
			hitpoints--;
	}
	private void Death() { 
		if (tag == "Player") {
            //if the player is dead, it restarts from the first map
			SceneManager.LoadScene ("mainScene1");

		} else 
			Destroy (gameObject);
	}
}
