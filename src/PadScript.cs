using UnityEngine;

public class PadScript : MonoBehaviour {
	
	public int padLevel = 1;
	public string doorName;
	Vector3 baseSidedoorPosition;
	string prevTag;
	SpriteRenderer padlockSprite;

	// Use this for initialization
	void Start () {
		prevTag = tag;
		// The door's local position is saved once so closeSidedoor can put it back after
		// openSidedoor moves it.
		baseSidedoorPosition = GameObject.Find(doorName).transform.localPosition;
		padlockSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void openSidedoor()
	{
		// Clearing the tag stops this padlock from being treated as tagged until closeSidedoor
		// restores it.
		tag = "Untagged";
		// This lifts the door out of the way at local y 10 and keeps its saved x.
		GameObject.Find(doorName).transform.localPosition = new Vector3(baseSidedoorPosition.x, 10f, 0f);
		padlockSprite.color = new Color(1f,1f,1f, 0f);
		if (Application.loadedLevelName == "Level0")
		{
			TutorialPopupManager.Instance.HidePointer(false);
			TutorialPopupManager.Instance.ClosePopup("PickLock");
		}			
	}
	public void closeSidedoor()
	{
		tag = prevTag;
		GameObject.Find(doorName).transform.localPosition = baseSidedoorPosition;
		padlockSprite.color = new Color(1f, 1f, 1f, 1f);
	}
}
