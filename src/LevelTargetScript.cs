/*
 * Drives a level goal marker: four arrow sprites pulse in and out around it, and a progress bar
 * fills while startProgress is active. Each 0.3 s pulse leg is a MoveMapElementBy coroutine, with
 * arrowDir alternating the offsets. When the bar has travelled 0.73 units, Update calls gotTarget
 * on BobScript, untags the marker, stops the pulse, resets the bar and deactivates the object.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class LevelTargetScript : MonoBehaviour {

	Transform arrow1;
	Transform arrow2;
	Transform arrow3;
	Transform arrow4;
	/// <summary>
	/// Seconds left in the current arrow leg; Update starts the next leg when it reaches zero.
	/// </summary>
	float arrowsTimer;
	float arrowsStopTime = 0.3f;
	bool showAnimArrows = true;
	/// <summary>
	/// 1 sends the arrows outward (arrow1 by (-0.1, 0.1)), -1 sends them back by the opposite
	/// offsets; it flips after every leg.
	/// </summary>
	int arrowDir = 1;

	Transform progress;
	SpriteRenderer progressBack;
	SpriteRenderer progressLine;
	public bool isProgress = false;
	float progressDelta = 0f;
	Vector3 progressStartPos;
	/// <summary>
	/// Bar speed in world units per second; the base 0.2 fills 0.73 units in about 3.65 s.
	/// </summary>
	float showSpeed = 0.2f;
	BobScript bob;

	Vector3 arrowCoor1;
	Vector3 arrowCoor2;
	Vector3 arrowCoor3;
	Vector3 arrowCoor4;

	public Transform progressMask;
	/// <summary>
	/// Where the mask sits while the bar is shown; while idle it is parked at y = 20.
	/// </summary>
	Vector3 progressMaskPos; 

	void Start () {
		progressMaskPos = progressMask.position;
		progressMask.position = new Vector3(progressMaskPos.x, 20f, progressMaskPos.z);

		arrow1 = GameObject.Find("GadgetTarget1").transform;
		arrow2 = GameObject.Find("GadgetTarget2").transform;
		arrow3 = GameObject.Find("GadgetTarget3").transform;
		arrow4 = GameObject.Find("GadgetTarget4").transform;

		StartCoroutine(MoveMapElementBy(arrow1, new Vector3(-0.1f, 0.1f, 0), arrowsStopTime, 0f));
		StartCoroutine(MoveMapElementBy(arrow2, new Vector3(-0.1f, -0.1f, 0), arrowsStopTime, 0f));
		StartCoroutine(MoveMapElementBy(arrow3, new Vector3(0.1f, -0.1f, 0), arrowsStopTime, 0f));
		StartCoroutine(MoveMapElementBy(arrow4, new Vector3(0.1f, 0.1f, 0), arrowsStopTime, 0f));
		arrowsTimer = arrowsStopTime;
		// Start has already launched the outward leg, so the first leg Update starts brings the
		// arrows back.
		arrowDir*=-1;

		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		progress 		= GameObject.Find("progressLine").transform;
		progressBack 	= GameObject.Find("progressBack").GetComponent<SpriteRenderer>();
		progressLine 	= GameObject.Find("progressLine").GetComponent<SpriteRenderer>();

		progressBack.color 	= new Color(1,1,1,0);
		progressLine.color 	= new Color(1,1,1,0);

		isProgress = false;
		progressDelta = 0f;
		progressStartPos = progress.position;

		if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0) {
			if (GlobalGameSettings.SharedInstance.levels[GlobalGameSettings.SharedInstance.currentLevelNumber-1] == 2) {
				Destroy(GameObject.Find("levelTargetTrophy"));
			}
		} else {
			if (GlobalGameSettings.SharedInstance.levels[0] == 1) {
				Destroy(GameObject.Find("levelTargetTrophy"));
			}
		}

		// Rest positions for backTimer; the arrows have not moved yet, because each coroutine
		// started above first yields on its WaitForSeconds before touching the transform.
		arrowCoor1 = arrow1.position;
		arrowCoor2 = arrow2.position;
		arrowCoor3 = arrow3.position;
		arrowCoor4 = arrow4.position;

		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan") {
			if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(2)) {
				// The bonuses add 0.04 and 0.06 to the base 0.2, so with both the bar moves at 0.3
				// units per second and fills in about 2.4 s.
				showSpeed += 0.2f*0.2f;
			}

			if (GlobalGameSettings.SharedInstance.skin21Scorpion) {
				showSpeed += 0.2f*0.3f;
			}
		}
	}

	void Update () {
		arrowsTimer-=Time.deltaTime;
		if (isProgress) {
			progress.position = new Vector2(progress.position.x + showSpeed*Time.deltaTime , progress.position.y);
			progressDelta += showSpeed*Time.deltaTime;
			// resetProgress puts the bar and mask back and shows the arrows again before the
			// object is deactivated, after which Update no longer runs.
			if (progressDelta >= 0.73f) {
				isProgress = false;
				progressBack.color 	= new Color(1,1,1,0);
				progressLine.color 	= new Color(1,1,1,0);
				bob.gotTarget();
				tag = "Untagged";
				showAnimArrows = false;
				resetProgress();
				gameObject.SetActive(false);
				if (Application.loadedLevelName == "Level0") 
				{
					TutorialPopupManager.Instance.ClosePopup("LevelGoal");
				}
			}
		}

		if (arrowsTimer <= 0f && showAnimArrows) {
			arrowsTimer = arrowsStopTime;
			if (arrowDir > 0) {
			StartCoroutine(MoveMapElementBy(arrow1, new Vector3(-0.1f, 0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow2, new Vector3(-0.1f, -0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow3, new Vector3(0.1f, -0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow4, new Vector3(0.1f, 0.1f, 0), arrowsStopTime, 0f));
			} else {
			StartCoroutine(MoveMapElementBy(arrow1, new Vector3(0.1f, -0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow2, new Vector3(0.1f, 0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow3, new Vector3(-0.1f, 0.1f, 0), arrowsStopTime, 0f));
			StartCoroutine(MoveMapElementBy(arrow4, new Vector3(-0.1f, -0.1f, 0), arrowsStopTime, 0f));
			}
			arrowDir*=-1;
		}


	}

	/// <summary>
	/// Snaps the arrows to their rest positions and restarts the pulse outward; arrowsTimer kept
	/// counting down meanwhile, so the next leg usually starts on the next Update.
	/// </summary>
	public void backTimer() {
		arrow1.position = arrowCoor1;
		arrow2.position = arrowCoor2;
		arrow3.position = arrowCoor3;
		arrow4.position = arrowCoor4;
		showAnimArrows = true;
		arrowDir = 1;
	}

	public void hideArrows() {
		arrow1.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow2.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow3.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow4.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
	}

	public void startProgress() {
		isProgress = true;
		if (Application.loadedLevelName == "Level0")
		{
			TutorialPopupManager.Instance.PointersFollowBob(false);
		}
		progressBack.color 	= new Color(1,1,1,1);
		progressLine.color 	= new Color(1,1,1,1);

		// Bringing the mask back from y = 20 reveals the bar.
		progressMask.position = progressMaskPos;

		arrow1.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow2.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow3.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		arrow4.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
	}

	public void resetProgress() {
		isProgress = false;
		progressDelta = 0f;
		progress.position = progressStartPos;

		progressMask.position = new Vector3(progressMaskPos.x, 20f, progressMaskPos.z);

		progressBack.color 	= new Color(1,1,1,0);
		progressLine.color 	= new Color(1,1,1,0);

		arrow1.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,1);
		arrow2.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,1);
		arrow3.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,1);
		arrow4.GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,1);
	}

	/// <summary>
	/// Moves element's local x and y by moveX over time seconds after delay, ignoring moveX.z; i
	/// can pass 1 on the last frame, but Vector3.Lerp clamps it, so the element ends exactly at
	/// endPos.
	/// </summary>
	IEnumerator MoveMapElementBy(Transform element, Vector3 moveX, float time, float delay) {
		yield return new WaitForSeconds(delay);

		float i = 0f;
		float rate = 1/time;
		Vector3 startPos = element.localPosition;
		Vector3 endPos = startPos;
		endPos.x += moveX.x;
		endPos.y += moveX.y;
		while (i < 1) 
		{
			i += Time.deltaTime * rate;
			element.localPosition = Vector3.Lerp(startPos, endPos,i);
			yield return 0;
		}
	}
}
