/*
 * Shows the character's current costume, announces newly unlocked costumes in a popup and redraws
 * the costume slot list, all through the GlobalGameSettings shared instance. Start sets the worn
 * sprite, handles the case where levels[1] is 0 and may open the bonus costume. About 0.1 s later,
 * Update runs ShowNewCostumeWindow once; it marks each unlock as announced, sorts the costumes and
 * redraws slots costume0 to costume11. hangCostume equips a costume and marks it owned.
 * CostumesShifting moves entries 12 to 15 of both costume arrays up by one and saves them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostumeManagerScript : MonoBehaviour {

	/// <summary>
	/// Indexed by costume number minus one. ShowNewCostumeWindow and RefreshCostumesList read up to
	/// index 11, so the list needs at least 12 sprites.
	/// </summary>
	public List<Sprite> costumes = new List<Sprite>();
	/// <summary>
	/// Taken from the first trophy sprite of the TrophyShopScript on trophiesBack, and shown in
	/// costume slots beyond totalCostumes.
	/// </summary>
	private Sprite noneSprite;
	private bool checkForNewCostumes = true;
	/// <summary>
	/// Delay in seconds before the one-time new-costume check in Update.
	/// </summary>
	private float timer = 0.1f;
	
	// Use this for initialization
	void Start () {
		// The value from getCostumeNumber is used directly as a zero-based index into costumes.
		GetComponent<SpriteRenderer>().sprite = costumes[GlobalGameSettings.SharedInstance.getCostumeNumber()];
		noneSprite = GameObject.Find("trophiesBack").GetComponent<TrophyShopScript>().trophiesSprites[0];

		
		// With levels[1] at 0, the delayed check is cancelled and ShowNewCostumeWindow runs at
		// once for its sort and list refresh. The window is then placed at local y -20 and
		// MainButtons at the origin, undoing any popup layout that call made.
		if(GlobalGameSettings.SharedInstance.levels[1] == 0)
		{
			checkForNewCostumes = false;
			ShowNewCostumeWindow();
			GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0f,-20f,0f);
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,0f,0f);
		}

		// This runs before the delayed ShowNewCostumeWindow call, so that call sees whatever
		// bonusCostumes state OpenBonusCostume leaves.
		if(GlobalGameSettings.SharedInstance.CheckAllLevelsThreeStars() && (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0))
		{
			GlobalGameSettings.SharedInstance.OpenBonusCostume(0);
		}

		GlobalGameSettings.SharedInstance.SetRightCostumesArray();
	}
	
	// Update is called once per frame
	void Update () {
		if(checkForNewCostumes)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				// Cleared before the call, so the window check runs only once for this object.
				checkForNewCostumes = false;
				ShowNewCostumeWindow();
			}	
		}
	}
	
	/// <summary>
	/// costumeNumber is one-based: costume 3 equips index 2, marks franceCostumes[2] as owned and
	/// shows costumes[2].
	/// </summary>
	public void hangCostume(int costumeNumber)
	{
		GlobalGameSettings.SharedInstance.setupBobCostume(costumeNumber-1);
		GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber-1] = 1;
		GetComponent<SpriteRenderer>().sprite = costumes[costumeNumber-1];
	}
	
	void ShowNewCostumeWindow()
	{		
		// Each block pairs a level index with a costume index: levels 1, 2, 4, 5, 7, 8, 9 and 11
		// unlock costumes 3 to 10. A block fires when that level's value is at least 1 and the
		// costume's franceFirstCostumes flag is still 0. It moves MainButtons to y -20, sets the
		// flag to 1 so the popup is not repeated, brings newCostumeWindow to the origin and shows
		// the costume's sprite. If several blocks fire in one call, all their flags are set and
		// the last costume's sprite is the one shown.
		if(GlobalGameSettings.SharedInstance.levels[1] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[3]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[3] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[3];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[2] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[4]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[4] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[4];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[4] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[5]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[5] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[5];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[5] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[6]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[6] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[6];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[7] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[7]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[7] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[7];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[8] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[8]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[8] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[8];
		}
		
		if(GlobalGameSettings.SharedInstance.levels[9] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[9]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[9] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[9];
		}

		if(GlobalGameSettings.SharedInstance.levels[11] >= 1 && GlobalGameSettings.SharedInstance.franceFirstCostumes[10]==0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.franceFirstCostumes[10] = 1; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[10];
		}

		// A bonusCostumes[0] value of 1 shows costumes[11] in the popup and changes the value to
		// 2, so the bonus costume is announced only once.
		if(GlobalGameSettings.SharedInstance.bonusCostumes[0] > 0 && GlobalGameSettings.SharedInstance.bonusCostumes[0] == 1)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f,-20f,0f);
			GlobalGameSettings.SharedInstance.bonusCostumes[0] = 2; 
			GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f,0f,0f);
		
			GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[11];
		}

		// Runs on every call, even when no popup was shown, and is followed by a redraw of the
		// slots.
		GlobalGameSettings.SharedInstance.SortCostumes();
		RefreshCostumesList();
	}

	void CostumesShifting()
	{
		// Copies run from the top index down, so each value is moved before it is overwritten.
		// With entries 12 to 15 holding a, b, c and d, entries 13 to 16 afterwards hold a, b, c
		// and d, and entry 12 still holds a.
		GlobalGameSettings.SharedInstance.franceCostumes[16] = GlobalGameSettings.SharedInstance.franceCostumes[15];
		GlobalGameSettings.SharedInstance.franceCostumes[15] = GlobalGameSettings.SharedInstance.franceCostumes[14];
		GlobalGameSettings.SharedInstance.franceCostumes[14] = GlobalGameSettings.SharedInstance.franceCostumes[13];
		GlobalGameSettings.SharedInstance.franceCostumes[13] = GlobalGameSettings.SharedInstance.franceCostumes[12];
		GlobalGameSettings.SharedInstance.franceFirstCostumes[16] = GlobalGameSettings.SharedInstance.franceFirstCostumes[15];
		GlobalGameSettings.SharedInstance.franceFirstCostumes[15] = GlobalGameSettings.SharedInstance.franceFirstCostumes[14];
		GlobalGameSettings.SharedInstance.franceFirstCostumes[14] = GlobalGameSettings.SharedInstance.franceFirstCostumes[13];
		GlobalGameSettings.SharedInstance.franceFirstCostumes[13] = GlobalGameSettings.SharedInstance.franceFirstCostumes[12];

		// Key suffixes count from 1, so the key ending in 14 stores index 13. Only the four moved
		// entries, 13 to 16, are saved.
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaCostumes14",GlobalGameSettings.SharedInstance.franceCostumes[13]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaCostumes15",GlobalGameSettings.SharedInstance.franceCostumes[14]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaCostumes16",GlobalGameSettings.SharedInstance.franceCostumes[15]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaCostumes17",GlobalGameSettings.SharedInstance.franceCostumes[16]);

		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaFirstCostumes14",GlobalGameSettings.SharedInstance.franceFirstCostumes[13]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaFirstCostumes15",GlobalGameSettings.SharedInstance.franceFirstCostumes[14]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaFirstCostumes16",GlobalGameSettings.SharedInstance.franceFirstCostumes[15]);
		GlobalGameSettings.SharedInstance.saveParam("bob4_russiaFirstCostumes17",GlobalGameSettings.SharedInstance.franceFirstCostumes[16]);
	}
	
	void RefreshCostumesList()
	{
		// SetTotalCostumes updates totalCostumes before it is read.
		GlobalGameSettings.SharedInstance.SetTotalCostumes();
		int totalCostumes = GlobalGameSettings.SharedInstance.totalCostumes;
		
		// The first totalCostumes slots among costume0 to costume11 get their costume sprite, and
		// the rest get noneSprite. With totalCostumes at 5, slots 0 to 4 show costumes and slots 5
		// to 11 show noneSprite. Every slot object must be active for GameObject.Find to reach it.
		for(int i = 0; i < 12; i++)
		{
			if(totalCostumes > 0)
			{
				GameObject.Find("costume" + i).GetComponent<SpriteRenderer>().sprite = costumes[i];	
			}else
			{
				GameObject.Find("costume" + i).GetComponent<SpriteRenderer>().sprite = noneSprite;	
			}
			totalCostumes--;
		}
		
		// The costume line on the BobRoomInputManagerScript of Menuelements is refreshed after the
		// slot sprites change.
		GameObject.Find("Menuelements").GetComponent<BobRoomInputManagerScript>().refreshCostumeLine();
	}
}
