/*
 * Opens a named sidedoor, hacker door or code panel, chosen by removeType. Before opening, it logs
 * the action to BobHero's rewind record under a category.
 */
using UnityEngine;

public class RemoveDetectivePoint : MonoBehaviour {

	private BobScript bob;
	public string removeType;
	public string gameobjectName;

	// Use this for initialization
	void Start () {
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		
		}
		
	// Update is called once per frame
	void Update () {
		
		}

	public void openDoors(){
		if(removeType == "sidedoor")
		{
			// Logging comes before opening, so the event is recorded even if the later Find fails.
			bob.writeEventForRewind(gameobjectName, "Padlocks");
			GameObject.Find(gameobjectName).GetComponent<PadScript>().openSidedoor();
		}
		
		if(removeType == "hackerdoor")
		{
			bob.writeEventForRewind(gameobjectName, "HackerDoors");
			GameObject.Find(gameobjectName).GetComponent<DoorScript>().openDoor();
		}
		if(removeType == "codepanel")
		{
			bob.writeEventForRewind(gameobjectName, "CodePanels");
			GameObject.Find(gameobjectName).GetComponent<DoorScript>().openDoor();
		}
	}
}
