/*
 * Runs the level-complete screen. Start picks the season background and fog position, marks the
 * scene as "complete", saves progress and refreshes gadget prices. Update steps through a timed
 * sequence, dictor then trophy then scores. Each frame it also raycasts the mouse point through
 * MainCamera. Clicking nextButton before the scores jumps straight to them; clicking it on the
 * scores leaves through nextScreen. Level 13 leads to SeasonEnd, and other levels lead back to the
 * season's room.
 */
using System;
using UnityEngine;

public class LevelCompleteInputScript : MonoBehaviour
{
	public LayerMask mask = -1;

	private RaycastHit2D hit;

	private Vector3 inputPos;

	private Camera guiCamera;

	private Vector3 mousePos;

	/// <summary>
	/// The host shows for 2.5 seconds, then the trophy for 1.8 seconds, so without a click the
	/// scores appear about 4.3 seconds after load.
	/// </summary>
	private float dictorTimer = 2.5f;

	private float trophyTimer = 1.8f;

	private string currentScreen = "dictor";

	public Sprite france_complete;

	public Sprite russia_complete;

	public Sprite japan_complete;

	private void Start()
	{
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			GameObject.Find("completeBackground").GetComponent<SpriteRenderer>().sprite = this.france_complete;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			GameObject.Find("completeBackground").GetComponent<SpriteRenderer>().sprite = this.russia_complete;
			GameObject.Find("cupFog").transform.position = new Vector2(-2f, -0.93f);
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			GameObject.Find("completeBackground").GetComponent<SpriteRenderer>().sprite = this.japan_complete;
			GameObject.Find("cupFog").transform.position = new Vector2(-1.45f, -1.5f);
		}
		GlobalGameSettings.SharedInstance.currentGameScene = "complete";
		this.guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		GlobalGameSettings.SharedInstance.saveBobsRoomProgress();
		GlobalGameSettings.SharedInstance.refresh_gadget_prices();
	}

	private void Update()
	{
		if (this.currentScreen == "dictor")
		{
			this.dictorTimer -= Time.deltaTime;
			if (this.dictorTimer <= 0f)
			{
				this.currentScreen = "trophy";
				UnityEngine.Object.Destroy(GameObject.Find("TVDictor"));
				GameObject.Find("StolenTrophy").transform.position = new Vector3(-0.3f, -0.6f, 0f);
			}
		}
		// This is a separate if, so the trophy timer starts counting in the same frame the dictor
		// phase ends.
		if (this.currentScreen == "trophy")
		{
			this.trophyTimer -= Time.deltaTime;
			if (this.trophyTimer <= 0f)
			{
				this.currentScreen = "scores";
				UnityEngine.Object.Instantiate(Resources.Load("TVScore"), new Vector3(-0.35f, 1.3f, 0f), base.transform.rotation);
				UnityEngine.Object.Destroy(GameObject.Find("StolenTrophy"));
			}
		}
		this.mousePos = this.GetInputPosition();
		this.inputPos = this.guiCamera.ScreenToWorldPoint(this.mousePos);
		this.inputPos.z = 0f;
		// A zero-direction ray only hits colliders at the point itself. The mask filters layers,
		// and the default of -1 includes all of them.
		this.hit = Physics2D.Raycast(this.inputPos, new Vector2(0f, 0f), 1.5f, this.mask);
		if (this.HasInput() && this.hit.collider != null && this.hit.collider.name == "nextButton")
		{
			this.nextButtonAction();
		}
	}

	private void nextButtonAction()
	{
		// On the skip path, TVScore gets showTotal = true, which the timed path never sets.
		if (this.currentScreen != "scores")
		{
			this.currentScreen = "scores";
			GameObject tvScore = UnityEngine.Object.Instantiate(Resources.Load("TVScore"), new Vector3(-0.35f, 1.3f, 0f), base.transform.rotation) as GameObject;
			tvScore.GetComponent<TVScoreScript>().showTotal = true;
			UnityEngine.Object.Destroy(GameObject.Find("StolenTrophy"));
			UnityEngine.Object.Destroy(GameObject.Find("TVDictor"));
		}
		else
		{
			this.nextScreen();
		}
	}

	private void nextScreen()
	{
		// Full volume is restored unless the muteAudio preference is nonzero.
		if (PlayerPrefs.GetInt("muteAudio", 0) == 0)
		{
			AudioListener.volume = 1f;
		}
		// Level 13 ends the season. France grants the achievement when bob4Achievements[5] is 0
		// and sets game_seasons[1], while Russia sets game_seasons[2].
		if (GlobalGameSettings.SharedInstance.currentLevelNumber == 13)
		{
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
			{
				if (GlobalGameSettings.SharedInstance.bob4Achievements[5] == 0)
				{
					GlobalGameSettings.SharedInstance.gainAchievement("complete_all_levels_of_season1", 6);
				}
				GlobalGameSettings.SharedInstance.game_seasons[1] = 1;
			}
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
			{
				GlobalGameSettings.SharedInstance.game_seasons[2] = 1;
			}
			Application.LoadLevelAsync("SeasonEnd");
		}
		else
		{
			// Any season other than these three loads no scene.
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
			{
				Application.LoadLevelAsync("BobsRoom");
			}
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
			{
				Application.LoadLevelAsync("BobsRoomRussia");
			}
			if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
			{
				Application.LoadLevelAsync("BobsRoomJapan");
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
		return Input.mousePosition;
	}
}
