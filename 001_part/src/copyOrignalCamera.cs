using UnityEngine;

public class copyOrignalCamera : MonoBehaviour {
	public Camera orignalCamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copied every frame so later changes carry over; orignalCamera must be assigned and this
		// object needs a Camera.
		GetComponent<Camera>().fieldOfView = orignalCamera.fieldOfView;
	}
}
