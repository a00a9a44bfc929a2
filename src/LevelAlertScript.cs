/*
 * Runs a timed progress bar that, once full, slides a door open and unlocks a stair object, and
 * can later slide the door back and re-arm itself. startProgress shows the bar and sets its speed.
 * Update then moves the line until it has travelled 0.73 units, notifies BobScript with stairName,
 * swaps tags between this object and the stair, closes every grate under Grates and starts the
 * door opening. resetDoor reopens the grates and starts the close, which restores the tags and
 * calls resetProgress.
 */
using UnityEngine;

using UnityEngine.UI;

public class LevelAlertScript : MonoBehaviour {

	Transform progress;
	SpriteRenderer progressBack;
	SpriteRenderer progressLine;
	public bool isProgress = false;
	/// <summary>
	/// Distance the progress line has moved since the bar started, in world units; the bar
	/// completes at 0.73.
	/// </summary>
	float progressDelta = 0f;
	Vector3 progressStartPos;
	/// <summary>
	/// Progress line speed in world units per second; at the base 0.4 the bar fills in 0.73 / 0.4 ≈
	/// 1.8 s.
	/// </summary>
	float showSpeed = 0.4f;
	public string stairName;
	BobScript bob;

	Transform gratesContainer;

	string doorStatus = "closed";
	/// <summary>
	/// Door travel left for the current open or close; both step openSpeed per frame, not per
	/// second, so each move takes 0.7 / 0.025 = 28 frames.
	/// </summary>
	float deltaDoor = 0.7f;
	float openSpeed = 0.025f;

	void Start () {
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		progress 		= GameObject.Find("aprogressLine").transform;
		progressBack 	= GameObject.Find("aprogressBack").GetComponent<SpriteRenderer>();
		progressLine 	= GameObject.Find("aprogressLine").GetComponent<SpriteRenderer>();

		gratesContainer = GameObject.Find("Grates").transform;

		progressBack.color 	= new Color(1,1,1,0);
		progressLine.color 	= new Color(1,1,1,0);

		isProgress = false;
		progressDelta = 0f;
		progressStartPos = progress.position;

		doorStatus = "closed";	
	}

	void Update () {
		if (isProgress) {
			progress.position = new Vector2(progress.position.x + showSpeed*Time.deltaTime , progress.position.y);
			progressDelta += showSpeed*Time.deltaTime;
			if (progressDelta >= 0.73f) {
				isProgress = false;
				progressBack.color 	= new Color(1,1,1,0);
				progressLine.color 	= new Color(1,1,1,0);
				bob.gotAlert(stairName);
				tag = "Untagged";
				GameObject.Find(stairName).tag = "Stairs";
				foreach (Transform grate in gratesContainer)
				{
					grate.GetComponent<GrateScript>().closeGrate();
				}
				doorStatus = "opening";
				if (Application.loadedLevelName == "Level0") 
				{
					TutorialPopupManager.Instance.PointersFollowBob(false);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:OpenPointOfNoReturn");
				}

				GameObject.Find("LevelObjects").GetComponent<ScreensInput>().ChangeGameMusic();
			}
		}

		if (doorStatus == "opening") {
			transform.position = new Vector3(transform.position.x + openSpeed, transform.position.y , transform.position.z);
			deltaDoor -= openSpeed;
			if (deltaDoor <= 0f) {
				Debug.Log("door open "+deltaDoor);
				doorStatus = "open";
			}
		}

		if (doorStatus == "closing") {
			transform.position = new Vector3(transform.position.x - openSpeed, transform.position.y , transform.position.z);
			deltaDoor -= openSpeed;
			if (deltaDoor <= 0f) {
				doorStatus = "closed";
				deltaDoor = 0.7f;
				tag = "Alerts";
				GameObject.Find(stairName).tag = "Untagged";
				progressBack.color 	= new Color(1,1,1,0);
				progressLine.color 	= new Color(1,1,1,0);
				resetProgress();
			}
		}
	}

	public void resetDoor() {
		deltaDoor = 0.7f;
		doorStatus = "closing";
		foreach (Transform grate in gratesContainer)
		{
			grate.GetComponent<GrateScript>().openGrate();
		}
	}

	public void startProgress() {
		isProgress = true;
		if (Application.loadedLevelName == "Level0")
		{
			TutorialPopupManager.Instance.PointersFollowBob(false);
		}
		progressBack.color 	= new Color(1,1,1,1);
		progressLine.color 	= new Color(1,1,1,1);

		if (GlobalGameSettings.SharedInstance.skin8LoganAlertDoorSpeed) {
			// With the skin flag the base speed grows by alertDoorSpeedCoef times itself, e.g. a
			// coefficient of 0.5 gives 0.6 units per second and about 1.2 s to fill.
			showSpeed = 0.4f + 0.4f*GlobalGameSettings.SharedInstance.alertDoorSpeedCoef;
		} else {
			showSpeed = 0.4f;
		}
	}

	public void resetProgress() {
		isProgress = false;
		progressDelta = 0f;
		progress.position = progressStartPos;
		progressBack.color 	= new Color(1,1,1,0);
		progressLine.color 	= new Color(1,1,1,0);
	}
}
