using UnityEngine;

public class AudioTestBehaviour : MonoBehaviour {
    Camera cam;
    float angle;
	// Use this for initialization
	void Start () {
        // Needs an object named "Main Camera" that has a Camera.
        cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        transform.position = cam.transform.position + Vector3.right * 4f;
	}
	
	// Update is called once per frame
	void Update () {
        // Circles 4 units around the camera, 2° per frame, so one full turn takes 180 frames and
        // the speed follows the frame rate.
        transform.position = cam.transform.position + Quaternion.AngleAxis(angle, Vector3.up) * (Vector3.right * 4f);
        angle += 2f;
	}
}
