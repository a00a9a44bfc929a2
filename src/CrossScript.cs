/*
 * Shows a cross marker near the hero at a given position with a grow-in animation, and hides it by
 * moving it aside at zero scale. Both paths keep the input component's isCrossShow flag in step,
 * and showing also notifies the hero.
 */
using UnityEngine;

public class CrossScript : MonoBehaviour {

	float showSpeed = 0.10f;
	bool showStart;
	float currentScale;
	ScreensInput screen;
	GameObject bob;
	// Use this for initialization
	void Start () {
		showStart = false;
		currentScale = 0f;
		screen = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
		bob = GameObject.Find("BobHero");
	}

	void FixedUpdate()
	{
		if (showStart){
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);
			currentScale += showSpeed;
			// Scale and currentScale both start at 0 and rise by 0.10 per fixed step, so after
			// about ten steps the scale is snapped to exactly 1.
			if (currentScale >= 1f){
				showStart = false;
				gameObject.transform.localScale = new Vector3 (1, 1, 1);
			}
		}
	}

	public void showCross (Vector3 newPos){
		newPos = new Vector3 (newPos.x, newPos.y - 0.4f, newPos.z);
		// For example, y 3.0 becomes 2.6. With the hero at 2.0 the gap of 0.6 passes, and the
		// cross is placed at 2.4.
		if (Mathf.Abs (newPos.y - bob.transform.position.y) < 1f)
		{
			transform.position = new Vector2 (newPos.x, bob.transform.position.y + 0.4f);
			currentScale = 0f;
			gameObject.transform.localScale = new Vector3 (currentScale, currentScale, 1);
			showStart = true;
			screen.isCrossShow = true;
			bob.GetComponent<BobScript> ().newCross ();
		}
	}

	public void hideCross (){
		showStart = false;
		currentScale = 0f;
		gameObject.transform.localScale = new Vector3 (currentScale, currentScale, 1);
		gameObject.transform.localPosition = new Vector3 (10, 5, 0);
		screen.isCrossShow = false;
	}

}
