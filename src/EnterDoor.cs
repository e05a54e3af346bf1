using UnityEngine;
using UnityEngine.SceneManagement; 

public class EnterDoor : MonoBehaviour {

	public string sceneName; //which scene to transition to
	public GameObject player;
	public Transform[] spawnPoint;  //create spawning points for each scene      
 	//static - isn't attached to any monobehavior instance, but rather the clas type
	private static int spawnPointIndex = 0;


	/// <summary>
	/// spawnPoint needs at least three entries, because the index can be 2.
	/// </summary>
	void OnLevelWasLoaded() {
		//when the scene was loaded move the player to the spawn point at the stored index
		player.transform.position = spawnPoint [spawnPointIndex].position;
	}



	void OnTriggerEnter2D (Collider2D collider) { //when something collides with trigger
												  //accepts collider info (collider 2d)

		//depending on the tag of this door, the spawn point index is set
		//the index will decide which spawn location to use for said scene
		if (CompareTag ("Church")) {
			spawnPointIndex = 0;
			Debug.Log ("The index is:" + spawnPointIndex);
			} else if (CompareTag("Blacksmith")) {
				spawnPointIndex = 1;
			Debug.Log ("The index is:" + spawnPointIndex);
			} else if (CompareTag ("Arena")) {
				spawnPointIndex = 2;
			Debug.Log ("The index is:" + spawnPointIndex);
		}
		

		// GetKeyDown is true only in the frame F goes down, so the player must press F inside the
		// trigger.
		if (collider.CompareTag("Player") && Input.GetKeyDown ("f")) {
		//when the player enters a trigger, and they pres f, load the scene
			SceneManager.LoadScene (sceneName);
		}
	}

	 
	void OnTriggerStay2D(Collider2D collider) {
		if (collider.tag == "Player" && Input.GetKeyDown ("f")){
			SceneManager.LoadScene (sceneName);
		}
	}
		
	void OnTriggerExit2D(Collider2D collider) {
		if (collider.tag == "Player") {
			
		}
	}
}
