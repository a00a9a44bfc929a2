/*
 * Runs a gadget shop screen where the player can buy six gadgets with in-game money, unlock the
 * second and third gadget slots, and equip or unequip gadgets in three slots. All persistent state
 * lives in GlobalGameSettings.SharedInstance. Start binds scene objects by name and applies season
 * and level rules that hide, give away or announce gadgets. Update turns each left click into a 2D
 * point raycast and dispatches on the hit collider's name to a purchase, setSlot or removeSlot,
 * then always calls refreshGadgetsSlots. That method redraws the slots and renames each gadget
 * button to equipGadgetN or removeGadgetN, so a button's name is the state the next click reads.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Shared state the class reads and writes: gadgetSlots has three entries, where -1 is a locked
/// slot, 0 an open empty slot and 1 to 6 the number of the gadget in it. gadgets[n-1] is 1 when
/// gadget n is owned but in no slot. gadgetsPrice[0] is the slot price and gadgetsPrice[n] the
/// price of gadget n.
/// </summary>
public class GadgetsShopRussiaScript : MonoBehaviour
{

	/// <summary>
	/// Slot frame sprites: slotGadget is drawn for an open slot, slotGadgetEmpty for a locked one.
	/// The number badges are drawn only while the slot is open.
	/// </summary>
	public Sprite slotGadget, slotGadgetEmpty, slotGadgetNumber1, slotGadgetNumber2, slotGadgetNumber3;

	/// <summary>
	/// Up and down sprites given to a gadget's ButtonScript by refreshGadgetsSlots, depending on
	/// whether the gadget is owned and unequipped (equip) or sits in a slot (remove).
	/// </summary>
	public Sprite equipGadget,  equipGadgetDown, removeGadget, removeGadgetDown;

	/// <summary>
	/// gadgetPlateEmpty replaces a gadget's plate when that gadget is shown as the locked "New
	/// Item" placeholder.
	/// </summary>
	public Sprite gadgetPlate, gadgetPlateEmpty;

	/// <summary>
	/// Belt sprite shown once the second slot is open.
	/// </summary>
	public Sprite belt3; 

	/// <summary>
	/// Icon used for the single locked "New Item" placeholder set up in Start.
	/// </summary>
	public Sprite newItem;

	private Text BeltTitleText, BeltDescText;


	private RaycastHit2D hit;
	private Vector3 inputPos;

	/// <summary>
	/// ~0 sets every bit, so by default the click raycast tests all layers.
	/// </summary>
	public LayerMask mask =~0;

	private Camera guiCamera;
	Vector3 mousePos;

	/// <summary>
	/// Renderers for the three slot views, the six buy buttons, the belt and the six gadget plates,
	/// all bound by object name in Start.
	/// </summary>
	private SpriteRenderer tableGadget1, tableGadget2, tableGadget3, gadgetSlot1, gadgetSlot2, gadgetSlot3, slotGadget1, slotGadget2, slotGadget3,
						   gadgetSlotNumber1, gadgetSlotNumber2, gadgetSlotNumber3, buyGadget1, buyGadget2, buyGadget3, buyGadget4, buyGadget5, buyGadget6,
						   belt, gadgetPlate1, gadgetPlate2, gadgetPlate3, gadgetPlate4, gadgetPlate5, gadgetPlate6;

	/// <summary>
	/// Per-slot remove buttons; refreshGadgetsSlots moves each to local y 0.28 when its slot holds
	/// a gadget and to y -20 otherwise.
	/// </summary>
	private Transform gadgetSlotRemove1, gadgetSlotRemove2, gadgetSlotRemove3;
	/// <summary>
	/// Same objects as buyGadget1..6 above; refreshGadgetsSlots rewrites their names, and those
	/// names drive both the click dispatch in Update and the price labels.
	/// </summary>
	private GameObject buyGadget1Button, buyGadget2Button, buyGadget3Button, buyGadget4Button, buyGadget5Button, buyGadget6Button;

	private Text gadgetPriceText1, gadgetPriceText2, gadgetPriceText3, gadgetPriceText4, gadgetPriceText5, gadgetPriceText6, beltPriceText, NewGadgetWindowText;

	private MoneyCounterScript MoneyCounter;

	/// <summary>
	/// Indexed by gadget number 1 to 6; index 0 is the blank sprite drawn in empty or locked slots
	/// and in place of a hidden number badge.
	/// </summary>
	public List<Sprite> gadgetsSprites = new List<Sprite> ();
	/// <summary>
	/// Indexed by gadget number minus one, so entry 0 is the icon shown in the first-open window
	/// for gadget 1.
	/// </summary>
	public List<Sprite> newGadgetsSprites = new List<Sprite> ();

	/// <summary>
	/// One flag per gadget, set to 1 for the button hit in the current click so refreshGadgetsSlots
	/// can call changeSpritesManual on it after swapping its sprites; cleared at the start of every
	/// click.
	/// </summary>
	private int[] gadgetButtonDown = new int[6];

	/// <summary>
	/// Scratch value shared by Update and setSlot: the gadget number read from a slot just before
	/// that slot is cleared.
	/// </summary>
	private int gadgetNumberRemove;

	private Transform newGadgetWindow;
	private SpriteRenderer newGadgetIcon;
	/// <summary>
	/// Becomes true once one locked gadget has been turned into the "New Item" placeholder. Later
	/// locked gadgets in Start see it and are removed from the shop instead, so at most one
	/// placeholder shows.
	/// </summary>
	private bool firstGadgetNewItem;

	/// <summary>
	/// Used only to open the rewarded-video popup when the balance is too low for a purchase.
	/// </summary>
	public BobRoomInputManagerScript bobRoom;

	void Start () {
		// GameObject.Find only returns active objects, so every name looked up here must exist and
		// be active when Start runs, or the following GetComponent or transform access throws.
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();
		newGadgetWindow = GameObject.Find ("newGadgetWindow").transform;
		newGadgetIcon = GameObject.Find ("newGadgetIcon").GetComponent<SpriteRenderer> ();

		tableGadget1 = GameObject.Find ("tableGadget1").GetComponent<SpriteRenderer> ();
		tableGadget2 = GameObject.Find ("tableGadget2").GetComponent<SpriteRenderer> ();
		tableGadget3 = GameObject.Find ("tableGadget3").GetComponent<SpriteRenderer> ();

		gadgetSlot1 = GameObject.Find ("gadgetSlot1").GetComponent<SpriteRenderer> ();
		gadgetSlot2 = GameObject.Find ("gadgetSlot2").GetComponent<SpriteRenderer> ();
		gadgetSlot3 = GameObject.Find ("gadgetSlot3").GetComponent<SpriteRenderer> ();

		slotGadget1 = GameObject.Find ("slotGadget1").GetComponent<SpriteRenderer> ();
		slotGadget2 = GameObject.Find ("slotGadget2").GetComponent<SpriteRenderer> ();
		slotGadget3 = GameObject.Find ("slotGadget3").GetComponent<SpriteRenderer> ();

		gadgetSlotNumber1 = GameObject.Find ("gadgetSlotNumber1").GetComponent<SpriteRenderer> ();
		gadgetSlotNumber2 = GameObject.Find ("gadgetSlotNumber2").GetComponent<SpriteRenderer> ();
		gadgetSlotNumber3 = GameObject.Find ("gadgetSlotNumber3").GetComponent<SpriteRenderer> ();

		gadgetSlotRemove1 = GameObject.Find ("gadgetSlotRemove1").transform;
		gadgetSlotRemove2 = GameObject.Find ("gadgetSlotRemove2").transform;
		gadgetSlotRemove3 = GameObject.Find ("gadgetSlotRemove3").transform;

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

		// These are the same GameObjects as the buyGadget renderers; they are kept separately
		// because their names change later and name lookups would then fail.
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

		// Cleared first so the first-open window shows no name unless one of the first-open
		// branches below fills it.
		NewGadgetWindowText.text = "";



		// Once slot 2 is open the only slot left to buy is slot 3, so the slot price is reset to
		// gadgetSlotPrice; while slot 2 is still locked, the stored gadgetsPrice[0] is used
		// unchanged.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] >= 0)
			GlobalGameSettings.SharedInstance.gadgetsPrice [0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;

		// The belt price label is shown only while slot 3 is still locked; the buySlot handler
		// clears it when slot 3 opens.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] < 0)
			beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice [0].ToString ();

		// First draw, made before the season rules below; those rules may then change gadgets and
		// slots, which is why the method ends with a second refresh.
		refreshGadgetsSlots ();

		MoneyCounter = GameObject.Find ("MoneyCounter").GetComponent<MoneyCounterScript> ();


		// One-time announcement for gadget 1. It moves MainButtons to y -20, places the new-gadget
		// window at the origin and sets the flag so it never repeats. If several first-open
		// branches run in the same Start, each one overwrites the icon and text, so only the last
		// one is shown.
		if(GlobalGameSettings.SharedInstance.firstOpenGadget[0]==0){
			GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);				
			GlobalGameSettings.SharedInstance.firstOpenGadget[0]=1;
			newGadgetWindow.position = new Vector3(0, 0, 0);
			newGadgetIcon.sprite = newGadgetsSprites[0];
			NewGadgetWindowText.text = "Master key";
		}

		// This only applies in the france season with levels[3] at 0: the buy button is moved to y
		// -60 out of its shop place and gadget 2 becomes the "New Item" placeholder. In the russia
		// season this test is always false, so gadget 2 takes the else branch.
		if (GlobalGameSettings.SharedInstance.levels [3] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
			buyGadget2Button.transform.position = new Vector3 (-0.05f, -60, 0);
			gadgetPlate2.sprite = gadgetPlateEmpty;
			GameObject.Find ("pgadget2").GetComponent<SpriteRenderer> ().sprite = newItem;
			GameObject.Find ("GadgetTitleText2").GetComponent<Text> ().text = "New Item";
			GameObject.Find ("GadgetDescText2").GetComponent<Text> ().text = "Not available yet";

			// Set only in france branches (here and for gadgets 3 and 4), which the russia checks
			// below rely on.
			firstGadgetNewItem = true;

		} else {
			
			// Gadget 2 is available here. Its info text is cleared and, on the first visit, it is
			// announced.
			GameObject.Find ("g2textInfo").GetComponent<Text> ().text = "";

			// When levels[3] is 0 or 1 in france, the gadget is also given for free. Setting
			// gadgets[1] to 1 before setSlot(2) marks it owned, and setSlot writes 0 back once it
			// is placed in a slot.
			if(GlobalGameSettings.SharedInstance.firstOpenGadget[1]==0){
				GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[1]=1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[1];
				NewGadgetWindowText.text = "Instant Photo";
				//уровни скрывать надо только если данная "игра" была открыта 
				if (GlobalGameSettings.SharedInstance.levels[3] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france"){
					//скрываем item, показываем очищенную ячейку предметов
					gadgetPriceText2.text = "";
					GlobalGameSettings.SharedInstance.gadgets [1] = 1;
					setSlot (2);
				}
			}
		}


		// Same rules for gadget 3 with levels[6]. If gadget 2 already took the placeholder, gadget
		// 3's texts are cleared and its plate object is destroyed instead.
		if (GlobalGameSettings.SharedInstance.levels [6] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
			buyGadget3Button.transform.position = new Vector3 (2.76f, -60, 0);
			if (!firstGadgetNewItem) {
				gadgetPlate3.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget3").GetComponent<SpriteRenderer> ().sprite = newItem;
				GameObject.Find ("GadgetTitleText3").GetComponent<Text> ().text = "New Item";
				GameObject.Find ("GadgetDescText3").GetComponent<Text> ().text = "Not available yet";
				firstGadgetNewItem = true;
			} else {
				// Reached only when firstGadgetNewItem is already true, meaning another gadget is
				// showing as the placeholder.
				GameObject.Find ("GadgetTitleText3").GetComponent<Text> ().text = "";
				GameObject.Find ("GadgetDescText3").GetComponent<Text> ().text = "";
				GameObject.Find ("g3textInfo").GetComponent<Text> ().text = "";

				Destroy (GameObject.Find ("gadgetPlate3"));
			}

		} else {
			GameObject.Find ("g3textInfo").GetComponent<Text> ().text = "";

			// Announce-and-gift path for gadget 3, with the same order as gadget 2: mark it owned,
			// then let setSlot place it.
			if(GlobalGameSettings.SharedInstance.firstOpenGadget[2]==0){
				GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[2]=1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[2];
				NewGadgetWindowText.text = "Box";
				//уровни скрывать надо только если данная "игра" была открыта 
				if (GlobalGameSettings.SharedInstance.levels[6] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france"){
					//скрываем item, показываем очищенную ячейку предметов
					gadgetPriceText3.text = "";
					GlobalGameSettings.SharedInstance.gadgets [2] = 1;
					setSlot (3);
				}
			}
		}



		// Gadget 4 uses levels[10]. When it becomes the placeholder, plate 5 is also removed. When
		// the placeholder is already taken, both plate 4 and plate 5 are cleared and destroyed, so
		// in france gadget 5's plate never stays while gadget 4 is locked.
		if (GlobalGameSettings.SharedInstance.levels [10] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
			buyGadget4Button.transform.position = new Vector3 (-2.9f, -60, 0);
			if (!firstGadgetNewItem) {
				gadgetPlate4.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget4").GetComponent<SpriteRenderer> ().sprite = newItem;
				GameObject.Find ("GadgetTitleText4").GetComponent<Text> ().text = "New Item";
				GameObject.Find ("GadgetDescText4").GetComponent<Text> ().text = "Not available yet";
				firstGadgetNewItem = true;
				//второй новый предмет убирем
				GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate5"));
			} else {
				GameObject.Find ("GadgetTitleText4").GetComponent<Text> ().text = "";
				GameObject.Find ("GadgetDescText4").GetComponent<Text> ().text = "";
				GameObject.Find ("g4textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate4"));
				GameObject.Find ("GadgetTitleText5").GetComponent<Text> ().text = "";
				GameObject.Find ("GadgetDescText5").GetComponent<Text> ().text = "";
				GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";
				Destroy (GameObject.Find ("gadgetPlate5"));

			}

		} else {
			// Gadget 4 is available, so it goes through the same clear, announce and gift sequence
			// used for gadgets 2 and 3.
			GameObject.Find ("g4textInfo").GetComponent<Text> ().text = "";

			if(GlobalGameSettings.SharedInstance.firstOpenGadget[3]==0){
				GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);

				GlobalGameSettings.SharedInstance.firstOpenGadget[3]=1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[3];
				NewGadgetWindowText.text = "Stun gun";
				//уровни скрывать надо только если данная "игра" была открыта 
				if (GlobalGameSettings.SharedInstance.levels[10] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "france"){
					//скрываем item, показываем очищенную ячейку предметов
					gadgetPriceText4.text = "";
					GlobalGameSettings.SharedInstance.gadgets [3] = 1;
					setSlot (4);
				}
			}
		}


		// Russia rule for gadget 5 with levels[4]. Here firstGadgetNewItem is always false,
		// because only france branches set it, so gadget 5 becomes the placeholder and gadget 6's
		// texts and plate are removed. In the france season this test fails and gadget 5 takes the
		// else branch.
		if (GlobalGameSettings.SharedInstance.levels [4] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
			buyGadget5Button.transform.position = new Vector3 (-2.9f, -60, 0);
			if (!firstGadgetNewItem) {
				gadgetPlate5.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget5").GetComponent<SpriteRenderer> ().sprite = newItem;
				GameObject.Find ("GadgetTitleText5").GetComponent<Text> ().text = "New Item";
				GameObject.Find ("GadgetDescText5").GetComponent<Text> ().text = "Not available yet";
				firstGadgetNewItem = true;

				GameObject.Find ("GadgetTitleText6").GetComponent<Text> ().text = "";
				GameObject.Find ("GadgetDescText6").GetComponent<Text> ().text = "";
				GameObject.Find ("g6textInfo").GetComponent<Text> ().text = "";

				Destroy (GameObject.Find ("gadgetPlate6"));
			}

		} else {
			// Gadget 5 is shown as available; in russia with levels[4] below 2 it is also given
			// and placed into a slot on the first visit.
			GameObject.Find ("g5textInfo").GetComponent<Text> ().text = "";

			if(GlobalGameSettings.SharedInstance.firstOpenGadget[4]==0){
				GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[4]=1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[4];
				NewGadgetWindowText.text = "Umbrella";
				//уровни скрывать надо только если данная "игра" была открыта 
				if (GlobalGameSettings.SharedInstance.levels[4] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia"){
					//скрываем item, показываем очищенную ячейку предметов
					gadgetPriceText5.text = "";
					GlobalGameSettings.SharedInstance.gadgets [4] = 1;
					setSlot (5);
				}
			}
		}


		// Russia rule for gadget 6 with levels[10]. If gadget 5 already became the placeholder,
		// only the button move happens, because plate 6 was destroyed above. If gadget 5 is
		// unlocked but levels[10] is 0, gadget 6 becomes the placeholder.
		if (GlobalGameSettings.SharedInstance.levels [10] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
			buyGadget6Button.transform.position = new Vector3 (-2.9f, -60, 0);
			if (!firstGadgetNewItem) {
				gadgetPlate6.sprite = gadgetPlateEmpty;
				GameObject.Find ("pgadget6").GetComponent<SpriteRenderer> ().sprite = newItem;
				GameObject.Find ("GadgetTitleText6").GetComponent<Text> ().text = "New Item";
				GameObject.Find ("GadgetDescText6").GetComponent<Text> ().text = "Not available yet";
				firstGadgetNewItem = true;
			}

		} else {
			// Gadget 6 is available; it is announced once and, in russia with levels[10] below 2,
			// given and placed into a slot.
			GameObject.Find ("g6textInfo").GetComponent<Text> ().text = "";

			if(GlobalGameSettings.SharedInstance.firstOpenGadget[5]==0){
				GameObject.Find ("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[5]=1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[5];
				NewGadgetWindowText.text = "Taser";
				//уровни скрывать надо только если данная "игра" была открыта 
				if (GlobalGameSettings.SharedInstance.levels[10] < 2 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia"){
					//скрываем item, показываем очищенную ячейку предметов
					gadgetPriceText6.text = "";
					GlobalGameSettings.SharedInstance.gadgets [5] = 1;
					setSlot (6);
				}
			}
		}






		// Second draw so that gifts placed by setSlot above show up as removeGadget buttons and
		// their price labels stay empty.
		refreshGadgetsSlots ();
	}

	// Update is called once per frame
	void Update () {
		// The mouse position is read every frame, but it is only acted on in the frame where the
		// left button goes down (HasInput).
		mousePos = GetInputPosition ();
		inputPos = guiCamera.ScreenToWorldPoint (mousePos);
		inputPos.z = 0;

		// A zero direction makes this a point test at the click's world position, so only
		// colliders under the cursor on a layer in mask are hit.
		hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, mask);
		// Any hit runs the reset below and the final refresh, even when the collider's name
		// matches none of the handlers.
		if (HasInput () && hit.collider != null)
		{

			// Reset before dispatch so only the button hit in this click is redrawn through
			// changeSpritesManual.
			clearButtonGadgetsDown ();

			// Buying a slot opens slot 2 first and slot 3 after it.
			if(hit.collider.name =="buySlot"){
				// The balance must stay above zero after paying: with totalMoney 500 and a price
				// of 500, 500 - 500 = 0 is not greater than 0, so the rewarded-video popup opens
				// instead. The same rule applies to every gadget purchase below.
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[0]>0){

					if(GlobalGameSettings.SharedInstance.gadgetSlots[1]==-1){
						GlobalGameSettings.SharedInstance.gadgetSlots[1]=0;
					}else if(GlobalGameSettings.SharedInstance.gadgetSlots[2]==-1){
						GlobalGameSettings.SharedInstance.gadgetSlots[2]=0;
						beltPriceText.text = "";
					}

                    // The amount is the slot price charged on the next line.
                    GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[0],
                        "GadgetSlot", "slot");

					// The money counter is refreshed right after the deduction so the shown
					// balance matches totalMoney.
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [0];
					MoneyCounter.refreshTotalMoney ();

					// While slot 3 is still locked, the next slot price is reset to
					// gadgetSlotPrice and shown. After slot 3 is bought the label stays cleared.
					if (GlobalGameSettings.SharedInstance.gadgetSlots [2] < 0) {
						GlobalGameSettings.SharedInstance.gadgetsPrice [0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
						beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice [0].ToString ();
					}
				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
			}

			// Index mapping used by all six handlers: gadget n uses gadgetsPrice[n], gadgets[n-1],
			// gadgetButtonDown[n-1] and gadgetPriceText n. Each handler is a buy, remove or equip
			// branch chosen by the button's current name, and the name is only rewritten in the
			// final refresh, so one click runs at most one of the three.
			if(hit.collider.name =="buyGadget1"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[1]>0){
					gadgetPriceText1.text = "";
					// Marked owned before setSlot. Example: with slots [0, -1, -1], buying gadget
					// 1 sets gadgets[0] to 1, then setSlot(1) puts it in slot 1 and writes
					// gadgets[0] back to 0. The refresh then renames the button to removeGadget1.
					GlobalGameSettings.SharedInstance.gadgets [0] = 1;

					setSlot (1);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [1];

					MoneyCounter.refreshTotalMoney ();

					// Custom event item_bought when master key unlocked

					Analytics.CustomEvent ("item_bought", new Dictionary<string, object> {
						{ "item_name", "Master key" },
						{ "item_type", "gadget" },
						{ "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[1] },
					});

					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:MasterKey");

                    GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[1],
                        "Gadget", "MasterKey");

					// Sends the purchase to a JavaScript function named gaCustomEvent in the
					// hosting web page, with one call per field. The price travels as the last
					// argument, with an empty string in the value position.
					Application.ExternalCall("gaCustomEvent","item_bought", "item_name", "Master key", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[1]);

				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				// Set whether or not the purchase went through. It only has an effect once the
				// refresh has given the button new sprites.
				gadgetButtonDown[0] = 1;
			}else if(hit.collider.name =="removeGadget1"){
				removeSlot (1);
				// removeSlot only clears the slot, so the gadget is marked owned and unequipped
				// here, which turns the button back into an equip button on refresh.
				GlobalGameSettings.SharedInstance.gadgets [0] = 1;
				gadgetButtonDown[0] = 1;
			}else if(hit.collider.name =="equipGadget1"){
				setSlot (1);
				gadgetButtonDown[0] = 1;
			}

			if(hit.collider.name =="buyGadget2"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[2]>0){
					gadgetPriceText2.text = "";
					GlobalGameSettings.SharedInstance.gadgets [1] = 1;

					setSlot (2);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [2];
					
					MoneyCounter.refreshTotalMoney ();

					// Custom event item_bought when instant photo unlocked

					Analytics.CustomEvent ("item_bought", new Dictionary<string, object> {
						{ "item_name", "Instant photo" },
						{ "item_type", "gadget" },
						{ "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[2] },
					});

					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:InstantPhoto");

                    GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[2],
                        "Gadget", "InstantPhoto");

					Application.ExternalCall("gaCustomEvent","item_bought", "item_name", "Instant photo", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[2]);


				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				gadgetButtonDown[1] = 1;
			}else if(hit.collider.name =="removeGadget2"){
				removeSlot (2);
				GlobalGameSettings.SharedInstance.gadgets [1] = 1;
				gadgetButtonDown[1] = 1;
			}else if(hit.collider.name =="equipGadget2"){
				setSlot (2);
				gadgetButtonDown[1] = 1;
			}

			// Gadgets 3 and 4 follow the same purchase order as gadget 1, but send only design and
			// Unity Analytics events plus the page calls.
			if(hit.collider.name =="buyGadget3"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[3]>0){
					gadgetPriceText3.text = "";
					GlobalGameSettings.SharedInstance.gadgets [2] = 1;

					setSlot (3);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [3];
					MoneyCounter.refreshTotalMoney ();

					// Custom event item_bought when box unlocked

					Analytics.CustomEvent ("item_bought", new Dictionary<string, object> {
						{ "item_name", "Box" },
						{ "item_type", "gadget" },
						{ "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[3] },
					});

					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:Box");

					Application.ExternalCall("gaCustomEvent","item_bought", "item_name", "Box", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[3]);


				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				gadgetButtonDown[2] = 1;
			}else if(hit.collider.name =="removeGadget3"){
				removeSlot (3);
				GlobalGameSettings.SharedInstance.gadgets [2] = 1;
				gadgetButtonDown[2] = 1;
			}else if(hit.collider.name =="equipGadget3"){
				setSlot (3);
				gadgetButtonDown[2] = 1;
			}


			if(hit.collider.name =="buyGadget4"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[4]>0){
					gadgetPriceText4.text = "";
					GlobalGameSettings.SharedInstance.gadgets [3] = 1;

					setSlot (4);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [4];
					MoneyCounter.refreshTotalMoney ();

					// Custom event item_bought when stun gun unlocked

					Analytics.CustomEvent ("item_bought", new Dictionary<string, object> {
						{ "item_name", "Stun gun" },
						{ "item_type", "gadget" },
						{ "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[4] },
					});

					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:StunGun");

					Application.ExternalCall("gaCustomEvent","item_bought", "item_name", "Stun gun", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_type", "gadget", 0);
					Application.ExternalCall("gaCustomEvent","item_bought", "item_price", "", GlobalGameSettings.SharedInstance.gadgetsPrice[4]);


				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				gadgetButtonDown[3] = 1;
			}else if(hit.collider.name =="removeGadget4"){
				removeSlot (4);
				GlobalGameSettings.SharedInstance.gadgets [3] = 1;
				gadgetButtonDown[3] = 1;
			}else if(hit.collider.name =="equipGadget4"){
				setSlot (4);
				gadgetButtonDown[3] = 1;
			}



			// Gadget 5 buy, remove and equip branches, using gadgetsPrice[5] and gadgets[4].
			if(hit.collider.name =="buyGadget5"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[5]>0){
					gadgetPriceText5.text = "";
					GlobalGameSettings.SharedInstance.gadgets [4] = 1;

					setSlot (5);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [5];
					MoneyCounter.refreshTotalMoney ();
					// For gadgets 5 and 6 no resource event is sent.
					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:Umbrella");
				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				gadgetButtonDown[4] = 1;
			}else if(hit.collider.name =="removeGadget5"){
				removeSlot (5);
				GlobalGameSettings.SharedInstance.gadgets [4] = 1;
				gadgetButtonDown[4] = 1;
			}else if(hit.collider.name =="equipGadget5"){
				setSlot (5);
				gadgetButtonDown[4] = 1;
			}


			// Gadget 6 uses gadgetsPrice[6] and gadgets[5]. Like gadget 5, a purchase sends only
			// the design event.
			if(hit.collider.name =="buyGadget6"){
				if(GlobalGameSettings.SharedInstance.totalMoney-GlobalGameSettings.SharedInstance.gadgetsPrice[6]>0){
					gadgetPriceText6.text = "";
					GlobalGameSettings.SharedInstance.gadgets [5] = 1;

					setSlot (6);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice [6];
					MoneyCounter.refreshTotalMoney ();
					GameAnalytics.NewDesignEvent ("BuyGadget:Russia:Taser");
				}else{
					bobRoom.ShowRewardedVideoPopup ();
				}
				gadgetButtonDown[5] = 1;
			}else if(hit.collider.name =="removeGadget6"){
				removeSlot (6);
				GlobalGameSettings.SharedInstance.gadgets [5] = 1;
				gadgetButtonDown[5] = 1;
			}else if(hit.collider.name =="equipGadget6"){
				setSlot (6);
				gadgetButtonDown[5] = 1;
			}


			// The slot's remove button acts on whichever gadget the slot holds. The refresh parks
			// these buttons at local y -20 whenever their slot has no gadget, so a hit here
			// normally means the slot value is 1 to 6.
			if(hit.collider.name =="gadgetSlotRemove1"){
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [0];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove-1] = 1;
			}
			if(hit.collider.name =="gadgetSlotRemove2"){
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [1];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove-1] = 1;
				// The remove buttons for slots 2 and 3 also play their ButtonScript click sound.
				gadgetSlotRemove2.GetComponent<ButtonScript>().playClick ();
			}

			if(hit.collider.name =="gadgetSlotRemove3"){
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [2];
				removeSlot (gadgetNumberRemove);
				GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove-1] = 1;
				gadgetSlotRemove3.GetComponent<ButtonScript>().playClick ();
			}

			// Redraw after every click so that button names, sprites, slots and prices match the
			// state just changed, ready for the next click's name dispatch.
			refreshGadgetsSlots ();
		}
	}



	/// <summary>
	/// Places a gadget into the first slot whose value is exactly 0, checking slots 1, 2 and 3 in
	/// order, and marks it equipped by writing 0 to gadgets[n-1]. Locked slots (-1) are skipped. It
	/// does not charge money or check ownership; callers do that.
	/// </summary>
	private void setSlot(int gadgetNumber){
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber-1] = 0;
			return;
		}

		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots [1] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber-1] = 0;
			return;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots [2] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber-1] = 0;
			return;
		}

		// No open empty slot is left, so slot 1's gadget is swapped out. Example: slots [2, 5,
		// -1], equip 4: removeSlot(2) clears slot 1, gadgets[1] becomes 1, slot 1 becomes 4 and
		// gadgets[3] becomes 0, giving [4, 5, -1]. If slot 1 is not above 0, nothing changes.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) {
			gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots [0];
			removeSlot (gadgetNumberRemove);
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumberRemove-1] = 1;
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber-1] = 0;
		}

	}

	/// <summary>
	/// Clears only the first slot holding this gadget number, back to 0 (open and empty), and
	/// returns. If no slot matches, nothing changes. gadgets is left alone, so callers set
	/// gadgets[n-1] to 1 themselves.
	/// </summary>
	private void removeSlot(int gadgetNumber){
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = 0;
			return;
		}

		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [1] = 0;
			return;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [2] = 0;
			return;
		}

	}

	/// <summary>
	/// Reset by Update at the start of every click, so the pressed flag never carries over from one
	/// click to the next.
	/// </summary>
	private void clearButtonGadgetsDown(){
		for(int i=0;i<6; i++){
			gadgetButtonDown [i] = 0;
		}
	}


	/// <summary>
	/// Redraws from the shared state in four passes: equip buttons for owned unequipped gadgets,
	/// the three slot views and the belt, remove buttons for gadgets in slots, then price labels.
	/// The remove pass runs after the equip pass, so it wins for any button both could touch. No
	/// pass renames a button back to buyGadgetN.
	/// </summary>
	private void refreshGadgetsSlots(){

		// gadgets[0] is 1 only for an owned gadget that is in no slot, so this gives the button
		// equip sprites and the name equipGadget1 that Update dispatches on.
		if (GlobalGameSettings.SharedInstance.gadgets [0] == 1) {
			buyGadget1Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget1Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			// Called only for the button hit in this click, after its sprites were replaced.
			if (gadgetButtonDown [0] == 1) {
				buyGadget1Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget1Button.name = "equipGadget1";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [1] == 1) {
			buyGadget2Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget2Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			if (gadgetButtonDown [1] == 1) {
				buyGadget2Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget2Button.name = "equipGadget2";
		}
		if (GlobalGameSettings.SharedInstance.gadgets [2] == 1) {
			buyGadget3Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget3Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			if (gadgetButtonDown [2] == 1) {
				buyGadget3Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget3Button.name = "equipGadget3";
		}

		if (GlobalGameSettings.SharedInstance.gadgets [3] == 1) {
			buyGadget4Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget4Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			if (gadgetButtonDown [3] == 1) {
				buyGadget4Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget4Button.name = "equipGadget4";
		}

		if (GlobalGameSettings.SharedInstance.gadgets [4] == 1) {
			buyGadget5Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget5Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			if (gadgetButtonDown [4] == 1) {
				buyGadget5Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget5Button.name = "equipGadget5";
		}

		if (GlobalGameSettings.SharedInstance.gadgets [5] == 1) {
			buyGadget6Button.GetComponent<ButtonScript> ().buttonUpSprite = equipGadget;
			buyGadget6Button.GetComponent<ButtonScript> ().buttonDownSprite = equipGadgetDown;

			if (gadgetButtonDown [5] == 1) {
				buyGadget6Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
			}

			buyGadget6Button.name = "equipGadget6";
		}


		// Slot 1 view: a value above 0 shows that gadget's sprite and the remove button; 0 shows
		// an open empty slot with the blank sprite and hides the remove button at y -20. A
		// negative value shows the locked frame with blank icon and badge.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) {
			tableGadget1.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [0]];
			gadgetSlot1.sprite = slotGadget;
			slotGadget1.sprite = tableGadget1.sprite;
			gadgetSlotNumber1.sprite = slotGadgetNumber1;
			gadgetSlotRemove1.localPosition = new Vector3 (0.3f, 0.28f, 0);
		} else {
			tableGadget1.sprite = gadgetsSprites [0];
			if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == 0) {
				gadgetSlot1.sprite = slotGadget;
				slotGadget1.sprite = tableGadget1.sprite;
				gadgetSlotNumber1.sprite = slotGadgetNumber1;
				gadgetSlotRemove1.localPosition = new Vector3 (0.3f, -20f, 0);
			} else {
				gadgetSlot1.sprite = slotGadgetEmpty;
				slotGadget1.sprite = gadgetsSprites [0];
				gadgetSlotNumber1.sprite = gadgetsSprites [0];
				gadgetSlotRemove1.localPosition = new Vector3 (0.3f, -20f, 0);
			}
		}

		// Slot 2 uses the same three cases. When it is open (value 0 or more), the belt is
		// switched to belt3 with its title.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] > 0) {
			tableGadget2.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [1]];
			gadgetSlot2.sprite = slotGadget;
			slotGadget2.sprite = tableGadget2.sprite;
			gadgetSlotNumber2.sprite = slotGadgetNumber2;
			gadgetSlotRemove2.localPosition = new Vector3 (0.3f, 0.28f, 0);

			belt.sprite = belt3;
			BeltTitleText.text = "Special Belt";

		} else {
			tableGadget2.sprite = gadgetsSprites [0];

			if(GlobalGameSettings.SharedInstance.gadgetSlots[1]==0){
				gadgetSlot2.sprite = slotGadget;
				slotGadget2.sprite = tableGadget2.sprite;
				gadgetSlotNumber2.sprite = slotGadgetNumber2;
				gadgetSlotRemove2.localPosition = new Vector3 (0.3f, -20f, 0);

				belt.sprite = belt3;
				BeltTitleText.text = "Special Belt";
			}else {
				gadgetSlot2.sprite = slotGadgetEmpty;
				slotGadget2.sprite = gadgetsSprites[0];
				gadgetSlotNumber2.sprite = gadgetsSprites[0];
				gadgetSlotRemove2.localPosition = new Vector3 (0.3f, -20f, 0);
			}
		}
		// Once slot 3 is open there is nothing left to buy, so the belt is moved to local y -20
		// and its title and description are cleared.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] > 0) {
			tableGadget3.sprite = gadgetsSprites [GlobalGameSettings.SharedInstance.gadgetSlots [2]];
			gadgetSlot3.sprite = slotGadget;
			slotGadget3.sprite = tableGadget3.sprite;
			gadgetSlotNumber3.sprite = slotGadgetNumber3;
			gadgetSlotRemove3.localPosition = new Vector3 (0.3f, 0.28f, 0);
			belt.transform.localPosition = new Vector3 (1.9f, -20f, 0f);
			BeltTitleText.text = "";
			BeltDescText.text = "";


		} else {
			tableGadget3.sprite = gadgetsSprites [0];



			if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == 0) {
				gadgetSlot3.sprite = slotGadget;
				slotGadget3.sprite = tableGadget3.sprite;
				gadgetSlotNumber3.sprite = slotGadgetNumber3;
				gadgetSlotRemove3.localPosition = new Vector3 (0.3f, -20f, 0);
				belt.transform.localPosition = new Vector3 (1.9f, -20f, 0f);
				BeltTitleText.text = "";
				BeltDescText.text = "";
			} else {
				gadgetSlot3.sprite = slotGadgetEmpty;
				slotGadget3.sprite = gadgetsSprites[0];
				gadgetSlotNumber3.sprite = gadgetsSprites[0];
				gadgetSlotRemove3.localPosition = new Vector3 (0.3f, -20f, 0);
			}

		}

		// Each slot holding gadget n turns button n into a remove button named removeGadgetn. The
		// checks are independent, so up to three buttons change in one pass.
		for (int i = 0; i < 3; i++) {
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 1) {
				buyGadget1Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget1Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [0] == 1) {
					buyGadget1Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget1Button.name = "removeGadget1";
			}

			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 2) {
				buyGadget2Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget2Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [1] == 1) {
					buyGadget2Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget2Button.name = "removeGadget2";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 3) {
				buyGadget3Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget3Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [2] == 1) {
					buyGadget3Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget3Button.name = "removeGadget3";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 4) {
				buyGadget4Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget4Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [3] == 1) {
					buyGadget4Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget4Button.name = "removeGadget4";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 5) {
				buyGadget5Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget5Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [4] == 1) {
					buyGadget5Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget5Button.name = "removeGadget5";
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots [i] == 6) {
				buyGadget6Button.GetComponent<ButtonScript> ().buttonUpSprite = removeGadget;
				buyGadget6Button.GetComponent<ButtonScript> ().buttonDownSprite = removeGadgetDown;

				if (gadgetButtonDown [5] == 1) {
					buyGadget6Button.GetComponent<ButtonScript> ().changeSpritesManual (false,true);
				}

				buyGadget6Button.name = "removeGadget6";
			}

		}
		// A price shows only while the button still carries its buy name, so owned gadgets never
		// show one. In france, gadgets 2 to 4 also need their level above 0, and gadgets 5 and 6
		// get no label here.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
			if (buyGadget1Button.name == "buyGadget1") {
				gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice [1].ToString ();
			}
			if (buyGadget2Button.name == "buyGadget2" && GlobalGameSettings.SharedInstance.levels[3]>0) {
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice [2].ToString ();
			}
			if (buyGadget3Button.name == "buyGadget3" && GlobalGameSettings.SharedInstance.levels [6] > 0) {
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice [3].ToString ();
			}

			if (buyGadget4Button.name == "buyGadget4" && GlobalGameSettings.SharedInstance.levels [10] > 0) {
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice [4].ToString ();
			}
		}

		// In russia, gadgets 1 to 4 always show their price while unbought. Gadget 5 needs
		// levels[4] above 0 and gadget 6 needs levels[10] above 0, matching the placeholder rules
		// in Start.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
			if (buyGadget1Button.name == "buyGadget1") {
				gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice [1].ToString ();
			}
			if (buyGadget2Button.name == "buyGadget2") {
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice [2].ToString ();
			}
			if (buyGadget3Button.name == "buyGadget3") {
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice [3].ToString ();
			}

			if (buyGadget4Button.name == "buyGadget4") {
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice [4].ToString ();
			}

			if (buyGadget5Button.name == "buyGadget5" && GlobalGameSettings.SharedInstance.levels [4] > 0) {
				gadgetPriceText5.text = GlobalGameSettings.SharedInstance.gadgetsPrice [5].ToString ();
			}

			if (buyGadget6Button.name == "buyGadget6" && GlobalGameSettings.SharedInstance.levels [10] > 0) {
				gadgetPriceText6.text = GlobalGameSettings.SharedInstance.gadgetsPrice [6].ToString ();
			}
		}

	}


	/// <summary>
	/// True only in the frame where the left mouse button goes down, so holding the button triggers
	/// one action.
	/// </summary>
	private bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// True only in the frame where the left mouse button is released.
	/// </summary>
	private bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// Screen position in pixels; Update converts it to world space with guiCamera.
	/// </summary>
	private Vector3 GetInputPosition()
	{
		return Input.mousePosition;
	}

}
