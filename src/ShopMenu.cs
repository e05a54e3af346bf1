/*
 * Pressing F in any frame loads the scene named by sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ShopMenu : MonoBehaviour {
	public string sceneName;

	private void Update() {
		if (Input.GetKeyDown ("f")) {
			SceneManager.LoadScene (sceneName);
		}
	}
}
