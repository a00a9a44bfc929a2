/*
 * Runs a trophy room screen where trophies move between a 12-entry storage list and up to three
 * showcase podium slots, all kept in GlobalGameSettings.SharedInstance, and where the second and
 * third slots can be bought with money. Start looks up the scene objects by name, swaps in the
 * season's income table and draws storage and showcase once. Update turns each mouse press into a
 * point raycast and branches on the hit collider's name. A handled press edits the shared arrays
 * first, then redraws through refreshExpositionButton, refreshShowcase, refreshSelectedTrophy and
 * refreshTrophiesInStorage, which also closes gaps in storage and recomputes daily income. A
 * trophy is an int id that indexes the sprite, name, description and price lists, with 0 meaning
 * none; a showcase slot stays negative until bought, is 0 while open and empty, and otherwise
 * holds a trophy id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrophyShopScript : MonoBehaviour
{
    /// <summary>
    /// Result of this frame's point raycast; its collider is null when nothing on the mask lies
    /// under the cursor.
    /// </summary>
    private RaycastHit2D hit;
    private Vector3 inputPos;
    private Camera guiCamera;
    private Vector3 mousePos;
    /// <summary>
    /// The default -1 sets every bit, so the raycast tests all layers unless this is narrowed in
    /// the inspector.
    /// </summary>
    public LayerMask mask = -1;

    private SpriteRenderer storageSlot1;
    private SpriteRenderer storageSlot2;
    private SpriteRenderer storageSlot3;
    private SpriteRenderer storageSlot4;
    private SpriteRenderer storageSlot5;
    private SpriteRenderer storageSlot6;
    private SpriteRenderer storageSlot7;
    private SpriteRenderer storageSlot8;
    private SpriteRenderer storageSlot9;
    private SpriteRenderer storageSlot10;
    private SpriteRenderer storageSlot11;
    private SpriteRenderer storageSlot12;

    /// <summary>
    /// Frame sprites swapped onto slots: storageSlotSelected marks storage slots holding the
    /// selected id, showcaseSlotSelected goes on the overlay of a picked showcase slot, and
    /// showcaseSlotEmpty is the frame for a slot whose value is negative.
    /// </summary>
    public Sprite storageSlot;
    public Sprite storageSlotSelected;
    public Sprite showcaseSlotSelected;
    public Sprite showcaseSlot;
    public Sprite showcaseSlotEmpty;


    private SpriteRenderer showcaseSlot1;
    private SpriteRenderer showcaseSlot2;
    private SpriteRenderer showcaseSlot3;
    private SpriteRenderer showcaseSlotSelected1;
    private SpriteRenderer showcaseSlotSelected2;
    private SpriteRenderer showcaseSlotSelected3;

    private SpriteRenderer showcaseTrophySlot1;
    private SpriteRenderer showcaseTrophySlot2;
    private SpriteRenderer showcaseTrophySlot3;
    private Transform buyTrophySlot2;
    private Transform buyTrophySlot3;

    /// <summary>
    /// Podium base sprites chosen by how many showcase slots are no longer negative: podium1 for
    /// one, podium2 for two, podium3 for three.
    /// </summary>
    public Sprite podium1;
    public Sprite podium2;
    public Sprite podium3;
    private SpriteRenderer trophyPodium1;
    private SpriteRenderer trophyPodium2;
    private SpriteRenderer trophyPodium3;
    private SpriteRenderer trophyOnPodium1;
    private SpriteRenderer trophyOnPodium2;
    private SpriteRenderer trophyOnPodium3;

    private Transform Podiums;

    /// <summary>
    /// These three lists are indexed directly by trophy id, with entry 0 used for no trophy, so
    /// each needs at least as many entries as the largest id plus one.
    /// </summary>
    public List<Sprite> trophiesSprites = new List<Sprite>();
    public List<string> trophyNames = new List<string>();
    public List<string> trophyDescs = new List<string>();

    /// <summary>
    /// Displayed daily income per trophy id, where index 0 means no trophy; this default table
    /// stays in use unless Start overwrites it for the russia or japan season.
    /// </summary>
    private string[] trophyStorageMoney = new string[]
        {
            "",
            "50",
            "55",
            "65",
            "70",
            "75",
            "80",
            "85",
            "90",
            "95",
            "100",
            "105",
            "110",
            "115"
        };

    /// <summary>
    /// Numeric twin of trophyStorageMoney that refreshTrophiesInStorage sums; both must keep 14
    /// entries so that the copy loops in Start and any id up to 13 stay in range.
    /// </summary>
    private int[] trophyStorageMoneyInt = new int[]
    {
        0,
      50,
       55,
        65,
        70,
       75,
        80,
        85,
       90,
      95,
        100,
        105,
        110,
        115
    };

    /// <summary>
    /// Replacement tables for the russia season, copied element by element into the two default
    /// arrays in Start; with them, trophy 3 earns 400 a day.
    /// </summary>
    private string[] trophyStorageMoney_russia = new string[]
        {
            "",
            "300",
            "350",
            "400",
            "450",
            "500",
            "550",
            "600",
            "650",
            "700",
            "750",
            "800",
            "850",
            "900"
        };

    private int[] trophyStorageMoneyInt_russia = new int[]
    {
        0,
      300,
       350,
        400,
        450,
       500,
        550,
        600,
       650,
      700,
        750,
        800,
        850,
        900
    };

    /// <summary>
    /// Replacement tables for the japan season; with them, trophy 3 earns 3000 a day.
    /// </summary>
    private string[] trophyStorageMoney_japan = new string[]
        {
            "",
            "2000",
            "2500",
            "3000",
            "3500",
            "4000",
            "4500",
            "5000",
            "5500",
            "6000",
            "6500",
            "7000",
            "7500",
            "8000"
        };

    private int[] trophyStorageMoneyInt_japan = new int[]
    {
        0,
      2000,
       2500,
        3000,
        3500,
       4000,
        4500,
        5000,
       5500,
      6000,
        6500,
        7000,
        7500,
        8000
    };

    /// <summary>
    /// Another component that draws the room's trophies; Update asks it to redraw after each
    /// handled press.
    /// </summary>
    private TrophyInRoomScript trophiesInStorage;
    /// <summary>
    /// This single button toggles between moving a stored trophy to the showcase and sending a
    /// shown one back. changeExpositionButton renames this GameObject, and Update compares the hit
    /// collider's name against whichever name it currently has.
    /// </summary>
    private GameObject toExposition;
    private ButtonScript toExpositionButton;

    /// <summary>
    /// Per-slot remove buttons that refreshShowcase places at y 0.8 to show them and at y -20 to
    /// hide them.
    /// </summary>
    private Transform trophySlotRemove1;
    private Transform trophySlotRemove2;
    private Transform trophySlotRemove3;

    private SpriteRenderer selectedTrophy;
    /// <summary>
    /// 0 means nothing is selected; otherwise this is a trophy id taken from a storage or showcase
    /// slot.
    /// </summary>
    public int currentSelectedTrophy = 0;

    private Text trophyName;
    private Text trophyDesc;
    private Text trophyMoneyInStorage;
    private Text storageMoney;
    private Text tmis1;
    private Text tmis2;

    /// <summary>
    /// Total daily income of the stored trophies, including any season multiplier; each call to
    /// refreshTrophiesInStorage rebuilds it from zero.
    /// </summary>
    private int sumForDayBonus;

    private Text trophySlotPriceText2;
    private Text trophySlotPriceText3;

    private UniversalCounterScript StorageMoneyCounter;
    private Transform selectedTrophyCard;
    public BobRoomInputManagerScript bobRoom;

    void Start()
    {
        // Every lookup uses GameObject.Find with an exact name, so a renamed or inactive scene
        // object gives null here and the later member access throws.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        selectedTrophy = GameObject.Find("selectedTrophy").GetComponent<SpriteRenderer>();
        // trophiesSprites[0] is the sprite used wherever there is no trophy, so the selection
        // preview starts empty.
        selectedTrophy.sprite = trophiesSprites[0];

        showcaseSlot1 = GameObject.Find("showcaseSlot1").GetComponent<SpriteRenderer>();
        showcaseSlot2 = GameObject.Find("showcaseSlot2").GetComponent<SpriteRenderer>();
        showcaseSlot3 = GameObject.Find("showcaseSlot3").GetComponent<SpriteRenderer>();

        showcaseTrophySlot1 = GameObject.Find("showcaseTrophySlot1").GetComponent<SpriteRenderer>();
        showcaseTrophySlot2 = GameObject.Find("showcaseTrophySlot2").GetComponent<SpriteRenderer>();
        showcaseTrophySlot3 = GameObject.Find("showcaseTrophySlot3").GetComponent<SpriteRenderer>();

        showcaseSlotSelected1 = GameObject.Find("showcaseSlotSelected1").GetComponent<SpriteRenderer>();
        showcaseSlotSelected2 = GameObject.Find("showcaseSlotSelected2").GetComponent<SpriteRenderer>();
        showcaseSlotSelected3 = GameObject.Find("showcaseSlotSelected3").GetComponent<SpriteRenderer>();

        buyTrophySlot2 = GameObject.Find("buyTrophySlot2").transform;
        buyTrophySlot3 = GameObject.Find("buyTrophySlot3").transform;

        trophyOnPodium1 = GameObject.Find("trophyOnPodium1").GetComponent<SpriteRenderer>();
        trophyOnPodium2 = GameObject.Find("trophyOnPodium2").GetComponent<SpriteRenderer>();
        trophyOnPodium3 = GameObject.Find("trophyOnPodium3").GetComponent<SpriteRenderer>();

        trophyPodium1 = GameObject.Find("trophyPodium1").GetComponent<SpriteRenderer>();
        trophyPodium2 = GameObject.Find("trophyPodium2").GetComponent<SpriteRenderer>();
        trophyPodium3 = GameObject.Find("trophyPodium3").GetComponent<SpriteRenderer>();

        Podiums = GameObject.Find("Podiums").transform;

        trophiesInStorage = GameObject.Find("Trophies").GetComponent<TrophyInRoomScript>();

        toExposition = GameObject.Find("toExposition");
        toExpositionButton = toExposition.GetComponent<ButtonScript>();

        trophySlotRemove1 = GameObject.Find("trophySlotRemove1").transform;
        trophySlotRemove2 = GameObject.Find("trophySlotRemove2").transform;
        trophySlotRemove3 = GameObject.Find("trophySlotRemove3").transform;

        trophyName = GameObject.Find("trophyName").GetComponent<Text>();
        trophyDesc = GameObject.Find("trophyDesc").GetComponent<Text>();
        trophyMoneyInStorage = GameObject.Find("trophyMoneyInStorage").GetComponent<Text>();
        storageMoney = GameObject.Find("storageMoney").GetComponent<Text>();
        tmis1 = GameObject.Find("tmis1").GetComponent<Text>();
        tmis2 = GameObject.Find("tmis2").GetComponent<Text>();

        trophySlotPriceText2 = GameObject.Find("trophySlotPriceText2").GetComponent<Text>();
        trophySlotPriceText3 = GameObject.Find("trophySlotPriceText3").GetComponent<Text>();
 
        // Only the next slot to buy shows a price: slot 2's price while trophySlots[1] is
        // negative, otherwise slot 3's price while trophySlots[2] is negative.
        if (GlobalGameSettings.SharedInstance.trophySlots[1] < 0)
        {
            trophySlotPriceText2.text = GlobalGameSettings.SharedInstance.trophySlotPrice2.ToString();
        }
        else
        {
            if (GlobalGameSettings.SharedInstance.trophySlots[2] < 0)
            {
                trophySlotPriceText3.text = GlobalGameSettings.SharedInstance.trophySlotPrice3.ToString();
            }
        }

        selectedTrophyCard = GameObject.Find("selectedTrophyCard").transform;

        // Both season loops overwrite all 14 entries of the default arrays in place, so later
        // lookups in this instance read only the season's values.
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
        {
            for (int i = 0; i < 14; i++)
            {
                trophyStorageMoney[i] = trophyStorageMoney_russia[i];
                trophyStorageMoneyInt[i] = trophyStorageMoneyInt_russia[i];
            }
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
        {
            for (int i = 0; i < 14; i++)
            {
                trophyStorageMoney[i] = trophyStorageMoney_japan[i];
                trophyStorageMoneyInt[i] = trophyStorageMoneyInt_japan[i];
            }
        }
        
        // refreshTrophiesInStorage must run before the day-bonus block below, because it is what
        // fills sumForDayBonus.
        refreshTrophiesInStorage();
        refreshShowcase();

        StorageMoneyCounter = GameObject.Find("StorageMoneyCounter").GetComponent<UniversalCounterScript>();

        clearShowcaseSlotsSelect();
        currentSelectedTrophy = 0;

        // When isOneDayLeft() returns true, the computed daily income is shown on the counter and
        // stored as dailyMoneyBonus in the shared settings.
        if (GlobalGameSettings.SharedInstance.isOneDayLeft())
        {
            StorageMoneyCounter.showScore(sumForDayBonus);
            GlobalGameSettings.SharedInstance.dailyMoneyBonus = sumForDayBonus;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The cursor's pixel position is turned into world space through the main camera and
        // flattened to z 0. A raycast with a zero direction then acts as a point test, returning
        // the collider on the mask that lies under the cursor.
        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        hit = Physics2D.Raycast(inputPos, new Vector2(0.0f, 0.0f), 1.5f, mask.value);

        // A press on empty space while something is selected drops the selection, parks the info
        // card at y -20 like the other hidden objects, and redraws.
        if (HasInput() && currentSelectedTrophy != 0 && hit.collider == null)
        {
            currentSelectedTrophy = 0;
            selectedTrophyCard.localPosition = new Vector3(-1.87f, -20f, 0f); ;
            clearShowcaseSlotsSelect();
            refreshShowcase();
            refreshSelectedTrophy();
        }


        InputReleased();


        // The name checks below are separate ifs, and a collider has one name, so at most one name
        // branch fires per press. The card placement and the redraw at the end run for any hit.
        if (HasInput() && hit.collider != null)
        {
            // Storage slot n selects trophiesInStorage[n-1]; an empty slot gives 0, which the card
            // block below treats as no selection.
            if (hit.collider.name == "slotTrophy1")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[0];
            }

            if (hit.collider.name == "slotTrophy2")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[1];

            }

            if (hit.collider.name == "slotTrophy3")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[2];
            }

            if (hit.collider.name == "slotTrophy4")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[3];
            }

            if (hit.collider.name == "slotTrophy5")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[4];
            }

            if (hit.collider.name == "slotTrophy6")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[5];
            }

            if (hit.collider.name == "slotTrophy7")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[6];
            }

            if (hit.collider.name == "slotTrophy8")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[7];
            }

            if (hit.collider.name == "slotTrophy9")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[8];
            }

            if (hit.collider.name == "slotTrophy10")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[9];
            }

            if (hit.collider.name == "slotTrophy11")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[10];
            }

            if (hit.collider.name == "slotTrophy12")
            {
                clearShowcaseSlotsSelect();
                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[11];
            }

            // The highlight overlay is only drawn for a showcase slot that holds a trophy, meaning
            // a value above 0.
            if (hit.collider.name == "showcaseSlot1")
            {
                if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0)
                {
                    clearShowcaseSlotsSelect();
                    showcaseSlotSelected1.sprite = showcaseSlotSelected;
                }


                currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[0];
            }

            // Slots 2 and 3 fall back to 0 when they hold no trophy, so the card block below hides
            // the card.
            if (hit.collider.name == "showcaseSlot2")
            {
                if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0)
                {
                    clearShowcaseSlotsSelect();
                    showcaseSlotSelected2.sprite = showcaseSlotSelected;
                    currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[1];
                }
                else
                {
                    currentSelectedTrophy = 0;
                }
            }

            if (hit.collider.name == "showcaseSlot3")
            {
                if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0)
                {
                    clearShowcaseSlotsSelect();
                    showcaseSlotSelected3.sprite = showcaseSlotSelected;
                    currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[2];
                }
                else
                {
                    currentSelectedTrophy = 0;
                }
            }

            // The info card is shown at y -1.18 for any non-zero selection and parked at y -20
            // otherwise.
            if (currentSelectedTrophy == 0)
            {
                clearShowcaseSlotsSelect();
                selectedTrophyCard.localPosition = new Vector3(-1.87f, -20f, 0f); ;
            }
            else
            {
                selectedTrophyCard.localPosition = new Vector3(-1.87f, -1.18f, 0f); ;
            }

            // Buying needs the money left after paying to stay above 0: with totalMoney 100 and a
            // price of 100 the difference is 0, so the rewarded-video popup opens instead. A
            // purchase raises trophySlots[1] from negative to 0, which opens the slot empty, then
            // shows slot 3's price and moves its buy button into view.
            if (hit.collider.name == "buyTrophySlot2")
            {
                if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice2 > 0)
                {
                    GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
                    trophySlotPriceText2.text = "";

                    trophySlotPriceText3.text = GlobalGameSettings.SharedInstance.trophySlotPrice3.ToString();

                    GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.trophySlotPrice2;

                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.trophySlotPrice2, "TrophySlot", "slot");

                    GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.totalMoney);

                    buyTrophySlot3.localPosition = new Vector3(-0.5f, 1.2f, 0f); ;
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
            }

            // Slot 3 follows the same purchase rule; setting trophySlots[2] to 0 makes
            // refreshShowcase switch to the three-podium layout and hide both buy buttons.
            if (hit.collider.name == "buyTrophySlot3")
            {
                if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice3 > 0)
                {
                    GlobalGameSettings.SharedInstance.trophySlots[2] = 0;
                    trophySlotPriceText3.text = "";

                    GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.trophySlotPrice3;

                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.trophySlotPrice3, "Trophy", "slot");
                    GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.totalMoney);
                }
                else
                {
                    bobRoom.ShowRewardedVideoPopup();
                }
            }

            // A stored trophy goes into the first open empty slot (value exactly 0), checked in
            // the order 1, 2, 3; locked slots are negative and never match. On success the first
            // storage entry with that id is zeroed, leaving a gap that refreshTrophiesInStorage
            // later closes.
            if (hit.collider.name == "toExposition" && currentSelectedTrophy != 0)
            {
                bool assignedTrophy = true;
                clearShowcaseSlotsSelect();
                if (GlobalGameSettings.SharedInstance.trophySlots[0] == 0)
                {
                    showcaseSlotSelected1.sprite = showcaseSlotSelected;
                    GlobalGameSettings.SharedInstance.trophySlots[0] = currentSelectedTrophy;
                }
                else
                {
                    if (GlobalGameSettings.SharedInstance.trophySlots[1] == 0)
                    {
                        showcaseSlotSelected2.sprite = showcaseSlotSelected;
                        GlobalGameSettings.SharedInstance.trophySlots[1] = currentSelectedTrophy;
                    }
                    else
                    {
                        if (GlobalGameSettings.SharedInstance.trophySlots[2] == 0)
                        {
                            showcaseSlotSelected3.sprite = showcaseSlotSelected;
                            GlobalGameSettings.SharedInstance.trophySlots[2] = currentSelectedTrophy;
                        }
                        else
                        {
                            assignedTrophy = false;
                        }
                    }
                }

                if (assignedTrophy)
                {
                    for (int i = 1; i < 13; i++)
                    {
                        if (GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] == currentSelectedTrophy)
                        {
                            GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] = 0;
                            break;
                        }
                    }
                }

                // When no slot is empty, the trophy swaps with the first slot holding a trophy.
                // replaceTrophyInSlot writes the shown trophy into the selected trophy's storage
                // entry, then the slot takes the selected id. Example: storage {7, 2, ...}, slots
                // {4, 5, 6} and selection 2 give storage {7, 4, ...} and slots {2, 5, 6}.
                if (!assignedTrophy)
                {
                    int tempStorageForTrophy;//куда вернуть
                    if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0)
                    {
                        tempStorageForTrophy = GlobalGameSettings.SharedInstance.trophySlots[0];
                        replaceTrophyInSlot(currentSelectedTrophy, tempStorageForTrophy);
                        showcaseSlotSelected1.sprite = showcaseSlotSelected;
                        GlobalGameSettings.SharedInstance.trophySlots[0] = currentSelectedTrophy;
                    }
                    else
                    {
                        if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0)
                        {
                            tempStorageForTrophy = GlobalGameSettings.SharedInstance.trophySlots[1];
                            replaceTrophyInSlot(currentSelectedTrophy, tempStorageForTrophy);
                            showcaseSlotSelected2.sprite = showcaseSlotSelected;
                            GlobalGameSettings.SharedInstance.trophySlots[1] = currentSelectedTrophy;
                        }
                        else
                        {
                            if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0)
                            {
                                tempStorageForTrophy = GlobalGameSettings.SharedInstance.trophySlots[2];
                                replaceTrophyInSlot(currentSelectedTrophy, tempStorageForTrophy);
                                showcaseSlotSelected3.sprite = showcaseSlotSelected;
                                GlobalGameSettings.SharedInstance.trophySlots[2] = currentSelectedTrophy;
                            }
                        }
                    }
                }
            }

            // tempStorage carries a trophy taken off the showcase, either by the toStorage button
            // or by a remove button, and it is put back into storage after these branches.
            int tempStorage = 0;

            // toStorage only acts when CheckFullTrophiesInStorage() returns true, the same
            // condition that makes the button clickable and shows the remove buttons. Slots are
            // searched from 3 down to 1 for the selected id, and only the first match is emptied.
            if (hit.collider.name == "toStorage")
            {
                if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage())
                {
                    if (GlobalGameSettings.SharedInstance.trophySlots[2] == currentSelectedTrophy)
                    {
                        tempStorage = GlobalGameSettings.SharedInstance.trophySlots[2];
                        GlobalGameSettings.SharedInstance.trophySlots[2] = 0;
                    }
                    else
                    {
                        if (GlobalGameSettings.SharedInstance.trophySlots[1] == currentSelectedTrophy)
                        {
                            tempStorage = GlobalGameSettings.SharedInstance.trophySlots[1];
                            GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
                        }
                        else
                        {
                            if (GlobalGameSettings.SharedInstance.trophySlots[0] == currentSelectedTrophy)
                            {
                                tempStorage = GlobalGameSettings.SharedInstance.trophySlots[0];
                                GlobalGameSettings.SharedInstance.trophySlots[0] = 0;
                            }
                        }
                    }
                }
            }

            // Remove buttons empty their own slot whatever is selected; refreshShowcase only shows
            // them for slots that hold a trophy.
            if (hit.collider.name == "trophySlotRemove1")
            {
                tempStorage = GlobalGameSettings.SharedInstance.trophySlots[0];
                GlobalGameSettings.SharedInstance.trophySlots[0] = 0;
            }

            if (hit.collider.name == "trophySlotRemove2")
            {
               
                tempStorage = GlobalGameSettings.SharedInstance.trophySlots[1];
                GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
            }

            if (hit.collider.name == "trophySlotRemove3")
            {
                tempStorage = GlobalGameSettings.SharedInstance.trophySlots[2];
                GlobalGameSettings.SharedInstance.trophySlots[2] = 0;

                hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
            }

            // The returned trophy is written into the first storage entry equal to 0.
            if (tempStorage > 0)
            {
                for (int i = 1; i < 13; i++)
                {
                    if (GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] == 0)
                    {
                        GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] = tempStorage;
                        break;
                    }
                }
            }

            // Redraw order: the button role is worked out from the arrays as just edited, then the
            // showcase and the selection are redrawn, and last this class's storage refresh closes
            // gaps and recomputes income.
            refreshExpositionButton();
            trophiesInStorage.refreshTrophiesInStorage();
            refreshShowcase();
            refreshSelectedTrophy();

            refreshTrophiesInStorage();
        }
    }

    /// <summary>
    /// Renames the shared button GameObject so that Update's name checks route the next press, and
    /// updates its look through changeSpritesManual. As toStorage it is clickable only when
    /// CheckFullTrophiesInStorage() returns true; any other name only renames the object.
    /// </summary>
    void changeExpositionButton(string buttonName)
    {
        toExposition.name = buttonName;
        if (buttonName == "toExposition")
        {
            toExpositionButton.notClickable = false;
            toExpositionButton.changeSpritesManual(false, true);
        }

        if (buttonName == "toStorage")
        {
            if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage())
            {
                toExpositionButton.notClickable = false;
            }
            else
            {
                toExpositionButton.notClickable = true;
            }

            toExpositionButton.changeSpritesManual(true, true);
        }
    }

    /// <summary>
    /// Hides all three showcase highlight overlays by giving them the no-trophy sprite.
    /// </summary>
    void clearShowcaseSlotsSelect()
    {
        showcaseSlotSelected1.sprite = trophiesSprites[0];
        showcaseSlotSelected2.sprite = trophiesSprites[0];
        showcaseSlotSelected3.sprite = trophiesSprites[0];
    }

    /// <summary>
    /// Redraws the three showcase slots, their podium trophies and the podium layout from
    /// trophySlots. A slot above 0 shows its trophy, plus its remove button when
    /// CheckFullTrophiesInStorage() returns true; a slot at 0 shows the open frame; a negative slot
    /// shows showcaseSlotEmpty.
    /// </summary>
    void refreshShowcase()
    {
        if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0)
        {
            showcaseTrophySlot1.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[0]];
            // The podium sprite is copied from a scene object whose name is built from
            // "franceTropy", the id and "Full", so id 4 reads franceTropy4Full; such an object
            // must exist for every id that can be shown.
            trophyOnPodium1.sprite = GameObject.Find("franceTropy" + GlobalGameSettings.SharedInstance.trophySlots[0] + "Full").GetComponent<SpriteRenderer>().sprite;
            showcaseSlot1.sprite = showcaseSlot;

            if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage())
            {
                trophySlotRemove1.localPosition = new Vector3(0.4f, 0.8f, 0f);
            }
            else
            {
                trophySlotRemove1.localPosition = new Vector3(0.4f, -20f, 0f);
            }
        }

        else
        {
            trophySlotRemove1.localPosition = new Vector3(0.4f, -20f, 0f);
            showcaseTrophySlot1.sprite = trophiesSprites[0];
            trophyOnPodium1.sprite = trophiesSprites[0];

            if (GlobalGameSettings.SharedInstance.trophySlots[0] == 0)
            {
                showcaseSlot1.sprite = showcaseSlot;
            }
            else
            {
                showcaseSlot1.sprite = showcaseSlotEmpty;
            }
        }

        if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0)
        {
            showcaseTrophySlot2.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[1]];
            trophyOnPodium2.sprite = GameObject.Find("franceTropy" + GlobalGameSettings.SharedInstance.trophySlots[1] + "Full").GetComponent<SpriteRenderer>().sprite;
            showcaseSlot2.sprite = showcaseSlot;

            if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage())
            {
                trophySlotRemove2.localPosition = new Vector3(0.4f, 0.8f, 0f);
            }
            else
            {
                trophySlotRemove2.localPosition = new Vector3(0.4f, -20f, 0f);
            }
        }
        else
        {
            trophySlotRemove2.localPosition = new Vector3(0.4f, -20f, 0f);
            showcaseTrophySlot2.sprite = trophiesSprites[0];
            trophyOnPodium2.sprite = trophiesSprites[0];

            if (GlobalGameSettings.SharedInstance.trophySlots[1] == 0)
            {
                showcaseSlot2.sprite = showcaseSlot;
            }
            else
            {
                showcaseSlot2.sprite = showcaseSlotEmpty;
            }
        }

        if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0)
        {
            showcaseTrophySlot3.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[2]];
            trophyOnPodium3.sprite = GameObject.Find("franceTropy" + GlobalGameSettings.SharedInstance.trophySlots[2] + "Full").GetComponent<SpriteRenderer>().sprite;
            showcaseSlot3.sprite = showcaseSlot;

            if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage())
            {
                trophySlotRemove3.localPosition = new Vector3(0.4f, 0.8f, 0f);
            }
            else
            {
                trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
            }
        }
        else
        {
            trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
            showcaseTrophySlot3.sprite = trophiesSprites[0];
            trophyOnPodium3.sprite = trophiesSprites[0];

            if (GlobalGameSettings.SharedInstance.trophySlots[2] == 0)
            {
                showcaseSlot3.sprite = showcaseSlot;
            }
            else
            {
                showcaseSlot3.sprite = showcaseSlotEmpty;
            }

            // While slot 2 is still negative, slot 3 is fully blanked and its buy button hidden,
            // so slot 3 is only offered once slot 2 is bought.
            if (GlobalGameSettings.SharedInstance.trophySlots[1] < 0)
            {
                trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
                showcaseTrophySlot3.sprite = trophiesSprites[0];
                showcaseSlot3.sprite = trophiesSprites[0];
                buyTrophySlot3.localPosition = new Vector3(-0.5f, -20f, 0f);
            }

        }

        // The layout depends on how many slots are no longer negative: three use podium3 at x 0
        // with both buy buttons hidden, two use podium2 at x 0.6, and one uses podium1 at x 1.2.
        // Example: trophySlots {4, 0, -1} gives two podiums, slot 2 with the open frame and slot 3
        // with showcaseSlotEmpty, and its buy button left where it was.
        if (GlobalGameSettings.SharedInstance.trophySlots[2] >= 0)
        {
            trophyPodium1.sprite = podium3;
            trophyPodium2.sprite = podium3;
            trophyPodium3.sprite = podium3;

            Podiums.position = new Vector3(0, 0, 0);

            buyTrophySlot2.localPosition = new Vector3(-1.9f, -20, 0);
            buyTrophySlot3.localPosition = new Vector3(-0.5f, -20, 0);
        }

        else if (GlobalGameSettings.SharedInstance.trophySlots[1] >= 0)
        {
            trophyPodium1.sprite = podium2;
            trophyPodium2.sprite = podium2;
            trophyPodium3.sprite = trophiesSprites[0];

            Podiums.position = new Vector3(0.6f, 0, 0);

            buyTrophySlot2.localPosition = new Vector3(-1.9f, -20, 0);

        }
        else
        {
            trophyPodium1.sprite = podium1;
            trophyPodium2.sprite = trophiesSprites[0];
            trophyPodium3.sprite = trophiesSprites[0];

            Podiums.position = new Vector3(1.2f, 0, 0);
        }
    }

    /// <summary>
    /// Fills the info card from the selected id. Negative values are clamped to 0 first, because
    /// the id indexes trophyNames, trophyDescs, trophyStorageMoney and trophiesSprites directly.
    /// </summary>
    void refreshSelectedTrophy()
    {
        if (currentSelectedTrophy < 0)
        {
            currentSelectedTrophy = 0;
        }
        trophyName.text = trophyNames[currentSelectedTrophy];
        trophyDesc.text = trophyDescs[currentSelectedTrophy];
        trophyMoneyInStorage.text = trophyStorageMoney[currentSelectedTrophy];

        // With nothing selected tmis1 takes trophyNames[0]; otherwise it reads "per day" next to
        // the price.
        if (currentSelectedTrophy == 0)
        {
            tmis1.text = trophyNames[0];
        }
        else
        {
            tmis1.text = "per day";
        }

        selectedTrophy.sprite = trophiesSprites[currentSelectedTrophy];

        // Every storage slot whose id matches the selection gets the selected frame, so duplicate
        // ids are all highlighted; with selection 0 every frame is reset.
        for (int i = 1; i < 13; i++)
        {
            if (currentSelectedTrophy == GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] && currentSelectedTrophy > 0)
            {
                GameObject.Find("slotTrophy" + i).GetComponent<SpriteRenderer>().sprite = storageSlotSelected;
            }
            else
            {
                GameObject.Find("slotTrophy" + i).GetComponent<SpriteRenderer>().sprite = storageSlot;
            }
        }
    }

    /// <summary>
    /// Picks the button's role. A selected id found in storage makes it toExposition and clears the
    /// showcase highlights; otherwise a match in any showcase slot makes it toStorage. An open
    /// empty slot holds 0, so selection 0 also matches it; with no match at all the button keeps
    /// its current name.
    /// </summary>
    void refreshExpositionButton()
    {
        bool trophySelected = false;
        for (int i = 1; i < 13; i++)
        {
            if (currentSelectedTrophy == GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] && currentSelectedTrophy > 0)
            {
                trophySelected = true;
            }
        }
        if (trophySelected)
        {
            changeExpositionButton("toExposition");
            clearShowcaseSlotsSelect();
        }

        else
        if (GlobalGameSettings.SharedInstance.trophySlots[0] == currentSelectedTrophy)
        {
            changeExpositionButton("toStorage");
        }
        else
        {
            if (GlobalGameSettings.SharedInstance.trophySlots[1] == currentSelectedTrophy)
            {
                changeExpositionButton("toStorage");
            }
            else
            {
                if (GlobalGameSettings.SharedInstance.trophySlots[2] == currentSelectedTrophy)
                {
                    changeExpositionButton("toStorage");
                }
            }
        }
    }

    /// <summary>
    /// Closes gaps in storage, redraws the 12 storage sprites and rebuilds sumForDayBonus along
    /// with its on-screen text.
    /// </summary>
    private void refreshTrophiesInStorage()
    {
        sumForDayBonus = 0;
        // A single forward pass pulls the next entry into each 0 and zeroes that next entry, and
        // the i < 11 guard keeps i + 1 inside the 12 entries. A single gap closes fully: {5, 0, 3,
        // 2} becomes {5, 3, 2, 0}. A run of gaps shrinks by one per call: {0, 0, 5, 3} becomes {0,
        // 5, 3, 0}.
        for (int i = 0; i < 12; i++)
        {
            if (GlobalGameSettings.SharedInstance.trophiesInStorage[i] == 0 && i < 11)
            {
                GlobalGameSettings.SharedInstance.trophiesInStorage[i] = GlobalGameSettings.SharedInstance.trophiesInStorage[i + 1];
                GlobalGameSettings.SharedInstance.trophiesInStorage[i + 1] = 0;
            }
        }

        // Draws each slot's sprite and adds each stored trophy's income from
        // trophyStorageMoneyInt; in the russia season, a storage holding ids 1 and 3 sums 300 +
        // 400 = 700.
        for (int i = 1; i < 13; i++)
        {
            if (GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] == 0)
            {
                GameObject.Find("trophyInSlot" + i).GetComponent<SpriteRenderer>().sprite = trophiesSprites[0];
            }
            else
            {
                GameObject.Find("trophyInSlot" + i).GetComponent<SpriteRenderer>().sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1]];
                sumForDayBonus += trophyStorageMoneyInt[GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1]];
            }
        }

        // Season multipliers: in france with checkTrophyInSlots(11) true, diamondCoef times the
        // sum is added; in russia with checkTrophyInSlots(8) true, safeCoef times the sum is
        // added; the result is rounded to the nearest int. Example: 700 with a coefficient of 0.25
        // gives 875.
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(11))
        {
            sumForDayBonus = Mathf.RoundToInt(sumForDayBonus + sumForDayBonus * GlobalGameSettings.SharedInstance.diamondCoef);
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(8))
        {
            sumForDayBonus = Mathf.RoundToInt(sumForDayBonus + sumForDayBonus * GlobalGameSettings.SharedInstance.safeCoef);
        }

        // tmis2 gets 0, 3, 6 or 8 leading spaces for a sum of 1, 2, 3 or 4+ digits, so its "per
        // day" shifts right by the width of the number in storageMoney.
        storageMoney.text = "" + sumForDayBonus;

        if (sumForDayBonus < 10)
        {
            tmis2.text = "per day";
        }
        else
        {
            if (sumForDayBonus < 100)
            {
                tmis2.text = "   per day";
            }
            else
            {
                if (sumForDayBonus < 1000)
                {
                    tmis2.text = "      per day";
                }
                else
                {
                    tmis2.text = "        per day";
                }
            }
        }
    }

    /// <summary>
    /// For each occupied storage entry, calls startNewTrophy with that id on the TrophyAppearScript
    /// of the trophyInSlot object with the same number.
    /// </summary>
    public void checkForNewTrophies()
    {
  
        for (int i = 1; i < 13; i++)
        {
 
            if (GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] > 0)
            {

                int trID = GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1];
                GameObject.Find("trophyInSlot" + i).GetComponent<TrophyAppearScript>().startNewTrophy(trID);
                
            }
        }
    }

    /// <summary>
    /// Overwrites only the first storage entry equal to curSelectTrophy with slotTrophy; if no
    /// entry matches, storage is left unchanged.
    /// </summary>
    private void replaceTrophyInSlot(int curSelectTrophy, int slotTrophy)
    {
        for (int i = 1; i < 13; i++)
        {
            if (GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] == curSelectTrophy)
            {
                GlobalGameSettings.SharedInstance.trophiesInStorage[i - 1] = slotTrophy;
                break;
            }
        }
    }

    /// <summary>
    /// True only on the frame the left button goes down, so a held press is handled once.
    /// </summary>
    private bool HasInput()
    {
        return Input.GetMouseButtonDown(0);
    }

    private bool InputReleased()
    {
        return Input.GetMouseButtonUp(0);
    }

    /// <summary>
    /// Screen position in pixels, which Update converts to world space.
    /// </summary>
    private Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }
}
