/*
 * Plays a two-picture season ending and then loads the GlobalMap scene. Start puts the current
 * season's end sprite on the first background and begins fading it in. Update brightens it a
 * little each frame until it is white. A click then hides it and fades in the second background,
 * and releasing the button once that fade is done loads the map. A click on the skip button goes
 * straight to loading and removes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonEndScript : MonoBehaviour 
{
	/// <summary>
	/// Filled every frame by a zero-length ray at the cursor, so it holds the collider on the
	/// mask's layers that lies under the pointer, if there is one.
	/// </summary>
	RaycastHit2D hit;
	Vector3 inputPos;
	Camera guiCamera;
	Vector3 mousePos;
	
	/// <summary>
	/// -1 converts to a mask with every layer set.
	/// </summary>
	public LayerMask mask = -1;
	
	public Sprite franceEndSprite;
	public Sprite russiaEndSprite;
	public Sprite japanEndSprite;	
	
	private bool showComix = false;
	private bool startShowComix = false;
	private bool showSeason = false;
	private bool startShowSeason = false;
	private bool loading = false;
	/// <summary>
	/// Added to each colour channel once per frame, so a fade from black to white takes about 100
	/// frames, whatever the frame time.
	/// </summary>
	private float colorSpeed = 0.01f;
	
	private SpriteRenderer seasonBackground;
	private SpriteRenderer seasonBackground2;
	private Text LoadingText;
	
	
	
	
	void Start () 
	{
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		LoadingText = GameObject.Find("LoadingText").GetComponent<Text>();
		
		seasonBackground = GameObject.Find("seasonBackground").GetComponent<SpriteRenderer>();
		seasonBackground2 = GameObject.Find("seasonBackground2").GetComponent<SpriteRenderer>();
		
		// An unrecognised season leaves the first background with the sprite it already had.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			seasonBackground.sprite = franceEndSprite;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			seasonBackground.sprite = russiaEndSprite;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			seasonBackground.sprite = japanEndSprite;
		}		
		
		startShowComix = true;
	}
	
	void Update () 
	{
		mousePos = GetInputPosition();
		
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		
		inputPos.z = 0;
		
		hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, mask);
		
		if (startShowComix)
		{
			// No alpha is passed, so the new Color gets alpha 1 whatever the renderer had, and
			// only the red channel decides when the fade ends.
			seasonBackground.color = new Color(seasonBackground.color.r + colorSpeed,seasonBackground.color.g + colorSpeed,seasonBackground.color.b + colorSpeed);
			
			if (seasonBackground.color.r >= 1)
			{
				startShowComix = false;
				seasonBackground.color = new Color(1,1,1);
				showComix = true;
			}
		}
		
		if (startShowSeason)
		{	
			seasonBackground2.color = new Color(seasonBackground2.color.r + colorSpeed,seasonBackground2.color.g + colorSpeed,seasonBackground2.color.b + colorSpeed);
			
			if (seasonBackground2.color.r >= 1)
			{
				startShowSeason = false;
				seasonBackground2.color = new Color(1,1,1);
				showSeason = true;
			}	
		}
		
		if (HasInput())
		{
			if (hit.collider != null)
			{
				if (hit.collider.name == "skipButton")
				{
					startShowComix = false;
					startShowSeason = false;
					seasonBackground.color = new Color(1,1,1);
					// Since showComix becomes true here, the click block below also runs in this
					// same frame and starts the second fade while the scene loads.
					showComix = true;
					showSeason = true;
					
					LoadingText.text = "Loading...";
					
					seasonBackground.color = new Color(0,0,0);
					seasonBackground2.color = new Color(0,0,0);

					Application.LoadLevelAsync("GlobalMap");
					loading = true;
					Destroy(hit.collider.gameObject);
				}
			}
		}
		
		if (HasInput())
		{
			if (showComix)
			{
				startShowSeason = true;
				seasonBackground.color = new Color(0,0,0,0);
			}
		}
		
		// Loading is triggered on release so that the press which revealed the second picture does
		// not also leave it. showSeason only becomes true once its fade has finished. A load that
		// has already started, from skip or an earlier release, is not started again.
		if (InputReleased())
		{
			if (showSeason && !loading)
			{
				LoadingText.text = "Loading...";
				
				seasonBackground.color = new Color(0,0,0);
				seasonBackground2.color = new Color(0,0,0);
				
				startShowComix = false;
				Application.LoadLevelAsync("GlobalMap");
				loading = true;
			}
		}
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
}
