/*
 * Shows a door code on a note: the note canvas is hidden while ScreensInput reports a pause, and
 * the object destroys itself on game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteScript : MonoBehaviour {

	Text codeText;
	public string code = "0000";
	GameObject NoteCanvas;
	ScreensInput scPause;
	// Use this for initialization
	void Start () {
		NoteCanvas = GameObject.Find("NoteCanvas");
		scPause = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GlobalGameSettings.SharedInstance.gameover) {
			Destroy(gameObject);
		}
		if (scPause.gamePaused) {
			NoteCanvas.SetActive(false);
		} else {
			NoteCanvas.SetActive(true);
		}
	}

	/// <summary>
	/// Finds NoteText and the named DoorScript on each call, writes the code under a heading line
	/// and keeps a copy in code.
	/// </summary>
	public void addDoorCode(string doorName) {
		codeText = GameObject.Find("NoteText").GetComponent<Text>();
		DoorScript CurrentDoor = GameObject.Find(doorName).GetComponent<DoorScript>();
		codeText.text = "Today's Code \n" + CurrentDoor.getDoorCode();
		code = CurrentDoor.getDoorCode();
	}
}
