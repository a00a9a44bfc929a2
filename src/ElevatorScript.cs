/*
 * Animates a pair of sliding lift doors between positions recorded at start, and tracks who
 * occupies the lift, sharing that occupant with the linked exit lift. OpenDoors and CloseDoors set
 * a direction flag. Update then moves the doors each frame until a countdown runs out, snaps them
 * to the end positions and records the new status.
 */
using UnityEngine;

public class ElevatorScript : MonoBehaviour {

	public Transform exitLift;
	public Transform leftDoor, rightDoor;
	float doorsDelta = 0.35f;
	float doorsSpeed = 0.04f;
	bool openDoor, closeDoor;
	public Vector2 leftDoorOpen, leftDoorClose;
	Vector2 rightDoorOpen, rightDoorClose;
	string doorStatus = "closed";
	public string whereBobToGo = "left";
	public string someOneInLift;
	public string whereToExit = "left";
	public AudioClip openDoorsSound;
	public AudioClip closeDoorsSound;

	void Start () {
		leftDoorOpen = new Vector2 (leftDoor.position.x - doorsDelta, leftDoor.position.y);
		leftDoorClose = new Vector2 (leftDoor.position.x, leftDoor.position.y);
		rightDoorOpen = new Vector2 (rightDoor.position.x + doorsDelta, leftDoor.position.y);
		rightDoorClose = new Vector2 (rightDoor.position.x, leftDoor.position.y);
		someOneInLift = "none";
	}

	void Update () {
		// While the game runs faster than 1.1x, every frame clears the occupant and starts closing
		// the doors.
		if (Time.timeScale>1.1){
			someOneInLift="none";
			CloseDoors("none");
		}
		if (openDoor){
			if (leftDoor.position.x > leftDoorOpen.x){
				leftDoor.position = new Vector2 (leftDoor.position.x - doorsSpeed, leftDoor.position.y);
				rightDoor.position = new Vector2 (rightDoor.position.x + doorsSpeed, rightDoor.position.y);
			}
			// doorsDelta serves as a countdown: starting from 0.35 at 0.04 per frame, it drops
			// below zero after nine frames (0.35 - 9 x 0.04 = -0.01).
			doorsDelta-=doorsSpeed;
			if (doorsDelta<=0f){
				doorsDelta = 0.35f;
				openDoor = false;
				leftDoor.position = leftDoorOpen;
				rightDoor.position = rightDoorOpen;
				doorStatus = "opened";
			}
		}
		if (closeDoor){
			if (leftDoor.position.x < leftDoorClose.x){
				leftDoor.position = new Vector2 (leftDoor.position.x + doorsSpeed, leftDoor.position.y);
				rightDoor.position = new Vector2 (rightDoor.position.x - doorsSpeed, rightDoor.position.y);
			}
			doorsDelta-=doorsSpeed;
			if (doorsDelta<=0f){
				doorsDelta = 0.35f;
				closeDoor = false;
				leftDoor.position = leftDoorClose;
				rightDoor.position = rightDoorClose;
				doorStatus = "closed";
			}
		}
	}

	public void OpenDoors(){
			if (doorStatus == "closed" || doorStatus=="closing"){
				doorStatus = "opening";
				doorsDelta = 0.35f; 
				closeDoor = false;
				openDoor = true;
				GetComponent<AudioSource>().PlayOneShot(openDoorsSound);
			}
	}

	public void CloseDoors(string str){
		// && binds tighter than ||, so the doors close for the current occupant, for "none", or
		// for "detective" when the lift is empty.
		if (str == someOneInLift || str == "none" || someOneInLift == "none" && str == "detective"){
			if (doorStatus == "opened"||doorStatus=="opening"){
				doorStatus = "closing";
				doorsDelta = 0.35f; 
				openDoor = false;
				closeDoor = true;
				GetComponent<AudioSource>().PlayOneShot(closeDoorsSound);
			}
		} 
	}

	public void EndLoop()
	{
		gameObject.GetComponent<AudioSource> ().loop = false;
		gameObject.GetComponent<AudioSource> ().Stop ();
	}

	public void setBusy (string whoInLift){
		someOneInLift = whoInLift;
		exitLift.GetComponent<ElevatorScript> ().someOneInLift = whoInLift;
		if (whoInLift!="none")
		{
			GameObject.Find ("BobHero").GetComponent<BobScript> ().hideBobIcons (exitLift.name);
			// The exit lift's occupant was set just above, so this close request passes its
			// occupant check.
			exitLift.GetComponent<ElevatorScript> ().CloseDoors (whoInLift);
		}
	}
}
