/*
 * Runs a security camera that turns between left and right, passing through a brief front view,
 * and raises an alarm when Bob or a body is inside its trigger on the side it faces. A string
 * state moves from green to yellow when a target is spotted and from yellow to red when the yellow
 * timer runs out; if Bob leaves in time it passes through back_from_yellow instead. changeView
 * applies the sprite, warning layers, mask speed and sound for each state. Update animates the
 * warning and starts alarms, FixedUpdate runs the turn and state timers, and the trigger callbacks
 * set the detection flags that both of them read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraScript : MonoBehaviour {

	/// <summary>
	/// Sprites are read by index: 0 for front and 1 for side when online, 4 for front and 5 for
	/// side when deactivated, 2 for yellow and 3 for red.
	/// </summary>
	public List<Sprite> camera_views = new List<Sprite>();
	private float cameraTimer;
	/// <summary>
	/// Seconds a side view holds before turning, and also the length of the back_from_yellow
	/// countdown.
	/// </summary>
	public float stopTimeCamera;
	private SpriteRenderer cameraSprite;
	/// <summary>
	/// Holds "left", "right" or "front"; only left and right can spot a target, each looking toward
	/// its own side of the camera's x.
	/// </summary>
	public string cameraDirection = "right";
	public bool detectBob;
	public bool detectBody;
	private Transform bob;
	/// <summary>
	/// Holds "green", "yellow", "back_from_yellow" or "red", and is compared by string throughout.
	/// </summary>
	public string camera_status = "green";
	Vector3 enemyBodyPosition;
	private float yellowTimer;
	private float yellowStopTime = 0.8f;
	private float warningStopTime = 0.2f;
	public AudioClip angrySound;
	public AudioClip attackSound;
	public MeshRenderer alertSprite;
	private float warningTimer;
	private bool warningBeep;
	public SpriteRenderer newWarningBack;
	public SpriteRenderer newWarningOrange;
	public Transform warningMask;
	private float warningMaskSpeed;
	private float warningScaleSpeed = 0.04f;
	private float warningRotateSpeed = 2f;
	private float warningAngle;
	private float backToYellowSpeed;
	private bool deactivated;
	private BobScript bobScript;
    System.Collections.IEnumerator bobRespawnRoutine;

	void Awake () {
		// The handler is removed again in OnDestroy, so the event keeps no handler for a destroyed
		// camera.
		SkipTutorialScript.OnTutorialSkipped += StopRespawnBob;
	}
	
	void OnDestroy () {
		SkipTutorialScript.OnTutorialSkipped -= StopRespawnBob;
	}

	// Use this for initialization
	void Start () {
		cameraTimer = stopTimeCamera;
		cameraSprite = GetComponent<SpriteRenderer> ();
		bob = GameObject.Find ("BobHero").transform;
		bobScript = bob.GetComponent<BobScript> ();
		deactivated = false;
	}
	
	// Update is called once per frame
	void Update () {
		// While time runs faster than normal and the game is not over, each frame forces the
		// camera back to green and drops both detections, so nothing can be spotted.
		if (Time.timeScale > 1f && !GlobalGameSettings.SharedInstance.gameover) {
			camera_status = "green";
			detectBob = false;
			detectBody = false;
		}
		//New warning system
		newWarningBack.transform.localScale = new Vector3 (newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1);
		// The back sprite grows or shrinks by warningScaleSpeed each frame and the orange one
		// copies it; the sign flips above 1.3 and below 0.9, so from 1.0 it rises for eight frames
		// (to 1.32) before turning.
		newWarningOrange.transform.localScale = newWarningBack.transform.localScale;
		// warningAngle swings by 2 per frame and reverses once it passes ±10.
		warningAngle += warningRotateSpeed;
		if (warningAngle > 10) {
			warningRotateSpeed *= -1;
		}
		if (warningAngle < -10) {
			warningRotateSpeed *= -1;
		}
		if (newWarningBack.transform.localScale.x > 1.3f) {
			warningScaleSpeed *= -1;
		}
		if (newWarningBack.transform.localScale.x < 0.9f) {
			warningScaleSpeed *= -1;
		}
		// During yellow the mask climbs from 0.27 toward 0.75 at the per-frame speed set in
		// changeView, so it reaches the top about when yellowTimer runs out; in back_from_yellow
		// it sinks to about 0.26.
		if (camera_status == "yellow" && warningMask.localPosition.y < 0.75f) {
			warningMask.localPosition = new Vector3 (-0.1f, warningMask.localPosition.y + warningMaskSpeed, 0);
		}
		if (camera_status == "back_from_yellow" && warningMask.localPosition.y > 0.26f) {
			warningMask.localPosition = new Vector3 (-0.1f, warningMask.localPosition.y - warningMaskSpeed, 0);
		}
		// A target counts only when it is on the side the camera faces. Green goes to yellow with
		// a fresh warning, while back_from_yellow goes to yellow through backToWarning, which
		// resumes the climb instead of restarting it. The body uses the position stored at first
		// contact.
		if (detectBody && !deactivated && !GlobalGameSettings.SharedInstance.gameover) {
			if (enemyBodyPosition.x < transform.position.x && cameraDirection == "left" && camera_status == "green") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				changeView ();
			}
			if (enemyBodyPosition.x > transform.position.x && cameraDirection == "right" && camera_status == "green") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				changeView ();
			}
			if (enemyBodyPosition.x < transform.position.x && cameraDirection == "left" && camera_status == "back_from_yellow") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				backToWarning ();
			}
			if (enemyBodyPosition.x > transform.position.x && cameraDirection == "right" && camera_status == "back_from_yellow") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				backToWarning ();
			}
		}
		// Same rules for Bob, but using his live position every frame.
		if (detectBob && !deactivated && !GlobalGameSettings.SharedInstance.gameover) {
			if (bob.position.x < transform.position.x && cameraDirection == "left" && camera_status == "green") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				changeView ();
			}
			if (bob.position.x > transform.position.x && cameraDirection == "right"&& camera_status == "green") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				changeView ();
			}
			if (bob.position.x < transform.position.x && cameraDirection == "left" && camera_status == "back_from_yellow") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				backToWarning ();
			}
			if (bob.position.x > transform.position.x && cameraDirection == "right"&& camera_status == "back_from_yellow") {
				camera_status = "yellow";
				cameraTimer = stopTimeCamera;
				backToWarning ();
			}
		}
	}
	void FixedUpdate () {
		//Rotate timer
		if (camera_status == "green") {
			// The turn timer runs only while green, so a yellow or red camera keeps facing where
			// it spotted the target.
			cameraTimer -= Time.deltaTime;
		}
		// Ends the short front view: flipX picks the side opposite the last one, and the timer is
		// reset so the side view holds for stopTimeCamera.
		if (cameraDirection == "front" && cameraTimer <= 0) {
			cameraTimer = stopTimeCamera;
			if (cameraSprite.flipX == false) {
				cameraDirection = "left";
				cameraSprite.flipX = true;
			} else {
				cameraDirection = "right";
				cameraSprite.flipX = false;
			}
			changeView ();
		}
		// When a side view's time is up, the camera faces front for 0.15 seconds. The front branch
		// above runs first and resets the timer, so with a positive stopTimeCamera this block does
		// not fire in the same step.
		if (camera_status == "green" && cameraTimer <= 0) {
			cameraTimer = 0.15f;
			cameraDirection = "front";
			if (deactivated) {
				cameraSprite.sprite = camera_views [4];
			} else {
				cameraSprite.sprite = camera_views [0];
			}
		}
		// When the yellow window runs out the game is over: the camera goes red, and in Level0 Bob
		// is respawned after a delay.
		if (camera_status == "yellow") {
			yellowTimer -= Time.deltaTime;
			if (yellowTimer <= 0) {
				GlobalGameSettings.SharedInstance.gameover = true;
				if (Application.loadedLevelName == "Level0") {
					// The routine is kept so that StopRespawnBob can cancel it when the tutorial
					// is skipped.
					bobRespawnRoutine = respawnBob ();
					StartCoroutine (bobRespawnRoutine);
				}
				camera_status = "red";
				changeView ();
			}
		}
		if (camera_status == "back_from_yellow" && !GlobalGameSettings.SharedInstance.gameover) {
			yellowTimer -= Time.deltaTime;
			// If Bob stays out until the countdown ends, the camera calms to green with a zero
			// turn timer, so it faces front on the next step.
			if (yellowTimer <= 0) {
				camera_status = "green";
				cameraTimer = 0;
				changeView ();
			}
		}
	}

	internal void StopRespawnBob() {
		if (bobRespawnRoutine != null) {
			StopCoroutine (bobRespawnRoutine);
		}
	}

	IEnumerator respawnBob () {
		// After one second the camera is reset to green with a zero turn timer, game over is
		// cleared, and Bob is moved to a fixed start point and reset.
		yield return new WaitForSeconds (1f);
		camera_status = "green";
		cameraTimer = 0;
		changeView ();
		detectBob = false;
		GlobalGameSettings.SharedInstance.gameover = false;
		bob.transform.position = new Vector3 (-3.878f, -3.655f);
		bobScript.ResetBob ();
	}
	//Detect bob entering
	void OnTriggerStay2D (Collider2D coll) {
		// Bob is picked up only at normal time scale, when he has not finished and bobSecurity is
		// off; the flag alone raises no alarm, because Update also checks which way the camera
		// faces.
		if (coll.gameObject.name == "BobHero" && !detectBob && !bobScript.bobFinish && Time.timeScale == 1 && !GlobalGameSettings.SharedInstance.bobSecurity) {
			detectBob = true;
		}
		// The body's position is stored only on first contact; a BoxCovered or Shadowed object in
		// the trigger clears the body detection.
		if (coll.gameObject.name == "Body" && !detectBody && Time.timeScale == 1) {
			enemyBodyPosition = coll.gameObject.transform.position;
			detectBody = true;
		}
		if (coll.gameObject.name == "BoxCovered" || coll.gameObject.name == "Shadowed") {
			detectBody = false;
		}
	}
	//Detect bob leaving
	void OnTriggerExit2D (Collider2D coll) {
		// Leaving during yellow starts back_from_yellow so the warning drains instead of
		// vanishing; leaving in any other state goes straight to green. Exits are ignored once the
		// game is over.
		if (coll.gameObject.name == "BobHero" && detectBob && !GlobalGameSettings.SharedInstance.gameover) {
			detectBob = false;
			if (camera_status == "yellow") {
				camera_status = "back_from_yellow";
			} else {
				camera_status = "green";
			}
			changeView ();
		}
		// A body leaving returns the camera to green even from yellow.
		if (coll.gameObject.name == "Body" && detectBody && !GlobalGameSettings.SharedInstance.gameover) {
			detectBody = false;
			camera_status = "green";
			changeView ();
		}
	}

	public void clearBody () {
		detectBody = false;
	}

	/// <summary>
	/// Swaps to the deactivated sprite for the current facing; deactivated blocks detection in
	/// Update and selects the offline sprites while the camera turns.
	/// </summary>
	public void cameraOffline () {
		if (cameraDirection == "front") {
			cameraSprite.sprite = camera_views [4];
		} else {
			cameraSprite.sprite = camera_views [5];
		}
		deactivated = true;
	}
	public void cameraOnline () {
		if (cameraDirection == "front") {
			cameraSprite.sprite = camera_views [0];
		} else {
			cameraSprite.sprite = camera_views [1];
		}
		deactivated = false;
	}

	private void backToWarning () {
		warningMaskSpeed = backToYellowSpeed;
		// Time left before red is the mask's remaining climb in frames at the rising speed, times
		// deltaTime: with the mask at 0.51, speed 0.012 and deltaTime 0.02, 0.24 / 0.012 = 20
		// frames, or 0.4 seconds.
		yellowTimer = (Time.deltaTime * Mathf.Abs (0.75f - warningMask.localPosition.y)) / warningMaskSpeed;
		GetComponent<AudioSource> ().PlayOneShot (angrySound);
	}
	/// <summary>
	/// Each call first hides the warning, orange layer and alert by moving them to Default at order
	/// -10, then raises only those the current state needs onto "screens".
	/// </summary>
	void changeView () {
		newWarningBack.sortingLayerName = "Default";
		newWarningBack.sortingOrder = -10;
		newWarningOrange.sortingLayerName = "Default";
		newWarningOrange.sortingOrder = -10;
		alertSprite.sortingLayerName = "Default";
		alertSprite.sortingOrder =  -10;
		if (camera_status == "back_from_yellow") {
			newWarningBack.sortingLayerName = "screens";
			newWarningBack.sortingOrder = 5;
			newWarningOrange.sortingLayerName = "screens";
			newWarningOrange.sortingOrder = 6;
			yellowTimer = stopTimeCamera;
			// The mask speed is chosen so it falls from its current height to 0.27 over
			// stopTimeCamera seconds of frames at the current deltaTime.
			warningMaskSpeed = Mathf.Abs (0.27f - warningMask.localPosition.y) / (yellowTimer / Time.deltaTime);
		}
		if (camera_status == "green") {
			if (deactivated) {
				cameraSprite.sprite = camera_views [5];
			} else {
				cameraSprite.sprite = camera_views [1];
			}
		}
		if (camera_status == "yellow") {
			yellowTimer = yellowStopTime;
			// When this season and trophy check pass, the window lengthens: with a coefficient of
			// 0.05 it becomes 0.8 + 0.8 × 0.05 × 14 = 1.36 seconds.
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots (13)) {
				yellowTimer = yellowStopTime + yellowStopTime*GlobalGameSettings.SharedInstance.timeCameraReactionCoef * 14;
			}
			cameraSprite.sprite = camera_views [2];
			newWarningBack.sortingLayerName = "screens";
			newWarningBack.sortingOrder = 5;
			newWarningOrange.sortingLayerName = "screens";
			newWarningOrange.sortingOrder = 6;
			// The mask restarts at 0.27 and must rise 0.48 to reach 0.75; with yellowTimer 0.8 and
			// deltaTime 0.02 that is 40 frames of 0.012. The speed is saved in backToYellowSpeed
			// for backToWarning.
			warningMask.localPosition = new Vector3 (-0.1f, 0.27f, 0);
			warningMaskSpeed = 0.48f/(yellowTimer / Time.deltaTime);
			backToYellowSpeed = warningMaskSpeed;
			GetComponent<AudioSource> ().PlayOneShot (angrySound);
		}
		if (camera_status == "red") {
			// Red shows the alert over the screens and plays the attack sound.
			cameraSprite.sprite = camera_views [3];
			alertSprite.sortingLayerName = "screens";
			alertSprite.sortingOrder =  5;
			GetComponent<AudioSource> ().PlayOneShot (attackSound);
		}
	}

}
