/*
 * Runs the padlock lock-picking minigame and, on success, opens the padlock's side door. Start
 * picks how fast and how long the hole drifts, and addDoorName sets up a one-hole or two-hole
 * lock. Each frame Update reads touch buttons or arrow keys to nudge the active hole while it
 * drifts on its own, and Up commits it. A status string then steps the lockpick and arc animations
 * toward opening the door or toward failure, both ending by destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PadlockScript : MonoBehaviour {

	RaycastHit2D hit;
	Vector3 inputPos;
	Vector3 mousePos;
	Camera guiCamera;

	public LayerMask layerMask;
	public List<Transform> lockhole = new List<Transform>();
	Transform lockpick;
	Transform lockarc;
	SpriteRenderer lockholeSprite21;
	SpriteRenderer lockholeSprite22;
	SpriteRenderer backpack;
	GameObject lockhole21;
	GameObject lockhole22;
	float lockholeSpeedManual = 0.05f;
	/// <summary>
	/// Per-frame drift of the active hole; hole and lockpick moves are applied per frame, while the
	/// timers count seconds.
	/// </summary>
	float lockholeSpeed;
	/// <summary>
	/// Half-width of the range the hole may move in: a step is taken only if it stays strictly
	/// inside ±lockholeDelta.
	/// </summary>
	float lockholeDelta = 0.9f;
	float lockpickSpeed = 0.1f;
	float doneTimer;
	float failTimer;
	float holeTimer;
	float holeStopTime = 0.6f;
	bool isLocked = true;
	bool isBlocked = false;
	int signHoleX = 1;
	bool leftKey;
	bool rightKey;
	/// <summary>
	/// Goes locked, then for two holes first and waitForSecond, then done or fail, then doneOpen
	/// and doneOpenComplete or failClose.
	/// </summary>
	string status;
	float endPosY;
	string door_name;
	string padlock_name;
	int padlockLevel = 1;
	[SerializeField]
	public Sprite lockclick;
	BobScript bob;

	/// <summary>
	/// Index into lockhole of the hole being moved: 0 for a one-hole lock, 1 and then 2 for a
	/// two-hole lock.
	/// </summary>
	int tryCount;

	// Use this for initialization
	void Start () {
		// Without mobile control the on-screen buttons and the close control are removed, so only
		// arrow keys drive the lock and it cannot be closed early.
		if (!GlobalGameSettings.SharedInstance.mobileControl) {
			Destroy(GameObject.Find("mobileUp"));
			Destroy(GameObject.Find("mobileLeft"));
			Destroy(GameObject.Find("mobileRight"));
			Destroy(GameObject.Find("closeComputer"));
		}
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		lockpick		= GameObject.Find("lockpick").transform;
		lockarc 		= GameObject.Find("lockarc").transform;
		bob = GameObject.Find("BobHero").GetComponent< BobScript>();


		if (Application.loadedLevelName == "Level0") 
		{
			holeTimer = 1f;
			lockholeSpeed = Random.Range(0.003f,0.005f);
		} else {
			if (GlobalGameSettings.SharedInstance.skin5PadlocksEasy || GlobalGameSettings.SharedInstance.checkTrophyInSlots(4)) {
				// The easy timing keeps each drift direction for 0.6 + (0.6 +
				// lockholeDirectionChangeCoef) seconds and draws the speed up to
				// lockholeSpeedCoef.
				holeTimer = holeStopTime + (holeStopTime + GlobalGameSettings.SharedInstance.lockholeDirectionChangeCoef);
				lockholeSpeed = Random.Range(0.005f,GlobalGameSettings.SharedInstance.lockholeSpeedCoef);
			} else {
				holeTimer = holeStopTime;
				lockholeSpeed = Random.Range(0.005f,0.017f);
			}
		}

		status = "locked";

		if (GlobalGameSettings.SharedInstance.hiResScreen) {
			lockpickSpeed*=1.5f;
			lockholeSpeed*=1.5f;
			lockholeSpeedManual*=1.5f;
			// On hi-res screens speeds and the movement range grow by half, e.g. lockholeDelta 0.9
			// becomes 1.35.
			lockholeDelta*=1.5f;
		}
	}

	public void addDoorName(string doorName, string cpName, int padLevel, bool withoutTip = true) {
		door_name = doorName;
		padlock_name = cpName;
		if (withoutTip) {
			Destroy(GameObject.Find("padlockTip"));
		}
		// lockhole must hold at least three entries: hole 0 is the single lock, holes 1 and 2 the
		// double lock.
		if (padLevel == 1) {
			padlockLevel = padLevel;
			backpack = GameObject.Find("backpack").GetComponent<SpriteRenderer>();

			lockhole[1].GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
			lockhole[2].GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
			backpack.color 	= new Color(1,1,1,0);
		} else {
			padlockLevel = padLevel;
			tryCount = 1;
			lockhole[0].GetComponent<SpriteRenderer>().color 	= new Color(1,1,1,0);
		}
	}

	public void SkipLock() {
		isBlocked = true;
		isLocked = false;
		if (padlockLevel == 1) {
			// Tweens the hole to world x = 0 over 0.2 s, marking done on completion; for two holes
			// the second tween starts as the first plays.
			lockhole[0].DOMoveX(0f, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{
				status = "done";
			});
		} else if (padlockLevel == 2) {
			lockhole[1].DOMoveX(0f, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{
				status = "done";
			}).OnPlay(()=>{
				lockhole[2].DOMoveX(0f, 0.2f).SetEase(Ease.Linear);
			});
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GlobalGameSettings.SharedInstance.gameover) {
			// Destroy takes effect after the frame, so the rest of this Update still runs.
			Destroy(gameObject);
		}
		if (!isBlocked) {
			mousePos 	= GetInputPosition();
			inputPos 	= guiCamera.ScreenToWorldPoint(mousePos);
			inputPos.z	= 0;
			hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f,layerMask);

			if (HasInput() && hit.collider != null && hit.collider.name == "mobileLeft") {
				leftKey = true;
			} 

			if (HasInput() && hit.collider != null && hit.collider.name == "mobileRight") {
				rightKey = true;
			}

			if (HasInput() && hit.collider != null && hit.collider.name == "mobileUp") {
				isBlocked = true;
				if (padlockLevel == 2) {
					tryCount = 2;
				}
			}

			if (HasInput() && hit.collider != null && hit.collider.name == "closeComputer") {
				bob.UnFreezeBob(false);
				Destroy(gameObject);
			}

			if (InputReleased() ) {
				leftKey = false;
				rightKey = false;
			}

			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				leftKey = true;
			} 
			
			if (Input.GetKeyDown(KeyCode.RightArrow)) {
				rightKey = true;
			}

			if (Input.GetKeyUp(KeyCode.LeftArrow)) {
				leftKey = false;
			} 
			
			if (Input.GetKeyUp(KeyCode.RightArrow)) {
				rightKey = false;
			}

			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				isBlocked = true;
				if (padlockLevel == 2) {
					tryCount = 2;
				}
			}

			if (isLocked) {
				holeTimer-=Time.deltaTime;
				// A held key adds lockholeSpeedManual on top of the drift, e.g. right held while
				// drifting right moves 0.05 + lockholeSpeed per frame.
				if (rightKey && lockhole[tryCount].position.x + lockholeSpeedManual < lockholeDelta) {
					lockhole[tryCount].position = new Vector2(lockhole[tryCount].position.x + lockholeSpeedManual, lockhole[tryCount].position.y);
				}
				if (leftKey && lockhole[tryCount].position.x - lockholeSpeedManual > -lockholeDelta) {
					lockhole[tryCount].position = new Vector2(lockhole[tryCount].position.x - lockholeSpeedManual, lockhole[tryCount].position.y);
				}

				if (signHoleX > 0) {
					if (lockhole[tryCount].position.x + lockholeSpeed < lockholeDelta) {
						lockhole[tryCount].position = new Vector2(lockhole[tryCount].position.x + lockholeSpeed, lockhole[tryCount].position.y);
					}
				} else {
					if (lockhole[tryCount].position.x - lockholeSpeed > -lockholeDelta) {
						lockhole[tryCount].position = new Vector2(lockhole[tryCount].position.x - lockholeSpeed, lockhole[tryCount].position.y);
					} 
				}

				// The drift reverses and a new speed and duration are drawn; here only
				// skin5PadlocksEasy selects the easy values, not the trophy check used in Start.
				if (holeTimer <= 0f) {
						signHoleX*=-1;
						if (Application.loadedLevelName == "Level0") 
						{
							holeTimer = 1f;
							lockholeSpeed = Random.Range(0.003f,0.005f);
						} else {
							if (GlobalGameSettings.SharedInstance.skin5PadlocksEasy) {
								holeTimer = holeStopTime + (holeStopTime + GlobalGameSettings.SharedInstance.lockholeDirectionChangeCoef);
								lockholeSpeed = Random.Range(0.005f,GlobalGameSettings.SharedInstance.lockholeSpeedCoef);
							} else {
								holeTimer = holeStopTime;
								lockholeSpeed = Random.Range(0.005f,0.017f);
							}
						}
				}
			}

		}

		// A commit is judged the frame it happens: a one-hole lock succeeds if the hole is within
		// 0.13 of x = 0, e.g. x = 0.1 opens and x = 0.2 fails.
		if (isBlocked && isLocked) {
			if (padlockLevel == 1) {
				if (Mathf.Abs(lockhole[tryCount].position.x) < 0.13f) {
					status = "done";
					endPosY = -0.7f;
					
				} else {
					status = "fail";
					endPosY = -2f;
				}
				isLocked = false;
			}

			if (padlockLevel == 2) {
				// The first commit checks hole 1 and, on success, unblocks input so hole 2 becomes
				// active; the second commit is judged only after the lockpick has risen to -1.55
				// and status is waitForSecond.
				if (tryCount == 2 && status == "locked") {
					if (Mathf.Abs(lockhole[tryCount-1].position.x) < 0.13f) {
						endPosY = -1.55f;
						isBlocked = false;
						status = "first";
						GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockDoneSound");
					} else {
						status = "fail";
						endPosY = -2f;
						isLocked = false;
					}
				} else if (status == "waitForSecond") {
					if (Mathf.Abs(lockhole[tryCount].position.x) < 0.13f) {
						status = "done";
						endPosY = -0.7f;
						isLocked = false;
					} else {
						status = "fail";
						endPosY = -1.4f;
						isLocked = false;
					}
				}
			}
		}

		// The lockpick climbs by lockpickSpeed per frame until its local y reaches endPosY.
		if (status == "first") {
			if ( lockpick.localPosition.y < endPosY) {
				lockpick.localPosition = new Vector2(lockpick.localPosition.x , lockpick.localPosition.y + lockpickSpeed);
			} else {
				status = "waitForSecond";
			}
		}

		if (isBlocked && !isLocked) {
			if (status == "done" || status == "fail") {
				if ( lockpick.localPosition.y < endPosY) {
					lockpick.localPosition = new Vector2(lockpick.localPosition.x , lockpick.localPosition.y + lockpickSpeed);
				} else {
					// Success swaps in the lockclick sprite and lifts the arc to local y 3.1;
					// failure waits 0.6 s before closing.
					if (status == "done") {
						status = "doneOpen";
						endPosY = 3.1f;
						GameObject.Find("lockclick").GetComponent<SpriteRenderer>().sprite = lockclick;
						GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockDoneSound");
					} else if (status == "fail") {
						status = "failClose";
						failTimer = 0.6f;
						GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockFailSound");
					}
				}
			}
		}

		if (status == "doneOpen") {
			if ( lockarc.localPosition.y < endPosY) {
				lockarc.localPosition = new Vector2(lockarc.localPosition.x , lockarc.localPosition.y + 0.1f);
			} else {
				status = "doneOpenComplete";
				doneTimer = 0.35f;
			}
		}

		// After a 0.35 s pause the padlock's PadScript opens the side door, the event is stored
		// for rewind and Bob is unfrozen with true.
		if (status == "doneOpenComplete") {
			doneTimer-=Time.deltaTime;
			if (doneTimer <= 0f) {
				GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("doorOpenSound");
				GameObject.Find(padlock_name).GetComponent<PadScript>().openSidedoor();
				bob.writeEventForRewind(padlock_name, "Padlocks");
				bob.UnFreezeBob(true);
				Destroy(gameObject);
			}
		}

		if (status == "failClose") {
			failTimer-=Time.deltaTime;
			if (failTimer <= 0f) {
				bob.UnFreezeBob(false);
				Destroy(gameObject);
			}
		}
	}


	private bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}
	
	private bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}
	
	private Vector3 GetInputPosition()
	{
		return  Input.mousePosition;
	}
}
