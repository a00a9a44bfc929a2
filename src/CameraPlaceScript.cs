using UnityEngine;

/// <summary>
/// Holds a camera reference only; it has no behaviour of its own.
/// </summary>
public class CameraPlaceScript : MonoBehaviour {

	public GameObject camera;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
