using UnityEngine;

public class CameraMovement : MonoBehaviour {
	public Transform follow; //the object that the camera follows

	private Camera cam;
	
	
	private void Start() {
		cam = GetComponent<Camera> ();
	}
	private void Update () {
		
		// At 100 pixels per world unit, a 1080-pixel-high screen gives size 5.4.
		cam.orthographicSize = Screen.height / 100f / 2;
		
		if (follow) { //if not null, then
			// Each frame covers 10% of the remaining gap, so the follow speed depends on the frame
			// rate.
			transform.position = Vector3.Lerp (transform.position, follow.position +
			//slightly adjust the height of the camera, as well as its distance from the scene
			new Vector3 (0, 0.08f, -10f), 0.1f);
		}
	}
}
