/*
 * Drives a wall panel that the player opens or uses. openPanel moves the panel 0.15 units along
 * local x, swaps in the open sprite and clears its tag. It then changes the patrol bound (leftEnd
 * or rightEnd) of one or two guards, chosen by the loaded scene name and, on some scenes, by the
 * panel's object name. removeMessage and backMessage toggle isUsed and the tags. backMessage
 * restores the tag, sprite and door position saved in Start, so Start must run first.
 */
using UnityEngine;

public class PanelScript : MonoBehaviour {
	public string doorName;

	public bool isUsed;
	public Sprite openPanelSprite;
	public Transform messageWithCode;

	string prevTag;
	Sprite prevSprite;
	
	Vector3 laserLinePosition;

	public GameObject guardToChange;
	public GameObject guardToChange2;


	public int transformator_timer = 0;


	// Use this for initialization
	void Start () {
		prevTag = tag;
		prevSprite = GetComponent<SpriteRenderer>().sprite;
		// Only panels tagged "Electrics" at start record the door object's world position;
		// backMessage reads it only for those panels.
		if (prevTag == "Electrics")
			laserLinePosition = GameObject.Find(doorName).transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void openPanel()
	{
		// For example, a local x of 2.0 becomes 2.15; y and z stay unchanged.
		transform.localPosition = new Vector3(transform.localPosition.x + 0.15f, transform.localPosition.y, transform.localPosition.z);
		GetComponent<SpriteRenderer>().sprite = openPanelSprite;
		tag = "Untagged";
		// Each scene checks for one component type on guardToChange; if that component is missing,
		// GetComponent returns null and the assignment throws.
		if (Application.loadedLevelName == "Russia1")
		{
			guardToChange.GetComponent<EnemyScript>().leftEnd = 0.7f;

		}
		if (Application.loadedLevelName == "Russia4")
		{
			guardToChange.GetComponent<AmbalScript>().rightEnd = 4f;
		}
		if (Application.loadedLevelName == "Russia5")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = -0.8f;
		}
		if (Application.loadedLevelName == "Russia6")
		{
			guardToChange.GetComponent<AmbalScript>().leftEnd = -4.1f;
		}
		if (Application.loadedLevelName == "Russia7")
		{
			guardToChange.GetComponent<ScientistScript>().rightEnd = -0.9f;
		}
		if (Application.loadedLevelName == "Russia9")
		{
			guardToChange.GetComponent<ScientistScript>().leftEnd = -0.8f;
		}
		if (Application.loadedLevelName == "Russia10")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = 2.3f;
		}
		if (Application.loadedLevelName == "Russia11")
		{
			guardToChange.GetComponent<MummyScript>().rightEnd = 4f;
		}
		if (Application.loadedLevelName == "Russia12")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = 2.4f;
		}
		if (Application.loadedLevelName == "Russia13")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = -0.8f;
		}


		if (Application.loadedLevelName == "Japan2")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = 4.1f;
		}
		if (Application.loadedLevelName == "Japan4")
		{
			guardToChange.GetComponent<ScientistScript>().leftEnd = 4.1f;
		}
		if (Application.loadedLevelName == "Japan5")
		{
			guardToChange.GetComponent<EnemyScript>().leftEnd = -4f;
			// This scene also needs an object named exactly "Mummy", found by name each time the
			// panel opens.
			GameObject.Find("Mummy").GetComponent<MummyScript>().rightEnd = 2.5f;
		}
		if (Application.loadedLevelName == "Japan6")
		{
			// Japan6, Japan7 and Japan10 use two panels, and the object name picks which bound
			// moves. A panel with any other name changes nothing on these scenes.
			if (name == "electricPanel1")
			{
				guardToChange.GetComponent<ScientistScript>().rightEnd = -3.95f;
			}
			if (name == "electricPanel2")
			{
				guardToChange.GetComponent<EnemyScript>().leftEnd = -0.55f;
			}
		}
		if (Application.loadedLevelName == "Japan7")
		{
			if (name == "electricPanel1")
			{
				guardToChange.GetComponent<AmbalScript>().leftEnd = -2.4f;
			}
			if (name == "electricPanel2")
			{
				guardToChange.GetComponent<AmbalScript>().rightEnd = 4.1f;
			}
		}
		if (Application.loadedLevelName == "Japan9")
		{

			guardToChange.GetComponent<EnemyScript>().leftEnd = -0.85f;
			// This scene also needs an object named exactly "Security2" carrying an EnemyScript.
			GameObject.Find("Security2").GetComponent<EnemyScript>().rightEnd = 4.17f;
		}
		if (Application.loadedLevelName == "Japan10")
		{
			if (name == "electricPanel1")
			{
				guardToChange.GetComponent<EnemyScript>().leftEnd = -0.87f;
			}
			if (name == "electricPanel2")
			{
				guardToChange.GetComponent<ScientistScript>().rightEnd = 0.87f;
			}
		}
		if (Application.loadedLevelName == "Japan12")
		{
			guardToChange.GetComponent<EnemyScript>().rightEnd = 4.19f;
			// Japan12 is the only case that reads guardToChange2, so it must be assigned in that
			// scene.
			guardToChange2.GetComponent<ScientistScript>().rightEnd = 4.19f;
		}
		if (Application.loadedLevelName == "Japan13")
		{
			guardToChange.GetComponent<JRobotScript>().rightEnd = 1f;
		}
	}
	
	public void removeMessage()
	{
		// removeMessage clears the tags on both the panel and messageWithCode.
		isUsed = true;
		tag = "Untagged";
		messageWithCode.tag = "Untagged";
	}
	
	public void backMessage()
	{
		isUsed = false;
		tag = prevTag;
		// "Electrics" panels get back their original sprite and door position. Any other panel
		// instead retags its message object "Messages".
		if (prevTag == "Electrics")
		{
			GetComponent<SpriteRenderer>().sprite = prevSprite;
			GameObject.Find(doorName).transform.position = laserLinePosition;
		}
		else
			messageWithCode.tag = "Messages";
		
	}
}
