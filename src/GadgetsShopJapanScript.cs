/*
 * Runs a gadget shop screen. It reads and writes the shared GlobalGameSettings state for owned
 * gadgets (gadgets), equipped slots (gadgetSlots), prices, money and level progress, and keeps the
 * scene's sprites, texts and button names in step with that state. Start looks up the scene
 * objects by name, hides or teases gadgets whose unlock level has not been reached, shows a
 * one-time new-gadget popup and may grant a gadget for free. On each click, Update raycasts under
 * the mouse and dispatches on the hit object's name to buy a slot or to buy, equip or remove a
 * gadget, going through setSlot and removeSlot. Each handled click ends with refreshGadgetsSlots,
 * which renames the buttons, so the next click on the same button reaches a different branch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Value conventions used by every method: each gadgetSlots entry is -1 for a locked slot, 0 for an
/// open empty slot, or a gadget number from 1 to 6. gadgets[n-1] is 1 for a gadget that is owned
/// but not equipped, and setSlot writes 0 when it equips the gadget. gadgetsPrice[0] is the slot
/// price and gadgetsPrice[n] is the price of gadget n.
/// </summary>
public class GadgetsShopJapanScript : MonoBehaviour {

	/// <summary>
	/// Result of the latest point raycast in Update. It is overwritten every frame and read only
	/// within that frame.
	/// </summary>
	private RaycastHit2D hit;
	private Vector3 inputPos;
	/// <summary>
	/// Found by name in Start. Update needs it to turn the pixel mouse position into world
	/// coordinates, and Unity runs Start before the first Update, so it is set by the time Update
	/// uses it.
	/// </summary>
	private Camera guiCamera;
	private Vector3 mousePos;

	/// <summary>
	/// A value of -1 sets every bit, so by default the raycast reports colliders on all layers.
	/// Narrowing the mask in the inspector limits which objects can be clicked.
	/// </summary>
	public LayerMask mask = -1;

	/// <summary>
	/// Sprites assigned in the inspector. refreshGadgetsSlots swaps them onto the slot renderers
	/// and the shop buttons to show the open, locked, equip and remove states.
	/// </summary>
	public Sprite slotGadget;
	public Sprite slotGadgetEmpty;
	public Sprite slotGadgetNumber1;
	public Sprite slotGadgetNumber2;
	public Sprite slotGadgetNumber3;
	public Sprite equipGadget;
	public Sprite equipGadgetDown;
	public Sprite removeGadget;
	public Sprite removeGadgetDown;
	public Sprite gadgetPlate;
	public Sprite gadgetPlateEmpty;
	public Sprite belt3;
	public Sprite newItem;
	/// <summary>
	/// Set to "Special Belt" or cleared by refreshGadgetsSlots, depending on which slots are open.
	/// </summary>
	private Text BeltTitleText;
	private Text BeltDescText;

	/// <summary>
	/// Indexed by gadget number. Entry 0 is the blank shown for an empty or locked slot, and
	/// entries 1 to 6 are the icons of gadgets 1 to 6, so the list needs at least seven entries.
	/// </summary>
	public List<Sprite> gadgetsSprites = new List<Sprite>();
	/// <summary>
	/// Indexed by gadget number minus one. Start shows entries 0 to 5 in the new-gadget popup.
	/// </summary>
	public List<Sprite> newGadgetsSprites = new List<Sprite>();

	/// <summary>
	/// Each of the tableGadget, gadgetSlot, slotGadget, gadgetSlotNumber and gadgetSlotRemove
	/// triples maps, in order, to gadgetSlots[0], [1] and [2].
	/// </summary>
	private SpriteRenderer tableGadget1;
	private SpriteRenderer tableGadget2;
	private SpriteRenderer tableGadget3;

	private SpriteRenderer gadgetSlot1;
	private SpriteRenderer gadgetSlot2;
	private SpriteRenderer gadgetSlot3;

	private SpriteRenderer slotGadget1;
	private SpriteRenderer slotGadget2;
	private SpriteRenderer slotGadget3;

	private SpriteRenderer gadgetSlotNumber1;
	private SpriteRenderer gadgetSlotNumber2;
	private SpriteRenderer gadgetSlotNumber3;

	private Transform gadgetSlotRemove1;
	private Transform gadgetSlotRemove2;
	private Transform gadgetSlotRemove3;

	/// <summary>
	/// Renderers of the six shop buttons. The buyGadgetNButton fields below hold the same
	/// GameObjects.
	/// </summary>
	private SpriteRenderer buyGadget1;
	private SpriteRenderer buyGadget2;
	private SpriteRenderer buyGadget3;
	private SpriteRenderer buyGadget4;
	private SpriteRenderer buyGadget5;
	private SpriteRenderer buyGadget6;

	private SpriteRenderer belt;
	private SpriteRenderer gadgetPlate1;
	private SpriteRenderer gadgetPlate2;
	private SpriteRenderer gadgetPlate3;
	private SpriteRenderer gadgetPlate4;
	private SpriteRenderer gadgetPlate5;
	private SpriteRenderer gadgetPlate6;

	/// <summary>
	/// The names of these GameObjects are the dispatch keys in Update. refreshGadgetsSlots renames
	/// them from buyGadgetN to equipGadgetN or removeGadgetN.
	/// </summary>
	private GameObject buyGadget1Button;
	private GameObject buyGadget2Button;
	private GameObject buyGadget3Button;
	private GameObject buyGadget4Button;
	private GameObject buyGadget5Button;
	private GameObject buyGadget6Button;

	/// <summary>
	/// Price labels for gadgets 1 to 6. Label N shows gadgetsPrice[N], not N-1, because
	/// gadgetsPrice[0] holds the slot price. A label is emptied when its gadget is bought or
	/// granted.
	/// </summary>
	private Text gadgetPriceText1;
	private Text gadgetPriceText2;
	private Text gadgetPriceText3;
	private Text gadgetPriceText4;
	private Text gadgetPriceText5;
	private Text gadgetPriceText6;
	/// <summary>
	/// Shows the slot price gadgetsPrice[0] only while the third slot is still locked.
	/// </summary>
	private Text beltPriceText;
	private Text NewGadgetWindowText;

	private MoneyCounterScript MoneyCounter;
	/// <summary>
	/// Scratch value holding the gadget number just taken out of a slot. It is reused to mark that
	/// gadget as owned again.
	/// </summary>
	private int gadgetNumberRemove;
	/// <summary>
	/// Popup announcing a newly unlocked gadget. Start shows it by moving it to the origin.
	/// </summary>
	private Transform newGadgetWindow;
	private SpriteRenderer newGadgetIcon;
	/// <summary>
	/// One flag per shop button, set to 1 for the button clicked this frame. The flags are cleared
	/// at the start of each handled click and read by refreshGadgetsSlots.
	/// </summary>
	private int[] gadgetButtonDown = new int[6];
	/// <summary>
	/// Set once a locked gadget has been turned into a "New Item" teaser. Start uses it to show at
	/// most one teaser and, in some branches, to hide the plates of later locked gadgets.
	/// </summary>
	private bool firstGadgetNewItem = false;

    /// <summary>
    /// Assigned in the inspector. Its rewarded-video popup is shown whenever the player cannot
    /// afford a purchase.
    /// </summary>
    public BobRoomInputManagerScript bobRoom;

    /// <summary>
    /// Order matters here. Prices are recalculated before any label reads them, and every scene
    /// reference is looked up before the unlock blocks touch it. refreshGadgetsSlots runs again at
    /// the end, so gadgets granted through setSlot below are drawn as equipped.
    /// </summary>
    void Start () 
	{

		// Recalculates the shared prices before anything below reads gadgetsPrice.
		GlobalGameSettings.SharedInstance.change_prices ();
		GlobalGameSettings.SharedInstance.refresh_gadget_prices ();
		// GameObject.Find only returns active objects. If a name is missing, the chained
		// GetComponent call throws a NullReferenceException, so every object named in this method
		// must exist and be active when the scene starts.
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();

		newGadgetWindow = GameObject.Find ("newGadgetWindow").transform;
		newGadgetIcon = GameObject.Find ("newGadgetIcon").GetComponent<SpriteRenderer> ();

		tableGadget1 = GameObject.Find("tableGadget1").GetComponent<SpriteRenderer> ();
		tableGadget2 = GameObject.Find("tableGadget2").GetComponent<SpriteRenderer> ();
		tableGadget3 = GameObject.Find("tableGadget3").GetComponent<SpriteRenderer> ();

		gadgetSlot1 = GameObject.Find("gadgetSlot1").GetComponent<SpriteRenderer> ();
		gadgetSlot2 = GameObject.Find("gadgetSlot2").GetComponent<SpriteRenderer> ();
		gadgetSlot3 = GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer> ();

		slotGadget1 = GameObject.Find("slotGadget1").GetComponent<SpriteRenderer> ();
		slotGadget2 = GameObject.Find("slotGadget2").GetComponent<SpriteRenderer> ();
		slotGadget3 = GameObject.Find("slotGadget3").GetComponent<SpriteRenderer> ();

		gadgetSlotNumber1 = GameObject.Find("gadgetSlotNumber1").GetComponent<SpriteRenderer> ();
		gadgetSlotNumber2 = GameObject.Find("gadgetSlotNumber2").GetComponent<SpriteRenderer> ();
		gadgetSlotNumber3 = GameObject.Find("gadgetSlotNumber3").GetComponent<SpriteRenderer> ();

		gadgetSlotRemove1 = GameObject.Find("gadgetSlotRemove1").transform;
		gadgetSlotRemove2 = GameObject.Find("gadgetSlotRemove2").transform;
		gadgetSlotRemove3 = GameObject.Find("gadgetSlotRemove3").transform;
		
		buyGadget1 = GameObject.Find ("buyGadget1").GetComponent<SpriteRenderer> ();
		buyGadget2 = GameObject.Find ("buyGadget2").GetComponent<SpriteRenderer> ();
		buyGadget3 = GameObject.Find ("buyGadget3").GetComponent<SpriteRenderer> ();
		buyGadget4 = GameObject.Find ("buyGadget4").GetComponent<SpriteRenderer> ();
		buyGadget5 = GameObject.Find ("buyGadget5").GetComponent<SpriteRenderer> ();
		buyGadget6 = GameObject.Find ("buyGadget6").GetComponent<SpriteRenderer> ();

		BeltTitleText = GameObject.Find ("BeltTitleText").GetComponent<Text> ();
		BeltDescText = GameObject.Find ("BeltDescText").GetComponent<Text> ();

		belt = GameObject.Find ("belt").GetComponent<SpriteRenderer> ();

		gadgetPlate1 = GameObject.Find ("gadgetPlate1").GetComponent<SpriteRenderer> ();
		gadgetPlate2 = GameObject.Find ("gadgetPlate2").GetComponent<SpriteRenderer> ();
		gadgetPlate3 = GameObject.Find ("gadgetPlate3").GetComponent<SpriteRenderer> ();
		gadgetPlate4 = GameObject.Find ("gadgetPlate4").GetComponent<SpriteRenderer> ();
		gadgetPlate5 = GameObject.Find ("gadgetPlate5").GetComponent<SpriteRenderer> ();
		gadgetPlate6 = GameObject.Find ("gadgetPlate6").GetComponent<SpriteRenderer> ();

		buyGadget1Button = GameObject.Find ("buyGadget1");
		buyGadget2Button = GameObject.Find ("buyGadget2");
		buyGadget3Button = GameObject.Find ("buyGadget3");
		buyGadget4Button = GameObject.Find ("buyGadget4");
		buyGadget5Button = GameObject.Find ("buyGadget5");
		buyGadget6Button = GameObject.Find ("buyGadget6");

		gadgetPriceText1 = GameObject.Find ("gadgetPriceText1").GetComponent<Text> ();
		gadgetPriceText2 = GameObject.Find ("gadgetPriceText2").GetComponent<Text> ();
		gadgetPriceText3 = GameObject.Find ("gadgetPriceText3").GetComponent<Text> ();
		gadgetPriceText4 = GameObject.Find ("gadgetPriceText4").GetComponent<Text> ();
		gadgetPriceText5 = GameObject.Find ("gadgetPriceText5").GetComponent<Text> ();
		gadgetPriceText6 = GameObject.Find ("gadgetPriceText6").GetComponent<Text> ();	
		beltPriceText = GameObject.Find ("beltPriceText").GetComponent<Text> ();
		NewGadgetWindowText = GameObject.Find ("NewGadgetWindowText").GetComponent<Text> ();
		// Stays blank unless one of the first-visit blocks below fills it.
		NewGadgetWindowText.text = "";

		// Once the second slot has been opened (it is no longer -1), the slot price is reset to
		// gadgetSlotPrice.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] >= 0) 
		{
			GlobalGameSettings.SharedInstance.gadgetsPrice [0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
		}
		// The price is written to the belt label only while the third slot is still locked.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] < 0) 
		{
			beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
		}

		// First refresh, so slot sprites and button names match the saved state before the unlock
		// blocks below move objects or call setSlot.
		refreshGadgetsSlots ();

		MoneyCounter = GameObject.Find ("MoneyCounter").GetComponent<MoneyCounterScript> ();
		// On the first visit, MainButtons is moved off-screen to y -20, the flag is set so this
		// happens once, and the popup for gadget 1 is shown at the origin. The later first-visit
		// blocks write the same icon and text, so when several run in one Start the last one's
		// content is what shows, while all of their flags are set.
		if (GlobalGameSettings.SharedInstance.firstOpenGadget [0] == 0) 
		{
			GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
			GlobalGameSettings.SharedInstance.firstOpenGadget [0] = 1;
			newGadgetWindow.position = new Vector3(0, 0, 0);
			newGadgetIcon.sprite = newGadgetsSprites[0];
			NewGadgetWindowText.text = "Master key";
		}
		// Gadget 2 is still locked (levels[3] is 0 in the france season). Its button is parked
		// off-screen at y -60 and its plate becomes a "New Item" teaser. This is the first lock
		// checked, so it always takes the teaser when it applies.
		if (GlobalGameSettings.SharedInstance.levels [3] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
		{
			buyGadget2Button.transform.position = new Vector3 (-0.05f, -60, 0);
			gadgetPlate2.sprite = gadgetPlateEmpty;
			GameObject.Find ("pgadget2").GetComponent<SpriteRenderer>().sprite = newItem;
			GameObject.Find ("GadgetTitleText2").GetComponent<Text>().text = "New Item";
			GameObject.Find ("GadgetDescText2").GetComponent<Text>().text = "Not available yet";
			firstGadgetNewItem = true;
		} 
		else 
		{
			// Unlocked path: the info text is cleared, and on the first visit after unlocking the
			// popup is shown.
			GameObject.Find ("g2textInfo").GetComponent<Text> ().text = "";
			if (GlobalGameSettings.SharedInstance.firstOpenGadget [1] == 0) 
			{
				GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget [1] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[1];
				NewGadgetWindowText.text = "Instant Photo";
				// In the france season this branch is only reached with levels[3] not equal to 0,
				// so a value below 2 grants gadget 2 for free. It is marked owned, then setSlot
				// equips it and writes gadgets[1] back to 0 if a slot takes it.
				if (GlobalGameSettings.SharedInstance.levels [3] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
				{
					gadgetPriceText2.text = "";
					GlobalGameSettings.SharedInstance.gadgets [1] = 1;
					setSlot (2);
				}
			}
		}
		// Gadget 3 lock on levels[6]. If gadget 2 already holds the teaser, gadget 3's texts are
		// blanked and its plate object is destroyed instead, so only one teaser appears.
		if (GlobalGameSettings.SharedInstance.levels [6] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
		{
			buyGadget3Button.transform.position = new Vector3 (2.76f, -60, 0);
			if (!firstGadgetNewItem) 
			{
				gadgetPlate3.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget3").GetComponent<SpriteRenderer>().sprite = newItem;
				GameObject.Find ("GadgetTitleText3").GetComponent<Text>().text = "New Item";
				GameObject.Find ("GadgetDescText3").GetComponent<Text>().text = "Not available yet";
				firstGadgetNewItem = true;
			} 
			else 
			{
				GameObject.Find ("GadgetTitleText3").GetComponent<Text>().text = "";
				GameObject.Find ("GadgetDescText3").GetComponent<Text>().text = "";
				GameObject.Find ("g3textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate3"));
			}
		} 
		else 
		{
			GameObject.Find ("g3textInfo").GetComponent<Text> ().text = "";
			// First visit after gadget 3 unlocks. With levels[6] below 2 in the france season,
			// gadget 3 is granted and equipped for free, using the same pattern as gadget 2.
			if (GlobalGameSettings.SharedInstance.firstOpenGadget [2] == 0) 
			{
				GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget [2] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[2];
				NewGadgetWindowText.text = "Box";
				if (GlobalGameSettings.SharedInstance.levels [6] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
				{
					gadgetPriceText3.text = "";
					GlobalGameSettings.SharedInstance.gadgets [2] = 1;
					setSlot (3);
				}
			}
		}
		// Gadget 4 lock on levels[10]. With no teaser yet, gadget 4 becomes the teaser and plate 5
		// is destroyed. Otherwise plates 4 and 5 are both destroyed and their texts blanked.
		if (GlobalGameSettings.SharedInstance.levels [10] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
		{
			buyGadget4Button.transform.position = new Vector3 (-2.90f, -60, 0);
			if (!firstGadgetNewItem) 
			{
				gadgetPlate4.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget4").GetComponent<SpriteRenderer>().sprite = newItem;
				GameObject.Find ("GadgetTitleText4").GetComponent<Text>().text = "New Item";
				GameObject.Find ("GadgetDescText4").GetComponent<Text>().text = "Not available yet";
				firstGadgetNewItem = true;
				GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate5"));
			} 
			else 
			{
				GameObject.Find ("GadgetTitleText4").GetComponent<Text>().text = "";
				GameObject.Find ("GadgetDescText4").GetComponent<Text>().text = "";
				GameObject.Find ("g4textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate4"));
				GameObject.Find ("GadgetTitleText5").GetComponent<Text>().text = "";
				GameObject.Find ("GadgetDescText5").GetComponent<Text>().text = "";
				GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate5"));
			}
		} 
		else 
		{
			GameObject.Find ("g4textInfo").GetComponent<Text> ().text = "";
			// First visit after gadget 4 unlocks. The grant condition uses levels[10] below 2 in
			// the france season.
			if (GlobalGameSettings.SharedInstance.firstOpenGadget [3] == 0) 
			{
				GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget [3] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[3];
				NewGadgetWindowText.text = "Stun gun";
				if (GlobalGameSettings.SharedInstance.levels [10] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") 
				{
					gadgetPriceText4.text = "";
					GlobalGameSettings.SharedInstance.gadgets [3] = 1;
					setSlot (4);
				}
			}
		}

		// Gadget 5 lock, checked against levels[3] in the russia season. The france blocks above
		// are the only places that set firstGadgetNewItem, so this check always passes in russia,
		// and gadget 5 takes the teaser while plate 6 is destroyed and blanked.
		if (GlobalGameSettings.SharedInstance.levels [3] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") 
		{
			buyGadget5Button.transform.position = new Vector3 (-2.90f, -60, 0);
			if (!firstGadgetNewItem) 
			{
				gadgetPlate5.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget5").GetComponent<SpriteRenderer>().sprite = newItem;
				GameObject.Find ("GadgetTitleText5").GetComponent<Text>().text = "New Item";
				GameObject.Find ("GadgetDescText5").GetComponent<Text>().text = "Not available yet";
				firstGadgetNewItem = true;
				GameObject.Find ("GadgetTitleText6").GetComponent<Text>().text = "";
				GameObject.Find ("GadgetDescText6").GetComponent<Text>().text = "";
				GameObject.Find ("g6textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate6"));
			}
		} 
		else 
		{
			GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";
			// First visit for gadget 5. The free grant here is decided by levels[4] being below 2
			// in the russia season.
			if (GlobalGameSettings.SharedInstance.firstOpenGadget [4] == 0) 
			{
				GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget [4] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[4];
				NewGadgetWindowText.text = "Umbrella";
				if (GlobalGameSettings.SharedInstance.levels [4] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") 
				{
					gadgetPriceText5.text = "";
					GlobalGameSettings.SharedInstance.gadgets [4] = 1;
					setSlot (5);
				}
			}
		}
		// Gadget 6 lock on levels[9] in the russia season. Its button is parked at y -60, and it
		// becomes the teaser only if gadget 5 did not.
		if (GlobalGameSettings.SharedInstance.levels [9] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") 
		{
			buyGadget6Button.transform.position = new Vector3 (-2.90f, -60, 0);
			if (!firstGadgetNewItem) 
			{
				gadgetPlate6.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget6").GetComponent<SpriteRenderer>().sprite = newItem;
				GameObject.Find ("GadgetTitleText6").GetComponent<Text>().text = "New Item";
				GameObject.Find ("GadgetDescText6").GetComponent<Text>().text = "Not available yet";
				firstGadgetNewItem = true;
			}
		} 
		else 
		{
			GameObject.Find ("g6textInfo").GetComponent<Text> ().text = "";
			// First visit for gadget 6. The free grant is decided by levels[10] being below 2 in
			// the russia season.
			if (GlobalGameSettings.SharedInstance.firstOpenGadget [5] == 0) 
			{
				GameObject.Find ("MainButtons").transform.position = new Vector3 (0, -20f, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget [5] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[5];
				NewGadgetWindowText.text = "Taser";
				if (GlobalGameSettings.SharedInstance.levels [10] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") 
				{
					gadgetPriceText6.text = "";
					GlobalGameSettings.SharedInstance.gadgets [5] = 1;
					setSlot (6);
				}
			}
		}
		// Second refresh, which picks up any gadgets granted and equipped above.
		refreshGadgetsSlots ();
    }

	/// <summary>
	/// Runs every frame, but state changes only on the frame mouse button 0 goes down over a
	/// collider that the mask accepts.
	/// </summary>
	void Update()
	{

		mousePos = GetInputPosition();
		// Converts the pixel position through the camera, then flattens z to 0 so the 2D raycast
		// origin lies on the sprite plane.
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0;

		// A zero direction makes this a point test at inputPos. It returns the collider
		// overlapping that point, or a hit whose collider is null.
		hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, mask);

		if( HasInput() && (hit.collider != null) ) 
		{
			// Clears the pressed flags so that, after refreshGadgetsSlots, only the button handled
			// below keeps its pressed look.
			clearButtonGadgetsDown ();
			// collider.name is the GameObject's name, so the names that refreshGadgetsSlots gives
			// the buttons decide which branch runs.
			if (hit.collider.name == "buySlot") 
			{
				// This is a strict test: money must stay above zero after paying. For example, 500
				// money against a 500 price leaves 0, so the rewarded-video popup is shown
				// instead.
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [0] > 0) 
				{
					// Opens the lowest locked slot among slots 1 and 2 by changing -1 to 0 (open,
					// empty). Slot 0 is never opened here.
					if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == -1) 
					{
						GlobalGameSettings.SharedInstance.gadgetSlots [1] = 0;

					} 
					else if  (GlobalGameSettings.SharedInstance.gadgetSlots [2] == -1) 
					{
						GlobalGameSettings.SharedInstance.gadgetSlots [2] = 0;
						// The third slot is now open, so the price label is cleared.
						beltPriceText.text = "";
					}
					// The sink amount logged is the slot price charged on the next line.
					GameAnalyticsSDK.GameAnalytics.NewResourceEvent (
                    GameAnalyticsSDK.GAResourceFlowType.Sink, 
                    "Money", 
                    GlobalGameSettings.SharedInstance.gadgetsPrice [0],
                    "GadgetSlot",
                    "slot"
                );
					// Money is deducted from the shared total, and MoneyCounter then redraws it.
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [0];
					MoneyCounter.refreshTotalMoney ();
					// If the third slot is still locked, its price is reset to gadgetSlotPrice and
					// shown on the belt label.
					if(GlobalGameSettings.SharedInstance.gadgetSlots [2] < 0)
					{
						GlobalGameSettings.SharedInstance.gadgetsPrice [0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
						beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
					}
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
			}
			// Buy handler; gadgets 2 to 6 follow the same pattern. The price index is N and the
			// ownership index is N-1. The gadget is marked owned, setSlot equips it, money is
			// deducted, and the purchase is reported.
			if (hit.collider.name == "buyGadget1") 
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [1] > 0) 
				{
					gadgetPriceText1.text = "";
					// The gadget is marked owned (1) first. setSlot overwrites this with 0 when a
					// slot takes the gadget; otherwise it stays owned and unequipped.
					GlobalGameSettings.SharedInstance.gadgets [0] = 1;
					setSlot (1);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [1];
					MoneyCounter.refreshTotalMoney ();

					// Unity Analytics event carrying the name, type and price of the bought
					// gadget.
					Analytics.CustomEvent("item_bought", new Dictionary<string, object>()
					{
						{"item_name", "Master key"},
						{"item_type", "gadget"},
						{"item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[1]},
					});
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:MasterKey");
					GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[1], "Gadget", "MasterKey");
					// Application.ExternalCall calls the named JavaScript function on the page
					// hosting the player. There is one call per field, and the price goes only
					// into the last argument of the third call.
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_name", "Master key", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[1]);
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				// Marks this button as pressed whether or not the purchase succeeded.
				gadgetButtonDown [0] = 1;
			} 
			else if (hit.collider.name == "removeGadget1") 
			{
				// Unequip: the slot holding gadget 1 is cleared, then the gadget is marked owned
				// but unequipped, so the refresh turns its button back into an equip button.
				removeSlot (1);
				GlobalGameSettings.SharedInstance.gadgets [0] = 1;
				gadgetButtonDown [0] = 1;
			} 
			else if (hit.collider.name == "equipGadget1") 
			{
				// Equip: setSlot puts the gadget in the first open slot, or swaps out the gadget
				// in slot 0 when none is open.
				setSlot (1);
				gadgetButtonDown [0] = 1;
			}

			if (hit.collider.name == "buyGadget2") 
			{
				// Same flow as gadget 1, with price index 2 and ownership index 1.
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [2] > 0) 
				{
					gadgetPriceText2.text = "";
					GlobalGameSettings.SharedInstance.gadgets [1] = 1;
					setSlot (2);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [2];
					MoneyCounter.refreshTotalMoney ();
					Analytics.CustomEvent("item_bought", new Dictionary<string, object>()
					{
						{"item_name", "Instant photo"},
						{"item_type", "gadget"},
						{"item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[2]},
					});
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:InstantPhoto");
					GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[2], "Gadget", "InstantPhoto");
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_name", "Instant photo", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[2]);
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				gadgetButtonDown [1] = 1;
			} 
			else if (hit.collider.name == "removeGadget2") 
			{
				removeSlot (2);
				GlobalGameSettings.SharedInstance.gadgets [1] = 1;
				gadgetButtonDown [1] = 1;
			} 
			else if (hit.collider.name == "equipGadget2") 
			{
				setSlot (2);
				gadgetButtonDown [1] = 1;
			}
			// Gadget 3 reports to Unity Analytics, a GameAnalytics design event and the page, but
			// sends no GameAnalytics resource event.
			if (hit.collider.name == "buyGadget3") 
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [3] > 0) 
				{
					gadgetPriceText3.text = "";
					GlobalGameSettings.SharedInstance.gadgets [2] = 1;
					setSlot (3);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [3];
					MoneyCounter.refreshTotalMoney ();
					Analytics.CustomEvent("item_bought", new Dictionary<string, object>()
					{
						{"item_name", "Box"},
						{"item_type", "gadget"},
						{"item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[3]},
					});
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:Box");
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_name", "Box", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[3]);
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				gadgetButtonDown [2] = 1;
			} 
			else if (hit.collider.name == "removeGadget3") 
			{
				removeSlot (3);
				GlobalGameSettings.SharedInstance.gadgets [2] = 1;
				gadgetButtonDown [2] = 1;
			} 
			else if (hit.collider.name == "equipGadget3") 
			{
				setSlot (3);
				gadgetButtonDown [2] = 1;
			}
			// Gadget 4 uses price index 4 and ownership index 3, and reports the same way as
			// gadget 3.
			if (hit.collider.name == "buyGadget4") 
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [4] > 0) 
				{
					gadgetPriceText4.text = "";
					GlobalGameSettings.SharedInstance.gadgets [3] = 1;
					setSlot (4);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [4];
					MoneyCounter.refreshTotalMoney ();
					Analytics.CustomEvent("item_bought", new Dictionary<string, object>()
					{
						{"item_name", "Stun gun"},
						{"item_type", "gadget"},
						{"item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[4]},
					});
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:StunGun");
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_name", "Stun gun", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent", "item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[4]);
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				gadgetButtonDown [3] = 1;
			} 
			else if (hit.collider.name == "removeGadget4") 
			{
				removeSlot (4);
				GlobalGameSettings.SharedInstance.gadgets [3] = 1;
				gadgetButtonDown [3] = 1;
			} 
			else if (hit.collider.name == "equipGadget4") 
			{
				setSlot (4);
				gadgetButtonDown [3] = 1;
			}
			// Gadgets 5 and 6 report only a GameAnalytics design event.
			if (hit.collider.name == "buyGadget5") 
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [5] > 0) 
				{
					gadgetPriceText5.text = "";
					GlobalGameSettings.SharedInstance.gadgets [4] = 1;
					setSlot (5);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [5];
					MoneyCounter.refreshTotalMoney ();
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:Umbrella");
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				gadgetButtonDown [4] = 1;
			} 
			else if (hit.collider.name == "removeGadget5") 
			{
				removeSlot (5);
				GlobalGameSettings.SharedInstance.gadgets [4] = 1;
				gadgetButtonDown [4] = 1;
			} 
			else if (hit.collider.name == "equipGadget5") 
			{
				setSlot (5);
				gadgetButtonDown [4] = 1;
			}
			// Gadget 6 uses price index 6 and ownership index 5.
			if (hit.collider.name == "buyGadget6") 
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice [6] > 0) 
				{
					gadgetPriceText6.text = "";
					GlobalGameSettings.SharedInstance.gadgets [5] = 1;
					setSlot (6);
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [6];
					MoneyCounter.refreshTotalMoney ();
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("BuyGadget:Japan:Taser");
				}
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
				gadgetButtonDown [5] = 1;
			} 
			else if (hit.collider.name == "removeGadget6") 
			{
				removeSlot (6);
				GlobalGameSettings.SharedInstance.gadgets [5] = 1;
				gadgetButtonDown [5] = 1;
			} 
			else if (hit.collider.name == "equipGadget6") 
			{
				setSlot (6);
				gadgetButtonDown [5] = 1;
			}
			// Slot remove buttons read which gadget sits in the slot and unequip it. The slot must
			// hold a gadget number from 1 to 6 here, otherwise gadgets[gadgetNumberRemove - 1]
			// indexes below zero. refreshGadgetsSlots parks these buttons at local y -20 whenever
			// the slot holds no gadget.
			if (hit.collider.name == "gadgetSlotRemove1") 
			{
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [0];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove - 1] = 1;
			}
			if (hit.collider.name == "gadgetSlotRemove2") 
			{
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [1];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove - 1] = 1;
				// The remove buttons for slots 2 and 3 also play their click sound here.
				gadgetSlotRemove2.GetComponent<ButtonScript> ().playClick ();
			}
			if (hit.collider.name == "gadgetSlotRemove3") 
			{
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [2];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove - 1] = 1;
				gadgetSlotRemove3.GetComponent<ButtonScript> ().playClick ();
			}

			// Redraws after every click that hits a collider, including one that matches no
			// branch, so names and sprites follow the new state.
			refreshGadgetsSlots ();
		}

	}

	/// <summary>
	/// Equips gadgetNumber (1 to 6) into the first slot whose value is 0, checking slots 0, 1 and 2
	/// in order. Locked slots (-1) and filled slots are skipped, and equipping writes gadgets[n-1]
	/// = 0. For example, with slots [2,-1,-1], setSlot(4) finds no open slot, so gadget 2 is
	/// removed and marked owned (gadgets[1] = 1), slot 0 becomes 4, and gadgets[3] becomes 0.
	/// </summary>
	void setSlot(int gadgetNumber)
	{
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == 0) 
		{
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
		} 
		else 
		{
			if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == 0) 
			{
				GlobalGameSettings.SharedInstance.gadgetSlots [1] = gadgetNumber;
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
			} 
			else 
			{
				if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == 0) 
				{
					GlobalGameSettings.SharedInstance.gadgetSlots [2] = gadgetNumber;
					GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
				} 
				else 
				{
					// Every slot is filled or locked, so the gadget in slot 0 is replaced. If slot
					// 0 is not above 0, nothing changes.
					if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) 
					{
						gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [0];
						// removeSlot matches slot 0 first because it holds this number, and sets
						// it to 0 just before it is overwritten below.
						removeSlot (gadgetNumberRemove);
						GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove - 1] = 1;
						GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
						GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears only the first slot, in the order 0, 1, 2, whose value equals gadgetNumber, setting
	/// it to 0 (open, empty). A number not found in any slot changes nothing. The gadgets array is
	/// left to the caller, which marks the removed gadget owned again.
	/// </summary>
	void removeSlot(int gadgetNumber)
	{
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gadgetNumber) 
		{
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = 0;
		} 
		else 
		{
			if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == gadgetNumber) 
			{
				GlobalGameSettings.SharedInstance.gadgetSlots [1] = 0;
			} 
			else 
			{
				if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == gadgetNumber) 
				{
					GlobalGameSettings.SharedInstance.gadgetSlots [2] = 0;
				}
			}

		}
	}

	/// <summary>
	/// Resets all six pressed flags. Update calls this at the start of each click that hits a
	/// collider.
	/// </summary>
	void clearButtonGadgetsDown()
	{
		for (int i = 0; i < 6; i++) 
		{
			gadgetButtonDown [i] = 0;
		}
	}

	/// <summary>
	/// Rebuilds the view from shared state in passes. First, owned-but-unequipped gadgets get equip
	/// sprites and the name equipGadgetN. Next, each slot is drawn as filled, open or locked. Then
	/// every gadget found in a slot gets remove sprites and the name removeGadgetN. Finally, prices
	/// are written per season onto buttons still named buyGadgetN. This method never renames a
	/// button back to buyGadgetN, so once a gadget is owned its price label is not rewritten.
	/// </summary>
	void refreshGadgetsSlots()
	{
		if (GlobalGameSettings.SharedInstance.gadgets [0] == 1) 
		{
			buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			// Keeps the just-clicked button drawn pressed after its sprites are swapped.
			if (gadgetButtonDown [0] == 1) 
			{
				buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget1Button.name = "equipGadget1";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [1] == 1) 
		{
			buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			if (gadgetButtonDown [1] == 1) 
			{
				buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget2Button.name = "equipGadget2";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [2] == 1) 
		{
			buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			if (gadgetButtonDown [2] == 1) 
			{
				buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget3Button.name = "equipGadget3";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [3] == 1) 
		{
			buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			if (gadgetButtonDown [3] == 1) 
			{
				buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget4Button.name = "equipGadget4";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [4] == 1) 
		{
			buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			if (gadgetButtonDown [4] == 1) 
			{
				buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget5Button.name = "equipGadget5";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [5] == 1) 
		{
			buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
			buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
			if (gadgetButtonDown [5] == 1) 
			{
				buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
			}
			buyGadget6Button.name = "equipGadget6";
		}

		// A slot value above 0 shows that gadget's icon from gadgetsSprites and brings the remove
		// button up to y 0.28. A value of 0 draws an open slot with a blank icon and parks the
		// remove button at y -20. A negative value draws the locked look, with slotGadgetEmpty and
		// blank icons.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) {
			tableGadget1.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [0]];
			gadgetSlot1.sprite = slotGadget;
			slotGadget1.sprite = tableGadget1.sprite;
			gadgetSlotNumber1.sprite = slotGadgetNumber1;
			gadgetSlotRemove1.localPosition = new Vector3 (0.3f, 0.28f, 0);
		} 
		else {
			tableGadget1.sprite = gadgetsSprites [0];
			if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == 0) 
			{
				gadgetSlot1.sprite = slotGadget;
				slotGadget1.sprite = tableGadget1.sprite;
				gadgetSlotNumber1.sprite = slotGadgetNumber1;
				gadgetSlotRemove1.localPosition = new Vector3 (0.3f, -20f, 0);
			} 
			else 
			{
				gadgetSlot1.sprite = slotGadgetEmpty;
				slotGadget1.sprite = gadgetsSprites [0];
				gadgetSlotNumber1.sprite = gadgetsSprites [0];
				gadgetSlotRemove1.localPosition = new Vector3 (0.3f, -20f, 0);
			}
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] > 0) {
			tableGadget2.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [1]];
			gadgetSlot2.sprite = slotGadget;
			slotGadget2.sprite = tableGadget2.sprite;
			gadgetSlotNumber2.sprite = slotGadgetNumber2;
			gadgetSlotRemove2.localPosition = new Vector3 (0.3f, 0.28f, 0);
			// Once the second slot is open or filled, the belt offer switches to the belt3 sprite
			// titled "Special Belt".
			belt.sprite = belt3;
			BeltTitleText.text = "Special Belt";
		} 
		else {
			tableGadget2.sprite = gadgetsSprites [0];
			if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == 0) 
			{
				gadgetSlot2.sprite = slotGadget;
				slotGadget2.sprite = tableGadget2.sprite;
				gadgetSlotNumber2.sprite = slotGadgetNumber2;
				gadgetSlotRemove2.localPosition = new Vector3 (0.3f, -20f, 0);
				belt.sprite = belt3;
				BeltTitleText.text = "Special Belt";
			} 
			else 
			{
				gadgetSlot2.sprite = slotGadgetEmpty;
				slotGadget2.sprite = gadgetsSprites [0];
				gadgetSlotNumber2.sprite = gadgetsSprites [0];
				gadgetSlotRemove2.localPosition = new Vector3 (0.3f, -20f, 0);
			}
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] > 0) {
			tableGadget3.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [2]];
			gadgetSlot3.sprite = slotGadget;
			slotGadget3.sprite = tableGadget3.sprite;
			gadgetSlotNumber3.sprite = slotGadgetNumber3;
			gadgetSlotRemove3.localPosition = new Vector3 (0.3f, 0.28f, 0);
			// Once the third slot is open, the belt offer is moved off-screen to y -20 and its
			// texts are cleared, because buySlot opens no further slots.
			belt.transform.localPosition = new Vector3 (1.9f, -20f, 0);
			BeltTitleText.text = "";
			BeltDescText.text = "";
		} 
		else {
			tableGadget3.sprite = gadgetsSprites [0];
			if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == 0) 
			{
				gadgetSlot3.sprite = slotGadget;
				slotGadget3.sprite = tableGadget3.sprite;
				gadgetSlotNumber3.sprite = slotGadgetNumber3;
				gadgetSlotRemove3.localPosition = new Vector3 (0.3f, -20f, 0);
				belt.transform.localPosition = new Vector3 (1.9f, -20f, 0);
				BeltTitleText.text = "";
				BeltDescText.text = "";
			} 
			else 
			{
				gadgetSlot3.sprite = slotGadgetEmpty;
				slotGadget3.sprite = gadgetsSprites [0];
				gadgetSlotNumber3.sprite = gadgetsSprites [0];
				gadgetSlotRemove3.localPosition = new Vector3 (0.3f, -20f, 0);
			}
		}

		// Runs after the equip pass, so any gadget sitting in a slot ends up with a remove button.
		// A gadget number found in several slots just repeats the same assignments.
		for (int i = 0; i < 3; i++) {
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 1) 
			{
				buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [0] == 1) 
				{
					buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget1Button.name = "removeGadget1";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 2) 
			{
				buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [1] == 1) 
				{
					buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget2Button.name = "removeGadget2";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 3) 
			{
				buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [2] == 1) 
				{
					buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget3Button.name = "removeGadget3";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 4) 
			{
				buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [3] == 1) 
				{
					buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget4Button.name = "removeGadget4";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 5) 
			{
				buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [4] == 1) 
				{
					buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget5Button.name = "removeGadget5";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 6) 
			{
				buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				if (gadgetButtonDown [5] == 1) 
				{
					buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				buyGadget6Button.name = "removeGadget6";
			}
		}

		// In the france season, gadget 1 is always priced, while gadgets 2 to 4 are priced only
		// once their unlock levels (levels[3], [6] and [10]) are above 0, which keeps locked
		// teasers unpriced. Gadgets 5 and 6 get no price here.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
			if (buyGadget1Button.name == "buyGadget1") 
			{
				gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice [1].ToString ();
			}
			if (buyGadget2Button.name == "buyGadget2" && GlobalGameSettings.SharedInstance.levels [3] > 0) 
			{
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice [2].ToString ();
			}
			if (buyGadget3Button.name == "buyGadget3" && GlobalGameSettings.SharedInstance.levels [6] > 0) 
			{
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice [3].ToString ();
			}
			if (buyGadget4Button.name == "buyGadget4" && GlobalGameSettings.SharedInstance.levels [10] > 0) 
			{
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice [4].ToString ();
			}
		}
		// In the russia season, gadgets 1 to 4 are always priced, and gadgets 5 and 6 only when
		// levels[4] and levels[10], respectively, are above 0.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
			if (buyGadget1Button.name == "buyGadget1") 
			{
				gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice [1].ToString ();
			}
			if (buyGadget2Button.name == "buyGadget2") 
			{
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice [2].ToString ();
			}
			if (buyGadget3Button.name == "buyGadget3") 
			{
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice [3].ToString ();
			}
			if (buyGadget4Button.name == "buyGadget4") 
			{
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice [4].ToString ();
			}
			if (buyGadget5Button.name == "buyGadget5" && GlobalGameSettings.SharedInstance.levels [4] > 0) 
			{
				gadgetPriceText5.text = GlobalGameSettings.SharedInstance.gadgetsPrice [5].ToString ();
			}
			if (buyGadget6Button.name == "buyGadget6" && GlobalGameSettings.SharedInstance.levels [10] > 0) 
			{
				gadgetPriceText6.text = GlobalGameSettings.SharedInstance.gadgetsPrice [6].ToString ();
			}
		}
		// In the japan season, every button still named buyGadgetN shows its price, with no level
		// check.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan") {
			if (buyGadget1Button.name == "buyGadget1") 
			{
				gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice [1].ToString ();
			}
			if (buyGadget2Button.name == "buyGadget2") 
			{
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice [2].ToString ();
			}
			if (buyGadget3Button.name == "buyGadget3") 
			{
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice [3].ToString ();
			}
			if (buyGadget4Button.name == "buyGadget4") 
			{
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice [4].ToString ();
			}
			if (buyGadget5Button.name == "buyGadget5") 
			{
				gadgetPriceText5.text = GlobalGameSettings.SharedInstance.gadgetsPrice [5].ToString ();
			}
			if (buyGadget6Button.name == "buyGadget6") 
			{
				gadgetPriceText6.text = GlobalGameSettings.SharedInstance.gadgetsPrice [6].ToString ();
			}
		}
	}


	// Scene input
	private bool HasInput()
	{
		// Returns true when the mouse button or touch goes down this frame.
		return Input.GetMouseButtonDown (0);
	}
	
	
	private bool InputReleased()
	{// Returns true when the mouse button or touch is released this frame
		return Input.GetMouseButtonUp(0);
	}
	
	
	/// <summary>
	/// Update converts this pixel position through guiCamera into world space before raycasting.
	/// </summary>
	private Vector3 GetInputPosition()
	{
		// Returns position of input device
		return Input.mousePosition;
	}
}
