/*
 * Runs the wire-cutting panel: random wires are laid on an 8×8 grid of WireBlock pieces, one
 * signal end is marked, and the player must cut that wire before a level-dependent time runs out.
 * Start builds the grid through setUpWires, which alternates with constructWires and
 * buildWireAgain until a layout passes, then sets the time limit. Update waits one second, runs
 * the countdown display, and turns a click on a wire or its mobile button into a 0.1 s delay
 * followed by cutWire. After a cut or a timeout the object destroys itself, unfreezing BobHero
 * only when the game is not over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WiresScript : MonoBehaviour {
	
	RaycastHit2D hit;
	Vector3 inputPos;
	Vector3 mousePos;
	Camera guiCamera;
	
	public LayerMask layerMask;
	
	public Sprite signalsEndSprite;
	public Sprite nippersClose;

	public Sprite greenSprite;
	public Sprite blueSprite;
	public Sprite orangeSprite;

	/// <summary>
	/// Indexed [row, column]. Row 0 is the top row, since each row is placed 0.5 lower than the one
	/// before it, and row 7 holds the start pieces.
	/// </summary>
	GameObject[,] _wires = new GameObject[8,8];
	
	int buildCount = 400;
	int wiresId = 1;
	string currentWire;
	Transform wiresContainer;
	/// <summary>
	/// Number of the next wireSignalEnd marker to move. It advances each time a wire reaches row 0,
	/// so the wires take markers 1, 2 and 3 in the order they finish.
	/// </summary>
	int signalsStand = 1;
	/// <summary>
	/// Counts rejected segment tries in a row for the current wire. A placed segment resets it, and
	/// 40 rejections in a row stop generation.
	/// </summary>
	int changeWireCount = 0;
	int crossCount = 0;
	int wireBlocks = 0;
	int currentWireToCut;
	/// <summary>
	/// Which wire is being laid. The next wire starts when one reaches the top, and generation ends
	/// when this reaches 4.
	/// </summary>
	int wireCount;
	/// <summary>
	/// Limits downward runs: a turn into direction 4 is refused once this is above 1, and every
	/// downward step adds 1.
	/// </summary>
	int circleCount;
	/// <summary>
	/// 1 moves left, 2 moves up (row − 1), 3 moves right and 4 moves down (row + 1).
	/// </summary>
	int curDirection;
	int curPosX;
	int curPosY;
	int[] wireLengthArray = new int[3];
	
	GameObject blockWire;
	
	float timer = 0;
	bool found = false;
	bool isWireCut = false;
	
	Transform nippers;
	/// <summary>
	/// Wire chosen by the player: 1 is green, 2 is blue and 3 is orange. In easy mode orange is
	/// numbered 2 because blue is hidden.
	/// </summary>
	int nippersCurentWire = 1;
	string laserName;
	string electricPanelName;

	/// <summary>
	/// X positions the nippers move to for green, blue and orange. Start reads them from the wire
	/// objects before blue can be switched off.
	/// </summary>
	float[] nippersPosX = new float[3];

	/// <summary>
	/// Seconds allowed for the cut when the scene name matches none of the levels checked in Start.
	/// </summary>
	float closeStopTime = 19;
	float closeTimer = 0;
	
	float mSec;
	float mSec2;
	float mSec3;
	int mlSec;
	int Sec;

	public GameObject wiresTimer ;
	AlarmCounterScript wiresTimerText;
	bool startTimer = false;
	
	void Start()
	{
		if (!GlobalGameSettings.SharedInstance.mobileControl)
		{
			Destroy(GameObject.Find("mobileNippers"));
			Destroy(GameObject.Find("mobileLeft"));
			Destroy(GameObject.Find("mobileRight"));
			Destroy(GameObject.Find("closeComputer"));
		}
		wiresContainer = gameObject.transform;
		nippers = GameObject.Find("nippers").transform;

		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		
		wiresTimerText = wiresTimer.GetComponent<AlarmCounterScript>();
		
		setUpWires();
		
		currentWire = "green";
		
		timer = 1;
		
		nippersPosX[0] = GameObject.Find("wireGreen").transform.position.x-0.6f;
		nippersPosX[1] = GameObject.Find("wireBlue").transform.position.x-0.6f;
		nippersPosX[2] = GameObject.Find("wireOrange").transform.position.x-0.6f;

		// переназначить таймер на панели
		if (Application.loadedLevelName == "France3")
		{
			closeStopTime = 20;
		}
		if (Application.loadedLevelName == "France4")
		{
			closeStopTime = 18;
		}
		if (Application.loadedLevelName == "France5")
		{
			closeStopTime = 15;
		}
		if (Application.loadedLevelName == "France7")
		{
			closeStopTime = 12;
		}
		if (Application.loadedLevelName == "France9")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "France10")
		{
			closeStopTime = 8;
		}
		if (Application.loadedLevelName == "France11")
		{
			closeStopTime = 5;
		}
		if (Application.loadedLevelName == "France12")
		{
			closeStopTime = 5;
		}
		if (Application.loadedLevelName == "France13")
		{
			closeStopTime = 5;
		}

		//руссия
		if (Application.loadedLevelName == "Russia1")
		{
			closeStopTime = 15;
		}
		if (Application.loadedLevelName == "Russia2")
		{
			closeStopTime = 15;
		}
		if (Application.loadedLevelName == "Russia3")
		{
			closeStopTime = 12;
		}
		if (Application.loadedLevelName == "Russia4")
		{
			closeStopTime = 12;
		}
		if (Application.loadedLevelName == "Russia5")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Russia6")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Russia7")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Russia8")
		{
			closeStopTime = 8;
		}
		if (Application.loadedLevelName == "Russia9")
		{
			closeStopTime = 8;
		}
		if (Application.loadedLevelName == "Russia10" ||
		    Application.loadedLevelName == "Russia11" ||
		    Application.loadedLevelName == "Russia12" ||
		    Application.loadedLevelName == "Russia13")
		{
			closeStopTime = 5;
		}

		//япония
		if (Application.loadedLevelName == "Japan1")
		{
			closeStopTime = 12;
		}
		if (Application.loadedLevelName == "Japan2")
		{
			closeStopTime = 12;
		}
		if (Application.loadedLevelName == "Japan3")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Japan4")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Japan5")
		{
			closeStopTime = 10;
		}
		if (Application.loadedLevelName == "Japan6")
		{
			// transformator_timer is 10 unless addLaserName has set it, and a value set that way
			// counts here only if the call came before Start.
			closeStopTime = transformator_timer;
		}
		if (Application.loadedLevelName == "Japan7")
		{
			closeStopTime = 8;
		}
		if (Application.loadedLevelName == "Japan8")
		{
			closeStopTime = 8;
		}
		if (Application.loadedLevelName == "Japan9")
		{
			closeStopTime = 5;
		}
		if (Application.loadedLevelName == "Japan10")
		{
			closeStopTime = transformator_timer;
		}
		if (Application.loadedLevelName == "Japan11" ||
		    Application.loadedLevelName == "Japan12" ||
		    Application.loadedLevelName == "Japan13")
		{
			closeStopTime = 5;
		}
		
		// The trophy bonuses are added after the per-level value, so they extend whichever limit
		// was chosen above. France adds a settings value, while Russia and Japan add a fixed 8 and
		// 10 seconds.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(8))
			{
				closeStopTime = closeStopTime + GlobalGameSettings.SharedInstance.wiresPanelTimerCoef;
			}
		}

		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(2))
			{
				closeStopTime = closeStopTime + 8;
			}	
		}

		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(8))
			{
				closeStopTime = closeStopTime + 10;
			}	
		}

		closeTimer = closeStopTime;

		mSec = 0;
		mSec2 = 0;
		mSec3 = 0;
		mlSec = 99;
		// Only the whole seconds are shown, e.g. 15.5 shows 15. closeTimer alone decides when time
		// runs out.
		Sec = Mathf.FloorToInt(closeStopTime);
		
		GetComponent<AudioSource>().PlayOneShot(electricOpenSound);

		// By now generation has already run with two wires in easy mode, and nippersPosX[1] was
		// read before blue is switched off.
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
		{
			GameObject.Find("wireSignalEnd3").SetActive(false);
			GameObject.Find("wireBlue").SetActive(false);
			GameObject.Find("mobileNippersBlue").SetActive(false);
		}
		
		GameObject.Find("nippers").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}

	/// <summary>
	/// Delay of 0.1 s between picking a wire and cutWire. There is only one cut per panel, because
	/// cutWire sets isWireCut.
	/// </summary>
	private float cutTimer = 0.1f;
	void Update()
	{
		if (isCut)
		{
			// If a timeout has already ended the puzzle, isWireCut stops a pending cut from
			// running.
			if (!isWireCut)
			{
				cutTimer -= Time.deltaTime;
				if (cutTimer <= 0)
				{
					cutWire();
				}
			}
		}

		// start gives one second before the countdown begins. Wires can already be picked during
		// it, because input only checks isWireCut.
		if (beginTimer)
		{
			start -= Time.deltaTime;
			if (start <= 0)
			{
				beginTimer = false;
				startTimer = true;
			}
		}
		
		if (startTimer)
		{
			closeTimer -= Time.deltaTime;
			
			mSec += Time.deltaTime;
			mSec2 += Time.deltaTime;
			mSec3 += Time.deltaTime;

			// The three accumulators run apart from each other: mlSec drops by 1 every 0.05 s and
			// by 10 every 0.1 s, and goes back to 99 each full second, when Sec drops.
			if (mSec3 >=0.05f)
			{
				mSec3 = 0;
				mlSec--;
			}

			if (mSec2 >=0.1f)
			{
				mSec2 = 0;
				mlSec = mlSec - 10;
			}
			if (mSec >= 1)
			{
				mSec = 0;
				mlSec = 99;
				Sec--;
			}
			
			wiresTimerText.showSeconds(Sec);
			wiresTimerText.showMSeconds(mlSec, 99);
		}
		
		// Running out of time ends the puzzle the same way a wrong cut does: game over, and the
		// screen closes after 0.5 s.
		if (closeTimer <= 0 && !isWireCut)
		{
			isWireCut = true;
			startTimer = false;
			timer = 0.5f;
			wiresTimerText.showSeconds(0);
			wiresTimerText.showMSeconds(0, 0);
			GlobalGameSettings.SharedInstance.gameover = true;
		}
		
		// Input is read only while the puzzle is open, and a click is ignored while an earlier
		// pick is waiting for its cut.
		if (!isWireCut)
		{
			mousePos = GetInputPosition();
			
			inputPos = guiCamera.ScreenToWorldPoint(mousePos);
			
			inputPos.z = 0;
			
			hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, layerMask);
			
			
			if (HasInput())
			{
				if (!isCut)
				{
					if (hit.collider != null)
					{
						if (hit.collider.name == "wireGreen" || hit.collider.name == "mobileNippersGreen")
						{
							nippersCurentWire = 1;
							// nippersPosX is indexed from 0, so wire 1 uses entry 0. The extra 0.2
							// shifts the nippers further left.
							nippers.transform.position = new Vector2(nippersPosX[nippersCurentWire-1]-0.2f, nippers.transform.position.y);
							PrepareToCut();
						}
						if (hit.collider.name == "wireBlue" || hit.collider.name == "mobileNippersBlue")
						{
							nippersCurentWire = 2;
							nippers.transform.position = new Vector2(nippersPosX[nippersCurentWire-1]-0.2f, nippers.transform.position.y);
							PrepareToCut();	
						}
						if (hit.collider.name == "wireOrange" || hit.collider.name == "mobileNippersOrange")
						{
							// In easy mode orange counts as wire 2, but the nippers still go to
							// the orange position, entry 2.
							if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
							{
								nippersCurentWire = 2;
								nippers.transform.position = new Vector2(nippersPosX[nippersCurentWire]-0.2f, nippers.transform.position.y);
							}
							else
							{
								nippersCurentWire = 3;
								nippers.transform.position = new Vector2(nippersPosX[nippersCurentWire-1]-0.2f, nippers.transform.position.y);
							}
							PrepareToCut();	
						}
					}
				}
			}
		}
		
		if (isWireCut)
		{
			timer -= Time.deltaTime;
			
			if (timer <= 0)
			{
				if (!GlobalGameSettings.SharedInstance.gameover)
				{
					GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);	
				}
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Called on the first click on a wire. After it, Update counts down cutTimer and then calls
	/// cutWire, and further clicks are ignored while isCut is set.
	/// </summary>
	void PrepareToCut()
	{
		GameObject.Find("nippers").GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		GameObject.Find("mobileWiresButtons").transform.localPosition = new Vector2(0,-20);
		isCut = true;
	}

	private bool isCut = false;
	private bool beginTimer = true;
	private float start = 1;
	
	public AudioClip nippersCutSound;
	public AudioClip nippersMoveSound;
	public AudioClip electricOpenSound;
	
	/// <summary>
	/// Ends the puzzle either way: it sets isWireCut, stops the countdown and shows the chosen wire
	/// as cut. A match with currentWireToCut plays the laser-out sound, opens the panel and moves
	/// the laser object to y −10, using the names given to addLaserName, and closes after 1 s. Any
	/// other wire sets game over and closes after 0.5 s.
	/// </summary>
	void cutWire()
	{
		isCut = false;
		
		isWireCut = true;
		startTimer = false;
		
		GetComponent<AudioSource>().PlayOneShot(nippersCutSound);
		
		if (nippersCurentWire == 1)
		{
			GameObject.Find("wireGreen").GetComponent<SpriteRenderer>().sprite = greenSprite;
		}
		if (nippersCurentWire == 2)
		{
			if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
			{
				GameObject.Find("wireOrange").GetComponent<SpriteRenderer>().sprite = orangeSprite;
				 
			}
			else
			{
				GameObject.Find("wireBlue").GetComponent<SpriteRenderer>().sprite = blueSprite;
			}
		}
		if (nippersCurentWire == 3)
		{
			GameObject.Find("wireOrange").GetComponent<SpriteRenderer>().sprite = orangeSprite;
		}
		
		GameObject.Find("nippers").GetComponent<SpriteRenderer>().sprite = nippersClose;

		if (currentWireToCut == nippersCurentWire)
		{
			GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("laserOutSound");

			timer = 1;
			GameObject.Find(electricPanelName).GetComponent<PanelScript>().openPanel();
			GameObject.Find(laserName).transform.position = new Vector3(GameObject.Find(laserName).transform.position.x, -10f, 0);
			// The achievement is given only if entry 9 is still 0 and at most one second was left,
			// e.g. a cut with 0.8 s remaining counts.
			if (GlobalGameSettings.SharedInstance.bob4Achievements[9] == 0)
			{
				if (closeTimer <= 1)
				{
					GlobalGameSettings.SharedInstance.gainAchievement("cut_a_wire_at_the_last_second", 10);
				}
			}
		}
		else
		{
			timer = 0.5f;
			GlobalGameSettings.SharedInstance.gameover = true;
		}
	}
	
	/// <summary>
	/// Creates the 64 WireBlock objects and makes the first layout attempt. This attempt starts
	/// wireCount at 2, so it lays two wires, from columns 1 and 5. When buildWireAgain's checks
	/// fail, constructWires retries with the wire count for the current mode.
	/// </summary>
	void setUpWires()
	{
		float _posx = -1.6f;
		float _posy = 1.45f;
		
		signalsStand = 1;
		changeWireCount = 0;
		crossCount = 0;
		wireBlocks = 0;
		wireLengthArray[0] = 0;
		wireLengthArray[1] = 0;
		wireLengthArray[2] = 0;
		
		// Row i is created at y 1.45 − 0.5i and column j at x −1.6 + 0.5j, e.g. cell [7, 1] at
		// (−1.1, −2.05).
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				_wires[i, j] = addBlockWire(_posx, _posy);
				_posx = _posx + 0.5f;
			}
			_posx = -1.6f;
			_posy = _posy - 0.5f;
		}
		
		wireCount = 2;
		circleCount = 1;
		
		curDirection = 2;
		curPosX = 1;
		curPosY = 7;
		
		// Wires start in the bottom row at columns 1, 3 and 5, and easy mode leaves out column 3
		// as constructWires does. Segment 8 is used as the start piece.
		_wires[curPosY, curPosX].GetComponent<WireBlock>().setupBlock(8);
		
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy == false)
		{
			_wires[7, 3].GetComponent<WireBlock>().setupBlock(8);
		}
		_wires[7, 5].GetComponent<WireBlock>().setupBlock(8);
		
		curPosY--;
		
		// Stops when every wire is finished or after 40 rejected tries in a row.
		while (wireCount < 4 && changeWireCount<40)
		{
			addWireBlock();
		}
		
		buildWireAgain();
	}
	
	/// <summary>
	/// Accepts a layout only if every wire reached the top, it has at least 4 crossings and 36
	/// placed segments, and the markers pass isWireSignalsEndRight. Otherwise constructWires builds
	/// again and calls back here, so each rejected layout adds one level of recursion.
	/// </summary>
	void buildWireAgain()
	{
		if (wireCount < 4 ||
			crossCount < 4 || 
		    wireBlocks < 36 || 
			isWireSignalsEndRight() == false)
		{
			constructWires();
		}
		else
		{
			found = true;
			
			timer = 100;
			
			// Outside easy mode wire 3 is picked about half the time and wires 1 and 2 about a
			// quarter each. In easy mode wires 1 and 2 split about evenly.
			float rn = UnityEngine.Random.Range(0.01f,0.99f);
			
			if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
			{
				if (rn < 0.5)
				{
					currentWireToCut = 2;
				}
				else
				{
					currentWireToCut = 1;
				}
			}
			else 
			{
				if (rn < 0.5)
				{
					currentWireToCut = 3;
				}
				else
				{
					rn = UnityEngine.Random.Range(0.01f,0.99f);
					if (rn < 0.5)
					{
						currentWireToCut = 2;
					}
					else
					{
						currentWireToCut = 1;
					}
				}
			}
				
			// Marker n was placed by the n-th wire to reach the top, and cutWire checks the cut
			// against wire number n.
			GameObject.Find("wireSignalEnd" + currentWireToCut).GetComponent<SpriteRenderer>().sprite = signalsEndSprite;
		}
	}
	
	/// <summary>
	/// Rejects the layout while any marker in use has a local y above 2. Easy mode checks only
	/// markers 1 and 2, since only two wires are laid.
	/// </summary>
	private bool isWireSignalsEndRight()
	{
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
		{
			if (GameObject.Find("wireSignalEnd1").transform.localPosition.y > 2)
			{
				return false;
			}
			
			if (GameObject.Find("wireSignalEnd2").transform.localPosition.y > 2)
			{
				return false;
			}
		}
		else
		{
			if (GameObject.Find("wireSignalEnd1").transform.localPosition.y > 2)
			{
				return false;
			}
			
			if (GameObject.Find("wireSignalEnd2").transform.localPosition.y > 2)
			{
				return false;
			}
			
			if (GameObject.Find("wireSignalEnd3").transform.localPosition.y > 2)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Clears every block and retries: three wires from columns 1, 3 and 5, or two wires from
	/// columns 1 and 5 in easy mode.
	/// </summary>
	void constructWires()
	{
		signalsStand = 1;
		
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				_wires[i, j].GetComponent<WireBlock>().resetBlock();
			}
		}
		
		changeWireCount = 0;
		crossCount = 0;
		wireBlocks = 0;
		
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy)
		{
			wireCount = 2;
		}
		else 
		{
			wireCount = 1;
		}
		
		circleCount = 1;
		
		curDirection = 2;
		curPosX = 1;
		curPosY = 7;
		
		_wires[curPosY, curPosX].GetComponent<WireBlock>().setupBlock(8);
		
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy == false)
		{
			_wires[7, 3].GetComponent<WireBlock>().setupBlock(8);
		}
		
		_wires[7, 5].GetComponent<WireBlock>().setupBlock(8);
		
		curPosY--;
		
		while (wireCount < 4 && changeWireCount<40)
		{
			addWireBlock();
		}
		
		buildWireAgain();
	}
	
	void addWireBlock()
	{
		// Random.Range with ints leaves out the upper bound, so this gives a segment from 1 to 8.
		int curSegment = UnityEngine.Random.Range(1,9);
		
		changeWireCount++;
		
		// A wire in row 0 gets an end piece picked from its direction (1 → 4, 2 → 8, 3 → 3), and
		// its marker is moved 0.5 above it. The next wire then starts at row 6 of column 3 or 5.
		// After the last wire no new start is set.
		if (curPosY == 0)
		{
			if (curDirection == 1)
			{
				curSegment = 4;
			}
			if (curDirection == 2)
			{
				curSegment = 8;
			}
			if (curDirection == 3)
			{
				curSegment = 3;
			}
			
			_wires[curPosY, curPosX].GetComponent<WireBlock>().setupBlock(curSegment);
			
			GameObject.Find("wireSignalEnd"+signalsStand).transform.position = new Vector2(_wires[curPosY,curPosX].transform.position.x, _wires[curPosY,curPosX].transform.position.y+0.5f);
			signalsStand++;
			wireCount++;
			
			if (wireCount == 2)
			{
				// Range(0,3) gives 0, 1 or 2, and 0 is raised to 1, so about two thirds of the
				// later wires may still turn downward once.
				circleCount = UnityEngine.Random.Range(0,3);
				
				if (circleCount<1)
				{
					circleCount = 1;
				}
				
				curDirection = 2;
				curPosX = 3;
				curPosY = 7;
				
				curPosY--;
			}
			if (wireCount == 3)
			{
				circleCount = UnityEngine.Random.Range(0,3);
				
				if (circleCount<1)
				{
					circleCount = 1;
				}
				
				curDirection = 2;
				curPosX = 5;
				curPosY = 7;
				
				curPosY--;
			}
		}
		
		
		// Only a placed segment resets changeWireCount and moves the position. A rejected one
		// leaves everything as it was for the next try.
		if (isValidWireSegment(curPosX, curPosY, curDirection, curSegment))
		{
			_wires[curPosY, curPosX].GetComponent<WireBlock>().setupBlock(curSegment);
			
			changeWireCount = 0;
			
			wireBlocks++;
			
			if (wireCount == 1)
			{
				wireLengthArray[0]++;
			}
			if (wireCount == 2)
			{
				wireLengthArray[1]++;
			}
			if (wireCount ==3)
			{
				wireLengthArray[2]++;
			}
			
			// Segments 5 and 6 are the vertical and horizontal pieces allowed only on a cell whose
			// stepCount is not 0, so they count as crossings.
			if (curSegment == 5 || curSegment == 6)
			{
				crossCount++;
			}
			
			// Turn pieces change direction: 1 turns up into right and left into down, 2 turns up
			// into left and right into down, 3 turns down into left and right into up, and 4 turns
			// down into right and left into up.
			if (curSegment == 1)
			{
				if (curDirection == 2)
				{
					curDirection = 3;
				}
				
				if (curDirection == 1)
				{
					curDirection = 4;
				}
			}
			
			if (curSegment == 2)
			{
				if (curDirection == 2)
				{
					curDirection = 1;
				}
				
				if (curDirection == 3)
				{
					curDirection = 4;
				}
			}
			
			if (curSegment == 3)
			{
				if (curDirection == 4)
				{
					curDirection = 1;
				}
				
				if (curDirection == 3)
				{
					curDirection = 2;
				}
			}
			
			if (curSegment == 4)
			{
				if (curDirection == 4)
				{
					curDirection = 3;
				}
				
				if (curDirection == 1)
				{
					curDirection = 2;
				}
			}
			
			if (curDirection == 2)
			{
				curPosY--;
			}
			
			// Each downward step raises circleCount, which then blocks further turns down for this
			// wire.
			if (curDirection == 4)
			{
				curPosY++;
				circleCount++;
			}
			
			if (curDirection == 1)
			{
				curPosX--;
			}
			
			if (curDirection == 3)
			{
				curPosX++;
			}
		}
	}
	
	/// <summary>
	/// Each piece accepts only the directions it can continue. Turn pieces need a cell with
	/// stepCount 0, pieces 7 and 8 are refused where stepCount is 1, and pieces 5 and 6 are refused
	/// where it is 0. The cell the wire moves into next must have a wireType of at least 8 for
	/// sideways moves or 7 for vertical ones. The edge checks keep wires within columns 0 to 6 and
	/// rows 0 to 6.
	/// </summary>
	bool isValidWireSegment(int cx, int cy, int curDir, int numSegment)
	{
		if (numSegment == 1)
		{
			if (curDir == 3 || curDir == 4)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount >0 )
			{
				return false;
			}
			
			if (curDir == 2 && cx == 6)
			{
				return false;
			}
			
			if (curDir == 1 && cy == 6)
			{
				return false;
			}
			
			if (curDir == 1)
			{
				// A turn down is refused in columns 3 and 5, where later wires start, and once
				// circleCount is above 1.
				if (circleCount > 1 || cx == 3 || cx == 5)
				{
					return false;
				}
			}
			
			if (curDir == 2 && _wires[curPosY, curPosX+1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
			
			if (curDir == 1 && _wires[curPosY+1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
		}
		
		if (numSegment == 2)
		{
			if (curDir == 1 || curDir == 4)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount >0 )
			{
				return false;
			}
			
			if (curDir == 2 && cx == 0)
			{
				return false;
			}
			
			if (curDir == 3 && cy == 6)
			{
				return false;
			}
			
			if (curDir == 3)
			{
				if (circleCount > 1 || cx == 3 || cx == 5)
				{
					return false;
				}
			}
			
			if (curDir == 2 && _wires[curPosY, curPosX-1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
			
			if (curDir == 3 && _wires[curPosY+1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
		}
		
		if (numSegment == 3)
		{
			if (curDir == 1 || curDir == 2)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount >0 )
			{
				return false;
			}
			
			if (curDir == 4 && cx == 0)
			{
				return false;
			}
			
			if (curDir == 3 && cy == 0)
			{
				return false;
			}
			
			if (curDir == 4 && _wires[curPosY, curPosX-1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
			
			if (curDir == 3 && _wires[curPosY-1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
		}
		
		if (numSegment == 4)
		{
			if (curDir == 3 || curDir == 2)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount >0 )
			{
				return false;
			}
			
			if (curDir == 4 && cx == 6)
			{
				return false;
			}
			
			if (curDir == 1 && cy == 0)
			{
				return false;
			}
			
			if (curDir == 4 && _wires[curPosY, curPosX+1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
			
			if (curDir == 1 && _wires[curPosY-1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
		}
		
		if (numSegment == 5 || numSegment == 8)
		{
			if (curDir == 1 || curDir == 3)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 1 && numSegment == 8)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 0 && numSegment == 5)
			{
				return false;
			}
			
			if (curDir == 2 && cy == 0)
			{
				return false;
			}
			
			if (curDir == 4 && cy == 6)
			{
				return false;
			}
			
			if (curDir == 2 && _wires[curPosY-1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
			if (curDir == 4 && _wires[curPosY+1, curPosX].GetComponent<WireBlock>().wireType < 7)
			{
				return false;
			}
		}
		
		if (numSegment == 6 || numSegment == 7)
		{
			if (curDir == 2 || curDir == 4)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 1 && numSegment == 7)
			{
				return false;
			}
			
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 0 && numSegment == 6)
			{
				return false;
			}
			
			if (curDir == 1 && cx == 0)
			{
				return false;
			}
			
			if (curDir == 3 && cx == 6)
			{
				return false;
			}
			
			if (curDir == 1 && _wires[curPosY, curPosX-1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
			if (curDir == 3 && _wires[curPosY, curPosX+1].GetComponent<WireBlock>().wireType < 8)
			{
				return false;
			}
		}
		
		return true;
	}
	
	GameObject addBlockWire(float x,float y)
	{
		GameObject wBL = Instantiate(Resources.Load("WireBlock"), new Vector3(NormalDigit(x), y, 0), transform.rotation) as GameObject;
		
		wBL.transform.localPosition = new Vector2(x,y);
		wBL.transform.parent = wiresContainer;
		wBL.name = "wire"+wiresId;
		
		wiresId++;
		
		return wBL;
	}
	
	/// <summary>
	/// Rounds to two decimals, e.g. 0.456 → 45.6 → 46 → 0.46.
	/// </summary>
	float NormalDigit(float digit)
	{
		return Mathf.Round(digit*100)/100;
	}
	
	private bool HasInput()
	{
		return (Input.GetMouseButtonDown(0));
	}
	
	private bool InputReleased()
	{
		return (Input.GetMouseButtonUp(0));
	}
	
	private Vector3 GetInputPosition()
	{
		return (Input.mousePosition);
	}

	public int transformator_timer = 10;
	/// <summary>
	/// Stores the laser and panel names that cutWire uses on a correct cut, and the time limit that
	/// Start applies to Japan6 and Japan10.
	/// </summary>
	public void addLaserName(string lname, string pname, bool withoutTip=true, int trans_timer = 10)
	{
		laserName = lname;
		electricPanelName = pname;			
		transformator_timer = trans_timer;
	}
}
