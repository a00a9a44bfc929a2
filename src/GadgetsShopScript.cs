/*
 * Runs a gadget shop screen: it buys and equips up to six gadgets into three belt slots, and it
 * buys the second and third slots. All persistent state lives in
 * GlobalGameSettings.SharedInstance. gadgetSlots holds three entries, where -1 means the slot is
 * not bought, 0 means empty and 1 to 6 is an equipped gadget number. gadgets[n-1] is 1 while
 * gadget n is owned but not equipped, gadgetsPrice[0] is the slot price and gadgetsPrice[n] is
 * gadget n's price. Start builds the screen from that state. Update then turns each click on a
 * named collider into a purchase, equip or removal, and calls refreshGadgetsSlots. That method
 * redraws everything and renames each gadget button, so the button's name becomes the action its
 * next click runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;
using UnityEngine.Analytics;

public class GadgetsShopScript : MonoBehaviour
{
    /// <summary>
    /// Result of the per-frame pointer raycast in Update; only its collider's name is read to pick
    /// the action.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// -1 sets every layer bit, so unless changed in the Inspector the raycast considers colliders
    /// on all layers.
    /// </summary>
    public LayerMask mask = -1;
    /// <summary>
    /// Pointer position converted to world space, with z forced to 0 before the 2D raycast.
    /// </summary>
    Vector3 inputPos;
    /// <summary>
    /// Camera used to convert the screen-space pointer position into world space.
    /// </summary>
    Camera guiCamera;
    Vector3 mousePos;
	void Start () 
	{
        // Every scene reference is looked up by exact object name. If a name is missing,
        // GameObject.Find returns null and the chained GetComponent call throws, which stops the
        // rest of Start.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        newGadgetWindow = GameObject.Find("newGadgetWindow").transform;
        newGadgetIcon = GameObject.Find("newGadgetIcon").GetComponent<SpriteRenderer>();
        tableGadget1 = GameObject.Find("tableGadget1").GetComponent<SpriteRenderer>();
        tableGadget2 = GameObject.Find("tableGadget2").GetComponent<SpriteRenderer>();
        tableGadget3 = GameObject.Find("tableGadget3").GetComponent<SpriteRenderer>();
        gadgetSlot1 = GameObject.Find("gadgetSlot1").GetComponent<SpriteRenderer>();
        gadgetSlot2 = GameObject.Find("gadgetSlot2").GetComponent<SpriteRenderer>();
        gadgetSlot3 = GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer>();
        slotGadget1 = GameObject.Find("slotGadget1").GetComponent<SpriteRenderer>();
        slotGadget2 = GameObject.Find("slotGadget2").GetComponent<SpriteRenderer>();
        slotGadget3 = GameObject.Find("slotGadget3").GetComponent<SpriteRenderer>();
        gadgetSlotNumber1 = GameObject.Find("gadgetSlotNumber1").GetComponent<SpriteRenderer>();
        gadgetSlotNumber2 = GameObject.Find("gadgetSlotNumber2").GetComponent<SpriteRenderer>();
        gadgetSlotNumber3 = GameObject.Find("gadgetSlotNumber3").GetComponent<SpriteRenderer>();
        gadgetSlotRemove1 = GameObject.Find("gadgetSlotRemove1").transform;
        gadgetSlotRemove2 = GameObject.Find("gadgetSlotRemove2").transform;
        gadgetSlotRemove3 = GameObject.Find("gadgetSlotRemove3").transform;
        BeltTitleText = GameObject.Find("BeltTitleText").GetComponent<Text>();
        BeltDescText = GameObject.Find("BeltDescText").GetComponent<Text>();
        belt = GameObject.Find("belt").GetComponent<SpriteRenderer>();
        gadgetPlate1 = GameObject.Find("gadgetPlate1").GetComponent<SpriteRenderer>();
        gadgetPlate2 = GameObject.Find("gadgetPlate2").GetComponent<SpriteRenderer>();
        gadgetPlate3 = GameObject.Find("gadgetPlate3").GetComponent<SpriteRenderer>();
        gadgetPlate4 = GameObject.Find("gadgetPlate4").GetComponent<SpriteRenderer>();
        gadgetPlate5 = GameObject.Find("gadgetPlate5").GetComponent<SpriteRenderer>();
        gadgetPlate6 = GameObject.Find("gadgetPlate6").GetComponent<SpriteRenderer>();
        buyGadget1Button = GameObject.Find("buyGadget1");
        buyGadget2Button = GameObject.Find("buyGadget2");
        buyGadget3Button = GameObject.Find("buyGadget3");
        buyGadget4Button = GameObject.Find("buyGadget4");
        buyGadget5Button = GameObject.Find("buyGadget5");
        buyGadget6Button = GameObject.Find("buyGadget6");
        gadgetPriceText1 = GameObject.Find("gadgetPriceText1").GetComponent<Text>();
        gadgetPriceText2 = GameObject.Find("gadgetPriceText2").GetComponent<Text>();
        gadgetPriceText3 = GameObject.Find("gadgetPriceText3").GetComponent<Text>();
        gadgetPriceText4 = GameObject.Find("gadgetPriceText4").GetComponent<Text>();
        gadgetPriceText5 = GameObject.Find("gadgetPriceText5").GetComponent<Text>();
        gadgetPriceText6 = GameObject.Find("gadgetPriceText6").GetComponent<Text>();
        beltPriceText = GameObject.Find("beltPriceText").GetComponent<Text>();
        NewGadgetWindowText = GameObject.Find("NewGadgetWindowText").GetComponent<Text>();
        // Cleared here so that the text stays empty unless one of the first-open blocks below sets
        // a gadget name.
        NewGadgetWindowText.text = "";

        // Once the second belt slot is bought (value 0 or a gadget number), the slot price becomes
        // the fixed gadgetSlotPrice. Before that, whatever gadgetsPrice[0] already holds is
        // charged.
        if (GlobalGameSettings.SharedInstance.gadgetSlots[1] >= 0)
        {
            GlobalGameSettings.SharedInstance.gadgetsPrice[0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
        }
        // The belt price label is only filled while the third slot is still unbought; after that
        // nothing is left to sell.
        if (GlobalGameSettings.SharedInstance.gadgetSlots[2] < 0)
        {
            beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
        }
        // First refresh sets button names, sprites and price labels from the saved state. The
        // first-open blocks below can then blank a price label and equip a granted gadget, and the
        // second refresh at the end of Start redraws the result.
        refreshGadgetsSlots();
        // MoneyCounter is only used by Update, so it is fetched after the first refresh.
        MoneyCounter = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();

        // firstOpenGadget[i] is 0 until the new-gadget window has been shown once for gadget i+1.
        // Setting it to 1 makes this a one-time popup.
        if (GlobalGameSettings.SharedInstance.firstOpenGadget[0] == 0)
        {
            // Moves the main buttons down to y = -20 and the window to the origin, so the popup
            // replaces the main controls. The three Destroy calls remove the title objects that
            // belong to the other gadgets.
            GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
            GlobalGameSettings.SharedInstance.firstOpenGadget[0] = 1;
            newGadgetWindow.position = new Vector3(0, 0, 0);
            newGadgetIcon.sprite = newGadgetsSprites[0];
            NewGadgetWindowText.text = "Master key";
            Destroy(GameObject.Find("photoTitle"));
            Destroy(GameObject.Find("boxTitle"));
            Destroy(GameObject.Find("shockerTitle"));
        }
        // A zero in levels[3] keeps gadget 2 locked. Its buy button is moved down to y = -60, and
        // its plate shows the empty plate, the newItem sprite and "New Item" text.
        if (GlobalGameSettings.SharedInstance.levels[3] == 0)
        {
            buyGadget2Button.transform.position = new Vector3(-0.05f, -60f, 0);
            gadgetPlate2.sprite = gadgetPlateEmpty;
            GameObject.Find("pgadget2").GetComponent<SpriteRenderer>().sprite = newItem;
            GameObject.Find("GadgetTitleText2").GetComponent<Text>().text = "New Item";
            GameObject.Find("GadgetDescText2").GetComponent<Text>().text = "Not available yet";
            // Marks that a "New Item" teaser is on screen. Later locked gadgets check this flag,
            // so only the first locked gadget gets the teaser.
            firstGadgetNewItem = true;
        }
        else
        {
            // Gadget 2 is unlocked, so its info text is cleared.
            GameObject.Find("g2textInfo").GetComponent<Text>().text = "";
            if (GlobalGameSettings.SharedInstance.firstOpenGadget[1] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.firstOpenGadget[1] = 1;
                newGadgetWindow.position = new Vector3(0, 0, 0);
                newGadgetIcon.sprite = newGadgetsSprites[1];
                NewGadgetWindowText.text = "Instant Photo";
                Destroy(GameObject.Find("lockpickTitle"));
                Destroy(GameObject.Find("boxTitle"));
                Destroy(GameObject.Find("shockerTitle"));
                // Gadget 2 is given free only while levels[3] is below 2. For example, with
                // levels[3] = 1 the price label is blanked, the gadget is marked owned and
                // setSlot(2) equips it. With levels[3] = 3 nothing is granted and the gadget stays
                // on sale at gadgetsPrice[2].
                if (GlobalGameSettings.SharedInstance.levels[3] < 2)
                {
                    gadgetPriceText2.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[1] = 1;
                    setSlot(2);
                }
            }
        }
        if (GlobalGameSettings.SharedInstance.levels[6] == 0)
        {
            buyGadget3Button.transform.position = new Vector3(2.76f, -60f, 0);
            // If gadget 2 already shows the teaser, this locked gadget is blanked and its plate
            // destroyed instead of showing a second teaser.
            if (!firstGadgetNewItem)
            {
                gadgetPlate3.sprite = gadgetPlateEmpty;
                GameObject.Find("pgadget3").GetComponent<SpriteRenderer>().sprite = newItem;
                GameObject.Find("GadgetTitleText3").GetComponent<Text>().text = "New Item";
                GameObject.Find("GadgetDescText3").GetComponent<Text>().text = "Not available yet";
                firstGadgetNewItem = true;
            }
            else
            {
                GameObject.Find("GadgetTitleText3").GetComponent<Text>().text = "";
                GameObject.Find("GadgetDescText3").GetComponent<Text>().text = "";
                GameObject.Find("g3textInfo").GetComponent<Text>().text = "";
                Destroy(GameObject.Find("gadgetPlate3"));
            }
        }
        else
        {
            GameObject.Find("g3textInfo").GetComponent<Text>().text = "";
            // Same one-time popup and free grant as gadget 2, keyed on firstOpenGadget[2] and
            // levels[6]. A popup set by an earlier block in this method is overwritten here.
            if (GlobalGameSettings.SharedInstance.firstOpenGadget[2] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.firstOpenGadget[2] = 1;
                newGadgetWindow.position = new Vector3(0, 0, 0);
                newGadgetIcon.sprite = newGadgetsSprites[2];
                NewGadgetWindowText.text = "Box";
                Destroy(GameObject.Find("lockpickTitle"));
                Destroy(GameObject.Find("photoTitle"));
                Destroy(GameObject.Find("shockerTitle"));
                if (GlobalGameSettings.SharedInstance.levels[6] < 2)
                {
                    gadgetPriceText3.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[2] = 1;
                    setSlot(3);
                }
            }
        }

        // When gadget 4 is locked, plate 5 is always destroyed. If gadget 4 is the first teaser,
        // only plate 5 goes. If an earlier gadget already holds the teaser, plates 4 and 5 are
        // both blanked and destroyed.
        if (GlobalGameSettings.SharedInstance.levels[10] == 0)
        {
            buyGadget4Button.transform.position = new Vector3(-2.9f, -60f, 0);
            if (!firstGadgetNewItem)
            {
                gadgetPlate4.sprite = gadgetPlateEmpty;
                GameObject.Find("pgadget4").GetComponent<SpriteRenderer>().sprite = newItem;
                GameObject.Find("GadgetTitleText4").GetComponent<Text>().text = "New Item";
                GameObject.Find("GadgetDescText4").GetComponent<Text>().text = "Not available yet";
                firstGadgetNewItem = true;
                GameObject.Find("g5textInfo").GetComponent<Text>().text = "";
                Destroy(GameObject.Find("gadgetPlate5"));
            }
            else
            {
                GameObject.Find("GadgetTitleText4").GetComponent<Text>().text = "";
                GameObject.Find("GadgetDescText4").GetComponent<Text>().text = "";
                GameObject.Find("g4textInfo").GetComponent<Text>().text = "";
                Destroy(GameObject.Find("gadgetPlate4"));
                GameObject.Find("GadgetTitleText5").GetComponent<Text>().text = "";
                GameObject.Find("GadgetDescText5").GetComponent<Text>().text = "";
                GameObject.Find("g5textInfo").GetComponent<Text>().text = "";
                Destroy(GameObject.Find("gadgetPlate5"));
            }
        }
        else
        {
            GameObject.Find("g4textInfo").GetComponent<Text>().text = "";
            // One-time popup and free grant for gadget 4, keyed on firstOpenGadget[3] and
            // levels[10].
            if (GlobalGameSettings.SharedInstance.firstOpenGadget[3] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.firstOpenGadget[3] = 1;
                newGadgetWindow.position = new Vector3(0, 0, 0);
                newGadgetIcon.sprite = newGadgetsSprites[3];
                NewGadgetWindowText.text = "Stun gun";
                Destroy(GameObject.Find("lockpickTitle"));
                Destroy(GameObject.Find("photoTitle"));
                Destroy(GameObject.Find("boxTitle"));
                if (GlobalGameSettings.SharedInstance.levels[10] < 2)
                {
                    gadgetPriceText4.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[3] = 1;
                    setSlot(4);
                }
            }
            // With gadget 4 unlocked, plate 5 becomes the "New Item" teaser. This does not check
            // firstGadgetNewItem, so it can appear next to an earlier teaser.
            gadgetPlate5.sprite = gadgetPlateEmpty;
            GameObject.Find("pgadget5").GetComponent<SpriteRenderer>().sprite = newItem;
            GameObject.Find("GadgetTitleText5").GetComponent<Text>().text = "New Item";
            GameObject.Find("GadgetDescText5").GetComponent<Text>().text = "Not available yet";
        }
        // Plate 6 is destroyed in every case, so gadget 6 never has a plate on this screen.
        Destroy(GameObject.Find("gadgetPlate6"));
        // Second refresh, so grants made by setSlot above show up as filled slots and remove
        // buttons.
        refreshGadgetsSlots();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney + 5000;
            MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
        }
        // Screen-space mouse position, converted through guiCamera into world space.
        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;

        // The direction is zero, so the cast only finds colliders at the pointer position itself.
        // The mask limits which layers count.
        hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, mask);
        // Input is handled only on the frame the left button goes down and only if something was
        // hit. Holding the button does not repeat the action.
        if (HasInput() && hit.collider != null)
        {
            // Clears all six pressed flags before the branches below set the one for the clicked
            // gadget. refreshGadgetsSlots reads these flags to pick which button gets
            // changeSpritesManual.
            clearButtonGadgetsDown();
            // Buys the next belt slot. The test is a strict greater-than. With price 1000, money
            // of 1200 leaves 200 > 0 and buys, while money of exactly 1000 leaves 0 and opens the
            // rewarded video popup instead.
            if (hit.collider.name == "buySlot")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[0]) > 0)
                {
                    // Slots are unlocked in order: the second slot first, then the third.
                    // Unlocking the third clears the belt price label because no slot is left to
                    // sell.
                    if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == -1)
                    {
                        GlobalGameSettings.SharedInstance.gadgetSlots[1] = 0;
                    }
                    else if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == -1)
                    {
                        GlobalGameSettings.SharedInstance.gadgetSlots[2] = 0;
                        beltPriceText.text = "";
                    }
                    // The spend is reported to GameAnalytics as a money sink before it is
                    // subtracted, using the price that was just checked.
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[0], "Gadget", "slot");
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[0];
                    MoneyCounter.refreshTotalMoney();
                    // If the third slot is still locked, the next purchase is priced at
                    // gadgetSlotPrice and the label shows it.
                    if (GlobalGameSettings.SharedInstance.gadgetSlots[2] < 0)
                    {
                        GlobalGameSettings.SharedInstance.gadgetsPrice[0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
                        beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
                    }
                }
                else
                {
                    // Not enough money: the rewarded video popup on the BobRoomInputManagerScript
                    // set in the Inspector opens instead of a purchase.
                    bobRoom.ShowRewardedVideoPopup();
                }


            }
            // Gadget n always uses gadgetsPrice[n], gadgets[n-1] and gadgetButtonDown[n-1]. Here
            // the test is >= 0, so exact money buys: money 300 with price 300 leaves 0 and
            // succeeds.
            if (hit.collider.name == "buyGadget1")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[1]) >= 0)
                {
                    gadgetPriceText1.text = "";
                    // The gadget is marked owned-unequipped first. setSlot then equips it into the
                    // first empty slot and sets the flag back to 0. If no slot is empty, setSlot
                    // swaps out the gadget in the first slot.
                    GlobalGameSettings.SharedInstance.gadgets[0] = 1;
                    setSlot(1);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[1];
                    MoneyCounter.refreshTotalMoney();
                    // Unity Analytics receives an item_bought event with name, type and price,
                    // next to the GameAnalytics design and resource events below.
                    Analytics.CustomEvent("item_bought", new Dictionary<string, object>
                        {
                            { "item_name", "Master key" },
                            { "item_type", "gadget" },
                            { "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[1] }
                        });
                    GameAnalytics.NewDesignEvent("BuyGadget:France:Masterkey");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[1], "Gadget", "MasterKey");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                // Set whether or not the purchase went through, so the refresh gives this button
                // its pressed look.
                gadgetButtonDown[0] = 1;
            }
            else if (hit.collider.name == "removeGadget1")
            {
                // Takes the gadget out of its slot and marks it owned-unequipped again, so the
                // refresh turns this button back into an equip button.
                removeSlot(1);
                GlobalGameSettings.SharedInstance.gadgets[0] = 1;
                gadgetButtonDown[0] = 1;
            }
            else if (hit.collider.name == "equipGadget1")
            {
                // Equips an owned gadget. setSlot sets gadgets[0] back to 0, and the refresh
                // renames the button to removeGadget1.
                setSlot(1);
                gadgetButtonDown[0] = 1;
            }
            // Same buy, remove and equip flow as gadget 1, using gadgetsPrice[2], gadgets[1] and
            // gadgetButtonDown[1].
            if (hit.collider.name == "buyGadget2")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[2]) >= 0)
                {
                    gadgetPriceText2.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[1] = 1;
                    setSlot(2);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[2];
                    MoneyCounter.refreshTotalMoney();
                    Analytics.CustomEvent("item_bought", new Dictionary<string, object>
                        {
                            { "item_name", "Instant photo" },
                            { "item_type", "gadget" },
                            { "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[2] }
                        });
                    GameAnalytics.NewDesignEvent("BuyGadget:France:InstantPhoto");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[2], "Gadget", "InstantPhoto");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                gadgetButtonDown[1] = 1;
            }
            else if (hit.collider.name == "removeGadget2")
            {
                removeSlot(2);
                GlobalGameSettings.SharedInstance.gadgets[1] = 1;
                gadgetButtonDown[1] = 1;
            }
            else if (hit.collider.name == "equipGadget2")
            {
                setSlot(2);
                gadgetButtonDown[1] = 1;
            }

            // Gadget 3 flow, using gadgetsPrice[3], gadgets[2] and gadgetButtonDown[2].
            if (hit.collider.name == "buyGadget3")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[3]) >= 0)
                {
                    gadgetPriceText3.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[2] = 1;
                    setSlot(3);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[3];
                    MoneyCounter.refreshTotalMoney();
                    Analytics.CustomEvent("item_bought", new Dictionary<string, object>
                        {
                            { "item_name", "Box" },
                            { "item_type", "gadget" },
                            { "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[3] }
                        });
                    GameAnalytics.NewDesignEvent("BuyGadget:France:Box");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[3], "Gadget", "Box");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                gadgetButtonDown[2] = 1;
            }
            else if (hit.collider.name == "removeGadget3")
            {
                removeSlot(3);
                GlobalGameSettings.SharedInstance.gadgets[2] = 1;
                gadgetButtonDown[2] = 1;
            }
            else if (hit.collider.name == "equipGadget3")
            {
                setSlot(3);
                gadgetButtonDown[2] = 1;
            }

            // Gadget 4 flow, using gadgetsPrice[4], gadgets[3] and gadgetButtonDown[3].
            if (hit.collider.name == "buyGadget4")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[4]) >= 0)
                {
                    gadgetPriceText4.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[3] = 1;
                    setSlot(4);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[4];
                    MoneyCounter.refreshTotalMoney();
                    Analytics.CustomEvent("item_bought", new Dictionary<string, object>
                        {
                            { "item_name", "Stun gun" },
                            { "item_type", "gadget" },
                            { "item_price", GlobalGameSettings.SharedInstance.gadgetsPrice[4] }
                        });
                    GameAnalytics.NewDesignEvent("BuyGadget:France:StunGun");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[4], "Gadget", "StunGun");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                gadgetButtonDown[3] = 1;
            }
            else if (hit.collider.name == "removeGadget4")
            {
                removeSlot(4);
                GlobalGameSettings.SharedInstance.gadgets[3] = 1;
                gadgetButtonDown[3] = 1;
            }
            else if (hit.collider.name == "equipGadget4")
            {
                setSlot(4);
                gadgetButtonDown[3] = 1;
            }

            // Gadget 5 flow, using gadgetsPrice[5], gadgets[4] and gadgetButtonDown[4]. Only
            // GameAnalytics events are sent for this purchase.
            if (hit.collider.name == "buyGadget5")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[5]) >= 0)
                {
                    gadgetPriceText5.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[4] = 1;
                    setSlot(5);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[5];
                    MoneyCounter.refreshTotalMoney();
                    GameAnalytics.NewDesignEvent("BuyGadget:France:Umbrella");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[5], "Gadget", "Umbrella");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                gadgetButtonDown[4] = 1;
            }
            else if (hit.collider.name == "removeGadget5")
            {
                removeSlot(5);
                GlobalGameSettings.SharedInstance.gadgets[4] = 1;
                gadgetButtonDown[4] = 1;
            }
            else if (hit.collider.name == "equipGadget5")
            {
                setSlot(5);
                gadgetButtonDown[4] = 1;
            }

            // Gadget 6 flow, using gadgetsPrice[6], gadgets[5] and gadgetButtonDown[5]. Only
            // GameAnalytics events are sent for this purchase.
            if (hit.collider.name == "buyGadget6")
            {
                if ((GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[6]) >= 0)
                {
                    gadgetPriceText6.text = "";
                    GlobalGameSettings.SharedInstance.gadgets[5] = 1;
                    setSlot(6);
                    GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[6];
                    MoneyCounter.refreshTotalMoney();
                    GameAnalytics.NewDesignEvent("BuyGadget:France:Taser");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.gadgetsPrice[6], "Gadget", "Taser");
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
                gadgetButtonDown[5] = 1;
            }
            else if (hit.collider.name == "removeGadget6")
            {
                removeSlot(6);
                GlobalGameSettings.SharedInstance.gadgets[5] = 1;
                gadgetButtonDown[5] = 1;
            }
            else if (hit.collider.name == "equipGadget6")
            {
                setSlot(6);
                gadgetButtonDown[5] = 1;
            }

            // The remove button on belt slot k reads which gadget sits in that slot, clears the
            // slot and marks the gadget owned-unequipped. refreshGadgetsSlots puts these buttons
            // at y = 0.28 only while their slot holds a gadget, and at y = -20 otherwise.
            if (hit.collider.name == "gadgetSlotRemove1")
            {
                // gadgetNumberRemove is a shared field, so it must be read here, before removeSlot
                // sets the slot to 0.
                gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[0];
                removeSlot(gadgetNumberRemove);
                GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove - 1] = 1;
            }
            if (hit.collider.name == "gadgetSlotRemove2")
            {
                gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[1];
                removeSlot(gadgetNumberRemove);
                GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove - 1] = 1;

                // Plays the click sound through the button's ButtonScript after the removal.
                gadgetSlotRemove2.GetComponent<ButtonScript>().playClick();
            }
            if (hit.collider.name == "gadgetSlotRemove3")
            {
                gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[2];
                removeSlot(gadgetNumberRemove);
                GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove - 1] = 1;
                gadgetSlotRemove3.GetComponent<ButtonScript>().playClick();
            }
            // Runs after every hit, even on a collider no branch matched, so sprites, names and
            // labels always reflect the state changed above.
            refreshGadgetsSlots();

        }
    }
        
    /// <summary>
    /// Places gadgetNumber (1 to 6) into the first slot whose value is exactly 0. Unbought slots
    /// (-1) are skipped. The gadget's gadgets flag drops to 0 to mark it equipped. With no empty
    /// slot and a gadget in slot 1, that gadget is swapped out. For example, slots {2, 4, -1} with
    /// setSlot(1) become {1, 4, -1}, with gadgets[1] = 1 and gadgets[0] = 0. If slot 1 holds 0 or
    /// less, nothing changes.
    /// </summary>
    private void setSlot(int gadgetNumber)
    {
        if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
            GlobalGameSettings.SharedInstance.gadgets[gadgetNumber-1] = 0;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[1] = gadgetNumber;
            GlobalGameSettings.SharedInstance.gadgets[gadgetNumber - 1] = 0;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[2] = gadgetNumber;
            GlobalGameSettings.SharedInstance.gadgets[gadgetNumber - 1] = 0;
        }
        else
        {
            // Slot 1 is the only one ever displaced when the belt is full. The displaced gadget
            // goes back to owned-unequipped so its button shows equip again.
            if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
            {
                gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[0];
                removeSlot(gadgetNumberRemove);
                GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove - 1] = 1;
                GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
                GlobalGameSettings.SharedInstance.gadgets[gadgetNumber - 1] = 0;
            }
        }
    }
    /// <summary>
    /// Clears the first of the three slots that holds gadgetNumber, setting it to 0 so it stays
    /// bought but empty. If no slot matches, nothing changes. Callers set the gadgets flag
    /// themselves afterwards.
    /// </summary>
    private void removeSlot(int gadgetNumber)
    {
        if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == gadgetNumber)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[0] = 0;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == gadgetNumber)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[1] = 0;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == gadgetNumber)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[2] = 0;
        }

    }
    /// <summary>
    /// Resets all six per-gadget pressed flags. The loop bound 6 matches the array length.
    /// </summary>
    private void clearButtonGadgetsDown()
    {
        for (int i = 0; i < 6; i++)
        {
            gadgetButtonDown[i] = 0;
        }
    }

    /// <summary>
    /// Redraws the screen in a fixed order: the equip pass, the slot visuals, the remove pass, then
    /// the price labels. The remove pass runs after the equip pass, so an equipped gadget ends up
    /// named removeGadgetN. A gadget that is neither owned-unequipped nor in a slot keeps its
    /// current name, which stays buyGadgetN until it is first bought.
    /// </summary>
    private void refreshGadgetsSlots()
    {
        // An owned-unequipped gadget gets the equip sprites and the name equipGadget1, which
        // routes its next click to the equip branch in Update.
        if (GlobalGameSettings.SharedInstance.gadgets[0] == 1)
        {
            buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            // Only the button clicked this frame gets changeSpritesManual(false, true), after its
            // up and down sprites were replaced.
            if (gadgetButtonDown[0]==1)
            {
                buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }
            buyGadget1Button.name = "equipGadget1";
        }
        if (GlobalGameSettings.SharedInstance.gadgets[1] == 1)
        {
            buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            if (gadgetButtonDown[1] == 1)
            {
                buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }

            buyGadget2Button.name = "equipGadget2";
        }

        if (GlobalGameSettings.SharedInstance.gadgets[2] == 1)
        {
            buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            if (gadgetButtonDown[2] == 1)
            {
                buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }
            buyGadget3Button.name = "equipGadget3";
        }
        if (GlobalGameSettings.SharedInstance.gadgets[3] == 1)
        {
            buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            if (gadgetButtonDown[3] == 1)
            {
                buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }
            buyGadget4Button.name = "equipGadget4";
        }
        if (GlobalGameSettings.SharedInstance.gadgets[4] == 1)
        {
            buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            if (gadgetButtonDown[4] == 1)
            {
                buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }
            buyGadget5Button.name = "equipGadget5";
        }
        if (GlobalGameSettings.SharedInstance.gadgets[5] == 1)
        {
            buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
            buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
            if (gadgetButtonDown[5] == 1)
            {
                buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
            }
            buyGadget6Button.name = "equipGadget6";
        }

        // For each slot, a value above 0 shows that gadget's sprite from gadgetsSprites and moves
        // the remove button to y = 0.28. A value of 0 shows the empty-slot look, using
        // gadgetsSprites[0] as the no-gadget image. A value of -1 shows slotGadgetEmpty and blanks
        // the number sprite. gadgetsSprites therefore needs an entry for every gadget number that
        // can be placed in a slot.
        if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
        {
            tableGadget1.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[0]];
            gadgetSlot1.sprite = slotGadget;
            slotGadget1.sprite = tableGadget1.sprite;
            gadgetSlotNumber1.sprite = slotGadgetNumber1;
            // y = 0.28 is the visible position of the slot's remove button, and y = -20 moves it
            // away when the slot has nothing to remove.
            gadgetSlotRemove1.localPosition = new Vector3(0.3f, 0.28f, 0);
        }
        else
        {
            tableGadget1.sprite = gadgetsSprites[0];
            if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 0)
            {
                gadgetSlot1.sprite = slotGadget;
                slotGadget1.sprite = tableGadget1.sprite;
                gadgetSlotNumber1.sprite = slotGadgetNumber1;
                gadgetSlotRemove1.localPosition = new Vector3(0.3f, -20f, 0);
            }
            else
            {
                // Unbought slot: the empty-slot frame is shown, and gadgetsSprites[0] replaces
                // both the gadget and the slot number images.
                gadgetSlot1.sprite = slotGadgetEmpty;
                slotGadget1.sprite = gadgetsSprites[0];
                gadgetSlotNumber1.sprite = gadgetsSprites[0];
                gadgetSlotRemove1.localPosition = new Vector3(0.3f, -20f, 0);
            }
        }
        if (GlobalGameSettings.SharedInstance.gadgetSlots[1] > 0)
        {
            tableGadget2.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[1]];
            gadgetSlot2.sprite = slotGadget;
            slotGadget2.sprite = tableGadget2.sprite;
            gadgetSlotNumber2.sprite = slotGadgetNumber2;
            gadgetSlotRemove2.localPosition = new Vector3(0.3f, 0.28f, 0);
            // Once the second slot is bought (0 or a gadget), the belt switches to the belt3
            // sprite and the "Special Belt" title.
            belt.sprite = belt3;
            BeltTitleText.text = "Special Belt";
        }
        else
        {
            tableGadget2.sprite = gadgetsSprites[0];
            if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == 0)
            {
                gadgetSlot2.sprite = slotGadget;
                slotGadget2.sprite = tableGadget2.sprite;
                gadgetSlotNumber2.sprite = slotGadgetNumber2;
                gadgetSlotRemove2.localPosition = new Vector3(0.3f, -20f, 0);
                belt.sprite = belt3;
                BeltTitleText.text = "Special Belt";
            }
            else
            {
                gadgetSlot2.sprite = slotGadgetEmpty;
                slotGadget2.sprite = gadgetsSprites[0];
                gadgetSlotNumber2.sprite = gadgetsSprites[0];
                gadgetSlotRemove2.localPosition = new Vector3(0.3f, -20f, 0);
            }
        }
        if (GlobalGameSettings.SharedInstance.gadgetSlots[2] > 0)
        {
            tableGadget3.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[2]];
            gadgetSlot3.sprite = slotGadget;
            slotGadget3.sprite = tableGadget3.sprite;
            gadgetSlotNumber3.sprite = slotGadgetNumber3;
            gadgetSlotRemove3.localPosition = new Vector3(0.3f, 0.28f, 0);

            // Once the third slot is bought, the belt offer is moved down to y = -20 and its texts
            // are cleared, because no slot is left to buy.
            belt.transform.localPosition = new Vector3(1.9f, -20f, 0);
            BeltTitleText.text = "";
            BeltDescText.text = "";
        }
        else
        {
            tableGadget3.sprite = gadgetsSprites[0];
            if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 0)
            {
                gadgetSlot3.sprite = slotGadget;
                slotGadget3.sprite = tableGadget3.sprite;
                gadgetSlotNumber3.sprite = slotGadgetNumber3;
                gadgetSlotRemove3.localPosition = new Vector3(0.3f, -20f, 0);
                belt.transform.localPosition = new Vector3(1.9f, -20f, 0);
                BeltTitleText.text = "";
                BeltDescText.text = "";
            }
            else
            {
                gadgetSlot3.sprite = slotGadgetEmpty;
                slotGadget3.sprite = gadgetsSprites[0];
                gadgetSlotNumber3.sprite = gadgetsSprites[0];
                gadgetSlotRemove3.localPosition = new Vector3(0.3f, -20f, 0);
            }
        }

        // Checks all three slots for every gadget number. Any gadget found in a slot gets the
        // remove sprites and the name removeGadgetN, overriding the equip name from the pass
        // above.
        for (int i=0; i<3; i++)
        {
            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 1)
            {
                buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[0] == 1)
                {
                    buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }

                buyGadget1Button.name = "removeGadget1";
            }
            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 2)
            {
                buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[1] == 1)
                {
                    buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }
                buyGadget2Button.name = "removeGadget2";
            }

            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 3)
            {
                buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[2] == 1)
                {
                    buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }
                buyGadget3Button.name = "removeGadget3";
            }

            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 4)
            {
                buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[3] == 1)
                {
                    buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }
                buyGadget4Button.name = "removeGadget4";
            }

            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 5)
            {
                buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[4] == 1)
                {
                    buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }
                buyGadget5Button.name = "removeGadget5";
            }

            if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 6)
            {
                buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
                buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
                if (gadgetButtonDown[5] == 1)
                {
                    buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
                }
                buyGadget6Button.name = "removeGadget6";
            }

        }
        // A price label is filled only while its button is still named buyGadgetN, meaning not yet
        // bought. Gadgets 2 to 4 also need their levels value above 0, so locked gadgets show no
        // price. Labels 5 and 6 are not set here.
        if (buyGadget1Button.name == "buyGadget1")
        {
            gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice[1].ToString();
        }

        if ((buyGadget2Button.name == "buyGadget2") && (GlobalGameSettings.SharedInstance.levels[3]>0))
        {
            gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice[2].ToString();
        }
        if ((buyGadget3Button.name == "buyGadget3") && (GlobalGameSettings.SharedInstance.levels[6]>0))
        {
            gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice[3].ToString();
        }
        if ((buyGadget4Button.name == "buyGadget4") && (GlobalGameSettings.SharedInstance.levels[10]>0))
        {
            gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice[4].ToString();
        }
    }

    private bool HasInput()
    {
        // True only on the frame the left mouse button goes down.
        return Input.GetMouseButtonDown(0);
    }
    private bool InputReleased()
    {
        return Input.GetMouseButtonUp(0);
    }
    private Vector3 GetInputPosition()
    {
        // Screen-space pointer position in pixels; Update converts it with guiCamera.
        return Input.mousePosition;
    }
    /// <summary>
    /// Indexed by gadget number: index 0 is the blank image used for empty or unbought slots, and
    /// index n is gadget n as drawn on the table and in its slot.
    /// </summary>
    public List<Sprite> gadgetsSprites = new List<Sprite>(0);
    /// <summary>
    /// Popup icons for the one-time new-gadget window, indexed 0 to 3 for gadgets 1 to 4.
    /// </summary>
    public List<Sprite> newGadgetsSprites = new List<Sprite>(0);
    /// <summary>
    /// slotGadget frames a bought slot and slotGadgetEmpty frames an unbought one. The three number
    /// sprites label the three slots.
    /// </summary>
    public Sprite slotGadget;
    public Sprite slotGadgetEmpty;
    public Sprite slotGadgetNumber1;
    public Sprite slotGadgetNumber2;
    public Sprite slotGadgetNumber3;
    /// <summary>
    /// Up and down sprite pairs swapped onto a gadget button when it changes between its equip and
    /// remove roles.
    /// </summary>
    public Sprite equipGadget;
    public Sprite equipGadgetDown;
    public Sprite removeGadget;
    public Sprite removeGadgetDown;
    public Sprite gadgetPlate;
    /// <summary>
    /// Plate sprite and newItem sprite used by Start for the "New Item" teaser on a locked gadget.
    /// </summary>
    public Sprite gadgetPlateEmpty;
    /// <summary>
    /// Belt sprite shown once the second slot is bought.
    /// </summary>
    public Sprite belt3;
    public Sprite newItem;

    Text BeltTitleText;
    Text BeltDescText;
    /// <summary>
    /// The tableGadget, gadgetSlot, slotGadget and gadgetSlotNumber renderers come in sets of
    /// three, one per belt slot. Start fills them by name and refreshGadgetsSlots redraws them.
    /// </summary>
    SpriteRenderer tableGadget1;
    SpriteRenderer tableGadget2;
    SpriteRenderer tableGadget3;
    SpriteRenderer gadgetSlot1;
    SpriteRenderer gadgetSlot2;
    SpriteRenderer gadgetSlot3;
    SpriteRenderer slotGadget1;
    SpriteRenderer slotGadget2;
    SpriteRenderer slotGadget3;
    SpriteRenderer gadgetSlotNumber1;
    SpriteRenderer gadgetSlotNumber2;
    SpriteRenderer gadgetSlotNumber3;
    /// <summary>
    /// Remove buttons of the three slots. They are moved between y = 0.28 and y = -20 rather than
    /// being disabled.
    /// </summary>
    Transform gadgetSlotRemove1;
    Transform gadgetSlotRemove2;
    Transform gadgetSlotRemove3;
    SpriteRenderer belt;

    SpriteRenderer gadgetPlate1;
    SpriteRenderer gadgetPlate2;
    SpriteRenderer gadgetPlate3;
    SpriteRenderer gadgetPlate4;
    SpriteRenderer gadgetPlate5;
    SpriteRenderer gadgetPlate6;

    /// <summary>
    /// The six gadget buttons. Their names are rewritten between buyGadgetN, equipGadgetN and
    /// removeGadgetN, and Update dispatches on those names.
    /// </summary>
    GameObject buyGadget1Button;
    GameObject buyGadget2Button;
    GameObject buyGadget3Button;
    GameObject buyGadget4Button;
    GameObject buyGadget5Button;
    GameObject buyGadget6Button;

    Text gadgetPriceText1;
    Text gadgetPriceText2;
    Text gadgetPriceText3;
    Text gadgetPriceText4;
    Text gadgetPriceText5;
    Text gadgetPriceText6;
    Text beltPriceText;
    Text NewGadgetWindowText;

    MoneyCounterScript MoneyCounter;
    /// <summary>
    /// One pressed flag per gadget. It is cleared on each click and set for the clicked gadget, so
    /// the refresh applies the pressed look to that button only.
    /// </summary>
    int[] gadgetButtonDown = new int[6];
    /// <summary>
    /// Scratch holder shared by Update and setSlot for the gadget number being taken out of a slot.
    /// </summary>
    int gadgetNumberRemove;
    Transform newGadgetWindow;
    SpriteRenderer newGadgetIcon;
    /// <summary>
    /// Set by Start once a locked gadget shows the "New Item" teaser, so later locked gadgets are
    /// blanked instead.
    /// </summary>
    bool firstGadgetNewItem;
    /// <summary>
    /// Set in the Inspector. Its rewarded video popup opens whenever a purchase lacks money.
    /// </summary>
    public BobRoomInputManagerScript bobRoom;
}
