/*
 * Runs the level-failed screen: Start reports the failure to analytics, picks the season's
 * background and, for some Russia levels, shows a plate of recommended gadgets. Update then casts
 * the tap point into the scene each frame and acts on the named button collider it hits. Next
 * returns to the season's level map, restart reloads the level's scene, and the plate's close and
 * confirm buttons hide it or load another scene. Two flags gate input: an open plate blocks next
 * and restart, and the loading flag stops a second press once a load has begun.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class LevelFailInputScript : MonoBehaviour
{
	private void Start()
	{
		Debug.Log("FAILED LEVEL " + GlobalGameSettings.SharedInstance.currentLevelNumber);
		// Only builds outside the editor send the progression event, so editor play sessions stay
		// out of those statistics.
		if (!Application.isEditor)
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, GlobalGameSettings.SharedInstance.currentGameSeason, "level" + GlobalGameSettings.SharedInstance.currentLevelNumber);
		}
		// If the season matches none of the three names, the background keeps the sprite it has in
		// the scene.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			GameObject.Find("failBackground").GetComponent<SpriteRenderer>().sprite = this.france_fail;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			GameObject.Find("failBackground").GetComponent<SpriteRenderer>().sprite = this.russia_fail;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			GameObject.Find("failBackground").GetComponent<SpriteRenderer>().sprite = this.japan_fail;
		}
		// Marks the shared settings as being on the fail screen, for code that reads the current
		// scene from there.
		GlobalGameSettings.SharedInstance.currentGameScene = "fail";
		this.guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		this.LoadingText = GameObject.Find("LoadingText").GetComponent<Text>();
		this.LoadingBackground = GameObject.Find("LoadingBackground").GetComponent<Image>();
		// The cast makes this a float division, so with 3 of 6 stashes found the progress is 3 / 6
		// * 0.5 = 0.25; a zero hidden_stash gives infinity or NaN rather than an exception.
		float progress = (float)GlobalGameSettings.SharedInstance.current_hidden_stash / GlobalGameSettings.SharedInstance.hidden_stash * 0.5f;
		this.recomended_gadget1 = GameObject.Find("recomendedGadgets_1").GetComponent<SpriteRenderer>();
		this.recomended_gadget2 = GameObject.Find("recomendedGadgets_2").GetComponent<SpriteRenderer>();
		this.recomended_gadget3 = GameObject.Find("recomendedGadgets_3").GetComponent<SpriteRenderer>();
		this.RecomendedGadgetPlate = GameObject.Find("RecomendedGadgetPlate").transform;
		this.recomendedGadgets = GameObject.Find("recomendedGadgets").transform;
		Analytics.CustomEvent("level_end", new Dictionary<string, object>
		{
			{
				"level",
				GlobalGameSettings.SharedInstance.currentLevelNumber
			},
			{
				"won",
				false
			},
			{
				"progress",
				progress
			}
		});
		// Each listed Russia level moves the plate to the local origin to show it, fills slot one
		// by level (levels 7 and 9 use list index 4, 8 uses 1, 11 uses 2, 12 uses 5) and sets the
		// flag that blocks next and restart. Level 13 fills all three slots and leaves the gadget
		// row where it is. The list needs at least six sprites for these indices.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 7)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomendedGadgets.localPosition = new Vector2(1.1f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[4];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_window_show = true;
			}
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 8)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomendedGadgets.localPosition = new Vector2(1.1f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[1];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_window_show = true;
			}
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 9)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomendedGadgets.localPosition = new Vector2(1.1f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[4];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_window_show = true;
			}
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 11)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomendedGadgets.localPosition = new Vector2(1.1f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[2];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_window_show = true;
			}
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 12)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomendedGadgets.localPosition = new Vector2(1.1f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[5];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[0];
				this.recomended_window_show = true;
			}
			if (GlobalGameSettings.SharedInstance.currentLevelNumber == 13)
			{
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, 0f);
				this.recomended_gadget1.sprite = this.recomended_gadgets_sprites[1];
				this.recomended_gadget2.sprite = this.recomended_gadgets_sprites[3];
				this.recomended_gadget3.sprite = this.recomended_gadgets_sprites[5];
				this.recomended_window_show = true;
			}
		}
	}

	private void Update()
	{
		// The hit test runs every frame, but it is acted on only on the frame the button goes
		// down.
		this.mousePos = this.GetInputPosition();
		this.inputPos = this.guiCamera.ScreenToWorldPoint(this.mousePos);
		// Setting z to 0 puts the world point on the 2D plane whatever the camera's depth.
		this.inputPos.z = 0f;
		// A zero direction makes the cast a point test that hits only colliders under the tap.
		this.hit = Physics2D.Raycast(this.inputPos, new Vector2(0f, 0f), 1.5f, this.mask);
		// Each check below compares the hit collider's name, so one tap can press at most one
		// button.
		if (this.HasInput() && this.hit.collider != null)
		{
			if (this.hit.collider.name == "recomendedCloseButton")
			{
				// Clearing the flag and moving the plate to y -20 lets next and restart respond
				// again.
				this.recomended_window_show = false;
				this.RecomendedGadgetPlate.localPosition = new Vector2(0f, -20f);
			}
			if (this.hit.collider.name == "recomendedConfirmButton")
			{
				// The confirm button is not gated by the loading flag or the season.
				Application.LoadLevelAsync("BobsRoomRussia");
			}
			if (this.hit.collider.name == "nextButton" && !this.recomended_window_show && !this.loading)
			{
				// Buttons are hidden by zero alpha, but their colliders stay, so the flag makes
				// taps during the async load do nothing.
				this.loading = true;
				GameObject.Find("failBackground").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
				GameObject.Find("restartButton").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				GameObject.Find("nextButton").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				this.LoadingText.text = "Loading...";
				this.LoadingBackground.color = Color.black;
				this.nextScreen();
			}
			if (this.hit.collider.name == "restartButton" && !this.recomended_window_show && !this.loading)
			{
				this.loading = true;
				// With no stored mute preference GetInt returns 0, so volume is restored to full
				// and the click can be heard.
				if (PlayerPrefs.GetInt("muteAudio", 0) == 0)
				{
					AudioListener.volume = 1f;
				}
				this.hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
				GameObject.Find("failBackground").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
				GameObject.Find("restartButton").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				GameObject.Find("nextButton").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				this.LoadingText.text = "Loading...";
				this.LoadingBackground.color = Color.black;
				// The scene name is the season prefix plus the level number, so Russia level 7
				// reloads "Russia7".
				string sceneName = "";
				if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
				{
					sceneName = "France" + GlobalGameSettings.SharedInstance.currentLevelNumber;
				}
				if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
				{
					sceneName = "Russia" + GlobalGameSettings.SharedInstance.currentLevelNumber;
				}
				if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
				{
					sceneName = "Japan" + GlobalGameSettings.SharedInstance.currentLevelNumber;
				}
				Application.LoadLevelAsync(sceneName);
				// The restart counts as a new level start for Evvanor.
				ObviVo.Unity.Base.Implementations.Tracking.EvvanorTracking.LevelStart(sceneName).Track();
			}
		}
	}

	/// <summary>
	/// Called only from the next-button branch after the loading flag is set; plays the click, then
	/// starts loading the current season's level map.
	/// </summary>
	private void nextScreen()
	{
		// Same rule as in restart: volume goes to full unless the stored mute preference is
		// non-zero.
		if (PlayerPrefs.GetInt("muteAudio", 0) == 0)
		{
			AudioListener.volume = 1f;
		}
		GameObject.Find("nextButton").GetComponent<ButtonScript>().playClick();
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			Application.LoadLevelAsync("LevelMap");
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			Application.LoadLevelAsync("LevelMapRussia");
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			Application.LoadLevelAsync("LevelMapJapan");
		}
	}

	/// <summary>
	/// True only on the frame button 0 goes down, so holding the button does not repeat a press.
	/// </summary>
	private bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// Counterpart of HasInput, true only on the frame button 0 is released.
	/// </summary>
	private bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// Screen-space pixel position; Update converts it to world space through guiCamera.
	/// </summary>
	private Vector3 GetInputPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Refreshed every frame in Update; its collider is null when nothing on the masked layers lies
	/// under the point.
	/// </summary>
	private RaycastHit2D hit;

	private Vector3 inputPos;

	/// <summary>
	/// Found by name in Start; Update needs it before the first frame, or the screen-to-world
	/// conversion fails.
	/// </summary>
	private Camera guiCamera;

	private Vector3 mousePos;

	private Text LoadingText;

	private Image LoadingBackground;

	public Sprite france_fail;

	public Sprite russia_fail;

	public Sprite japan_fail;

	private SpriteRenderer recomended_gadget1;

	private SpriteRenderer recomended_gadget2;

	private SpriteRenderer recomended_gadget3;

	private Transform RecomendedGadgetPlate;

	private Transform recomendedGadgets;

	/// <summary>
	/// Set by Start for the listed Russia levels and cleared by the close button; while true, next
	/// and restart ignore taps.
	/// </summary>
	private bool recomended_window_show;

	/// <summary>
	/// Set once by next or restart and never cleared here, so only the first of those presses
	/// starts a load.
	/// </summary>
	private bool loading;

	/// <summary>
	/// -1 sets every bit of the mask, so by default the raycast tests colliders on all layers.
	/// </summary>
	public LayerMask mask = -1;

	/// <summary>
	/// Indexed by fixed positions in Start, from 0 up to 5, per level.
	/// </summary>
	public List<Sprite> recomended_gadgets_sprites = new List<Sprite>();
}
