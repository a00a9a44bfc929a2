/*
 * Animates the trophy won on a level, driven once per frame by a string status. Start picks the
 * sprite for the current level and records it as currentLevelTrophy. "up" raises and grows the
 * trophy, "delay" pauses it, and "fly" shrinks it while moving it in fixed steps toward a
 * hard-coded screen point. Within 0.02 of that point it snaps into place and becomes "installed".
 * No branch matches that status, so it then stays put.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyTrophyScript : MonoBehaviour {

	private SpriteRenderer moneyColor;
	private float deltaColor = 1.0f;
	private float showSpeed = 0.02f;
	public List<Sprite> trophies = new List<Sprite> ();
	private Vector3 endPoint;
	private float deltaX = 0.2f;
	private float deltaY = 0.2f;
	private float distanceX, distanceY;
	private string status = "up";
	private float deltaScale = 1.0f;
	private float scaleSpeed = 0.02f;


	// Use this for initialization
	void Start () {

		moneyColor = GetComponent<SpriteRenderer> ();
		endPoint = new Vector3(-0.98f, 3.52f, 0f);

		// The tutorial has its own trophy; in a level, currentLevelNumber must be a valid index
		// into trophies.
		if (Application.loadedLevelName == "Level0") {
			moneyColor.sprite = trophies [14];
		} else {
			moneyColor.sprite = trophies [GlobalGameSettings.SharedInstance.currentLevelNumber];
		}
		GlobalGameSettings.SharedInstance.currentLevelTrophy = GlobalGameSettings.SharedInstance.currentLevelNumber;

		if (GlobalGameSettings.SharedInstance.hiResScreen) {
			deltaX *= 2;
			deltaY *= 2;
		}


	}
	
	// Update is called once per frame
	void Update () {

		if (status == "up") {
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.015f, transform.position.z);
				gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x + scaleSpeed, 
					gameObject.transform.localScale.y + scaleSpeed, 1);
					deltaScale += scaleSpeed;
					// deltaScale starts at 1.0 and gains 0.02 per frame, so this fires after about
					// 36 frames.
					if (deltaScale > 1.7f) {
					deltaColor = 1f;
						status = "delay";
						
							distanceX = Mathf.Abs (endPoint.x - transform.position.x);
							distanceY = Mathf.Abs (endPoint.y - transform.position.y);
								
					// Each frame moves 2.5% of the distance measured at this moment, so about 40
					// frames bring the trophy within the 0.02 snap tolerance.
					deltaX = distanceX * 0.025f;
					deltaY = distanceY * 0.025f;

							if (endPoint.x < transform.position.x) {
								deltaX *= -1;
							}
							if (endPoint.y < transform.position.y) {
								deltaY *= -1;
							}
					
					}

		

		
		} else if (status == "delay") {
			// The pause lasts about ten to eleven frames as deltaColor counts down from 1.0.
			deltaColor -= 0.1f;
			if (deltaColor < 0) {
				deltaColor = 1f;
                    status = "fly";

			}
		} else if (status == "fly") {
	
				// Each axis shrinks on its own by scaleSpeed per frame until it is no longer above
				// 0.5.
				if (gameObject.transform.localScale.x > 0.5) {
					gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x - scaleSpeed, 
                                                                   gameObject.transform.localScale.y, 1);
				}
				if (gameObject.transform.localScale.y > 0.5) {
					gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x, 
                                                                   gameObject.transform.localScale.y - scaleSpeed, 1);
				}


			transform.position = new Vector3(transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);

			if (Mathf.Abs(transform.position.x - endPoint.x) < 0.02f && Mathf.Abs (transform.position.y - endPoint.y) < 0.02f && status != "installed") {
				transform.position = endPoint;
				status = "installed";
			}
		}

	}
}
