/*
 * Links a stair to its exit stair so both share one busy flag; a time scale above 1 clears it each
 * frame, and marking busy hides Bob's icons for the exit.
 */
using UnityEngine;

public class StairsScript : MonoBehaviour
{
	public Transform exitStair;
	public string whereBobToGo = "left";
	public string whereToExit = "left";
	public bool isBusy;
	void Start ()
	{
	
	}

	
	void Update ()
    {
		// Rewind's time scale of 1.1 clears the busy flag every frame.
		if (Time.timeScale > 1f) isBusy = false;
	}

	public void setBusy (bool bu)
	{
		isBusy = bu;
		GameObject.Find (exitStair.name).GetComponent <StairsScript> ().isBusy = bu;
		if (isBusy) GameObject.Find ("BobHero").GetComponent <BobScript> ().hideBobIcons (exitStair.name);
	}
}
