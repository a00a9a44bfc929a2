using UnityEngine;

public class PaperScript : MonoBehaviour {
	public string doorName;
	public string stairName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDestroy()
	{
		// When the paper is destroyed and still has a door tag, the named stair becomes usable as
		// Stairs.
		if (GameObject.Find(stairName) != null)		
		{
			if (tag == "HackerDoors" || tag == "Doors")
				GameObject.Find(stairName).tag = "Stairs";
		}
	}
}
