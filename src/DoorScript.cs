/*
 * Holds a random four-digit door code. Opening unlocks the linked stair or elevator by retagging
 * it and its exit, then shrinks the door sideways. Closing restores the original tag, relocks the
 * link and draws a new code. Start must run first so the original tag is saved for closeDoor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorScript : MonoBehaviour {

	float showSpeed = 0.05f;
	string passCode, passCodeEasy;
	public string stairName;
	public bool isElevator;
	bool open;
	string prevTag;
	bool regenerateAgain;

	void Start () {
		generateDoorCode ();
		open = false;
		prevTag = tag;
	}
	
	// Update is called once per frame
	void Update () {
		if (open){
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y, 1); 
			if (gameObject.transform.localScale.x <= 0f){
				open = false;
			}
		}
		// Codes are redrawn once, the first time the game runs faster than normal speed; nothing
		// here clears the flag afterwards.
		if (Time.timeScale>1f && !regenerateAgain)
		{
			regenerateAgain = true;
			generateDoorCode ();
		}
	}

	void generateDoorCode (){
		// Random.Range with ints excludes the upper bound, so ct is 0, 1 or 2. The code puts
		// digits 1-9 in two slots and zeros elsewhere; for example, ct 1 with draws 4 and 7 gives
		// 4070.
		int ct = Random.Range (0, 3);
		if (ct==0){
			passCode = "0" + Random.Range(1,10).ToString() + Random.Range(1,10).ToString() + "0";
		}
		else if (ct==1){
			passCode = Random.Range(1,10).ToString() + "0" + Random.Range(1,10).ToString() + "0";
		}
		else if (ct==2){
			passCode = "0" + Random.Range(1,10).ToString() + "0" + Random.Range(1,10).ToString() ;
		}else {
			passCode = "0" + Random.Range(1,10).ToString() + Random.Range(1,10).ToString() + "0";
		}

		// The easy code has a single digit 1-9 in the first, second or third slot; for example, ct
		// 1 with a draw of 5 gives 0500.
		ct = Random.Range (0, 3);
		if (ct==0){
			passCodeEasy = Random.Range(1,10).ToString() + "000";
		}
		else if (ct==1){
			passCodeEasy = "0" + Random.Range(1,10).ToString() + "00";
		}
		else if (ct==2){
			passCodeEasy = "00" + Random.Range(1,10).ToString() + "0";
		}else {
			passCodeEasy = "000" + Random.Range(1,10).ToString();
		}
	}

	public string getDoorCode (){
		if (GlobalGameSettings.SharedInstance.skin6GavsCodeEasy)
			return passCodeEasy;
		else
			return passCode;
	}

	public void ChangeStairBobDirection (string dir){
		GameObject.Find (stairName).GetComponent<StairsScript> ().whereBobToGo = dir;
	}

	public void openDoor (){
		// Untagging at the end turns repeat calls into no-ops until closeDoor restores the saved
		// tag.
		if (tag!="Untagged"){
			if (tag == "HackerDoors" || tag == "Doors") {
				GameObject.Find (stairName).tag = "Stairs";
				GameObject.Find (stairName).GetComponent<StairsScript> ().exitStair.tag = "Stairs";
				GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound ("doorOpenSound");
			} else {
				GameObject.Find (stairName).tag = "Elevators";
				GameObject.Find (stairName).GetComponent<ElevatorScript> ().exitLift.tag = "Elevators";
			}
			open = true;
			tag = "Untagged";
		}
	}

	public void closeDoor (){
		tag = prevTag;
		if (tag == "HackerDoors" || tag == "Doors") {
			GameObject.Find (stairName).tag = "Untagged";
			GameObject.Find (stairName).GetComponent<StairsScript> ().exitStair.tag = "Untagged";
		} else {
			GameObject.Find (stairName).tag = "Untagged";
			GameObject.Find (stairName).GetComponent<ElevatorScript> ().exitLift.tag = "Untagged";
		}
		open = false;
		gameObject.transform.localScale = new Vector3 (1, 1, 1); 
		generateDoorCode ();
	}
}
