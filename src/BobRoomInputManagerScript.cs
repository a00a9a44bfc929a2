/*
 * Drives the room screen where the player spends coins. Each frame it turns a left mouse click
 * into a 2D raycast at the cursor and acts on the name of the collider hit: opening the costume,
 * gadget or trophy panels, paging through and buying costumes, collecting the daily bonus, or
 * offering a rewarded video for coins. Money, owned costumes, prices and season all live in
 * GlobalGameSettings.SharedInstance, which this class reads and writes directly and persists
 * through saveBobsRoomProgress. Start must run first, because it caches the scene objects by name,
 * hides the panels and subscribes to the ad finish event that OnDestroy removes. Costumes are
 * browsed in pages of four: Update shifts currentPosInCostumeList by four and animates the list,
 * and refreshCostumePrice renames the four buttons so that later clicks map back to costume
 * numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using ObviVo.Unity;
using GameAnalyticsSDK;


public class BobRoomInputManagerScript : MonoBehaviour
{
	/// <summary>
	/// Layer filter for the click raycast in Update. The default of -1 sets every bit, so every
	/// layer is hit until the inspector narrows it.
	/// </summary>
	public LayerMask mask = -1;

	RaycastHit2D hit;
	Vector3 inputPos;
	Camera guiCamera;
	Vector3 mousePos;
	public string[] costumeDescText;
	public string[] costumeDescTextNoBonusFrance;
	public string[] costumeDescTextNoBonusRussia;
	Text priceText1;
	Text priceText2;
	Text priceText3;
	Text priceText4;

	Text costumePriceText1;
	Text costumePriceText2;
	Text costumePriceText3;
	Text costumePriceText4;
	GameObject costumeButton1;
	GameObject costumeButton2;
	GameObject costumeButton3;
	GameObject costumeButton4;
	Text confirmPrice;
	Transform costumeBack;
	Transform gadgetBack;
	Transform trophiesBack;
	Transform mapBack;
	Transform MainButtons;
	GameObject CostumeCanvas;
	GameObject TrophyCanvas;
	GameObject GadgetCanvas;
	GameObject confirmCostumeDialog;
	GameObject Costumes;
	Transform costumesList;
	Transform costumeLineLeft;
	Transform costumeLine;
	Transform costumeLineRight;
	/// <summary>
	/// Base X offset for the side markers of the page indicator. Each call to refreshCostumeLine
	/// multiplies it by the factor for the costume count, so the shrink builds up over repeated
	/// calls.
	/// </summary>
	float costumeLineSideBasePositionsX = 2.86f;
	/// <summary>
	/// Distance the page indicator line moves per page turn. It stays at its default of 0 until
	/// refreshCostumeLine sets it, so until then the indicator pieces do not move when paging.
	/// </summary>
	float deltaXCostumeLine;

	/// <summary>
	/// Queued arrow clicks. Update uses one per frame while no slide is running, and a click on the
	/// opposite arrow clears the other queue.
	/// </summary>
	int leftClickCount = 0;
	int rightClickCount = 0;
	/// <summary>
	/// One-based costume number shown in the first of the four slots. Paging changes it in steps of
	/// four (1, 5, 9, …), and slot k (0 to 3) shows array index currentPosInCostumeList - 1 + k.
	/// </summary>
	int currentPosInCostumeList = 1;
	/// <summary>
	/// True while the list slide runs. Only MoveElementByX clears it, after 0.5 s, which blocks new
	/// page turns and arrow clicks until then.
	/// </summary>
	bool costumesMove = false;
	/// <summary>
	/// True while the purchase confirmation dialog is open. It gates the whole second click block
	/// in Update, so costume clicks and arrows are ignored until the dialog is confirmed or closed.
	/// </summary>
	bool confirmationShow = false;
	bool changesShow = false;
	/// <summary>
	/// Costume picked by the last click on a tagged costume button (1 to 22). The confirm button
	/// later reads it to equip the costume and charge its price.
	/// </summary>
	public int currentCostumeNumber = 0;

	string buttonPriceName;
	string costumePriceName;
	private MoneyCounterScript MoneyCounter;



	SpriteRenderer changeCostume;
	SpriteRenderer manageTrophiesButton;
	SpriteRenderer getGadget;

	GameObject changeCostumeBut;
	GameObject manageTrophiesBut;
	GameObject getGadgetBut;

	Transform takeMoneyButton;
	Transform newCostumeWindow;

	/// <summary>
	/// Coin amount offered for watching a rewarded video. It is set when the offer plate opens and
	/// credited and zeroed when the ad reports "close".
	/// </summary>
	int rewarded_money;
	Text RewardedMoneyText;
	Transform MoneyRewardPlate;

	private bool rewardMoney_get = false;
	private string url = "http://timestamp.example/utility/timestamp.php";
	/// <summary>
	/// Request for the timestamp that WaitForRequest awaits after the daily bonus is collected.
	/// </summary>
	private WWW www;

	/// <summary>
	/// Removes the ad finish handler added in Start, so the SDK does not call into this component
	/// after it has been destroyed.
	/// </summary>
	void OnDestroy()
	{
		Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdRewardedEvent;

	}

	// Use this for initialization
	void Start()
	{
		// GameObject.Find only finds active objects, so this runs before the canvases and the
		// dialog below are deactivated. Finding them afterwards would return null.
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		changeCostumeBut = GameObject.Find("changeCostume");
		manageTrophiesBut = GameObject.Find("manageTrophiesButton");
		getGadgetBut = GameObject.Find("getGadget");
		costumeBack = GameObject.Find("costumeBack").transform;
		gadgetBack = GameObject.Find("gadgetBack").transform;
		trophiesBack = GameObject.Find("trophiesBack").transform;
		mapBack = GameObject.Find("roomBackButton").transform;
		MainButtons = GameObject.Find("MainButtons").transform;
		CostumeCanvas = GameObject.Find("CostumeCanvas");
		TrophyCanvas = GameObject.Find("TrophyCanvas");
		GadgetCanvas = GameObject.Find("GadgetCanvas");
		confirmCostumeDialog = GameObject.Find("confirmCostumeDialog");

		Costumes = GameObject.Find("Costumes");

		costumesList = GameObject.Find("costumesList").transform;
		costumeLineLeft = GameObject.Find("costumeLineLeft").transform;
		costumeLine = GameObject.Find("costumeLine").transform;
		costumeLineRight = GameObject.Find("costumeLineRight").transform;

		changeCostume = GameObject.Find("changeCostume").GetComponent<SpriteRenderer>();
		manageTrophiesButton = GameObject.Find("manageTrophiesButton").GetComponent<SpriteRenderer>();
		getGadget = GameObject.Find("getGadget").GetComponent<SpriteRenderer>();

		costumeButton1 = GameObject.Find("costumeButton1");
		costumeButton2 = GameObject.Find("costumeButton2");
		costumeButton3 = GameObject.Find("costumeButton3");
		costumeButton4 = GameObject.Find("costumeButton4");
		confirmPrice = GameObject.Find("costumeConfirmPrice").GetComponent<Text>();
		priceText1 = GameObject.Find("costumeText1").GetComponent<Text>();
		priceText2 = GameObject.Find("costumeText2").GetComponent<Text>();
		priceText3 = GameObject.Find("costumeText3").GetComponent<Text>();
		priceText4 = GameObject.Find("costumeText4").GetComponent<Text>();

		costumePriceText1 = GameObject.Find("costumePriceText1").GetComponent<Text>();
		costumePriceText2 = GameObject.Find("costumePriceText2").GetComponent<Text>();
		costumePriceText3 = GameObject.Find("costumePriceText3").GetComponent<Text>();
		costumePriceText4 = GameObject.Find("costumePriceText4").GetComponent<Text>();

		takeMoneyButton = GameObject.Find("takeMoneyButton").transform;
		newCostumeWindow = GameObject.Find("newCostumeWindow").GetComponent<Transform>();

		MoneyRewardPlate = GameObject.Find("MoneyRewardPlate").GetComponent<Transform>();
		RewardedMoneyText = GameObject.Find("RewardedMoneyText").GetComponent<Text>();

		// Panels start hidden, and the references cached above stay valid so they can be turned on
		// again later.
		CostumeCanvas.SetActive(false);
		TrophyCanvas.SetActive(false);
		GadgetCanvas.SetActive(false);
		confirmCostumeDialog.SetActive(false);

		// While levels[0] is 0, the main buttons are parked 20 units below the view, out of sight.
		if (GlobalGameSettings.SharedInstance.levels[0] == 0)
		{
			GameObject.Find("MainButtons").transform.position = new Vector3(0f, -20f, 0f);
		}

		MoneyCounter = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();

		// The four physical buttons start as costumes 1 to 4. refreshCostumePrice later reassigns
		// these numbers and the names for each page.
		currentPosInCostumeList = 1;
		costumeButton1.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList;
		costumeButton2.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 1;
		costumeButton3.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 2;
		costumeButton4.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 3;

		// Rewarded video results arrive through this event. The coin video is requested at once so
		// that it can be played when the player accepts the offer.
		Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdRewardedEvent;
		Evvanor.Instance.RequestRewardVideo("Rewarded_Video_Coins");

		// When the first bonus costume is not unlocked in the russia season, descriptions 0 to 16
		// are replaced with the no-bonus text array, so the arrays must hold at least 17 entries.
		if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
        {
			for(int i = 0; i<17; i++)
            {
				costumeDescText[i] = costumeDescTextNoBonusFrance[i];
			}
        }

		// In the japan season without the first bonus, indices 11 to 21 take no-bonus entries 0 to
		// 10, shifting the later descriptions down by the missing costume.
		if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			for (int i = 11; i < 22; i++)
			{
				costumeDescText[i] = costumeDescTextNoBonusFrance[i-11];
			}
		}

		// In the japan season without the second bonus, the tail from delta to 21 comes from the
		// other no-bonus array. For example, with the first bonus owned, delta is 16 and indices
		// 16 to 21 take entries 0 to 5. Without it, delta is 15 and six… indices 15 to 21 take
		// entries 0 to 6.
		if (GlobalGameSettings.SharedInstance.bonusCostumes[1] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
        {
			int delta = 15;
			if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0)
            {
				delta = 15;
            } else
            {
				delta = 16;
            }
			for (int i = delta; i < 22; i++)
			{
				costumeDescText[i] = costumeDescTextNoBonusRussia[i - delta];
			}
		}


		// While levels[2] is 0, the back-to-map button pulses. It grows to 1.1 in 0.5 s, then
		// loops for ever (-1) between 1.1 and 1 with each leg lasting 1 s.
		if (GlobalGameSettings.SharedInstance.levels[2] == 0)
		{
			mapBack.DOScale(1.1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
			{
				mapBack.DOScale(1f, 1f)
				.SetEase(Ease.Linear)
				.SetLoops(-1, LoopType.Yoyo);
			});
		}

		Evvanor.Instance.HideBannerAd();
    }

	/// <summary>
	/// Credits the offered coins only when a rewarded video reports "close". Money is added,
	/// rewarded_money is zeroed so it cannot be paid twice, and progress is saved. Any other
	/// response only redraws the counter.
	/// </summary>
	private void RewardedVideoAdRewardedEvent(ObviVo.Unity.Base.SDK.EvvanorAdFinishedResponse response)
    {
		if (response.type == "rewardVideo" && response.reason == "close")
        {
			GameAnalytics.NewDesignEvent("RewardedAd:GetMoney");
			GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Money", rewarded_money, "Rewarded", "video");
			rewardMoney_get = true;
			GlobalGameSettings.SharedInstance.totalMoney += rewarded_money;
			rewarded_money = 0;
			MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
			GlobalGameSettings.SharedInstance.saveBobsRoomProgress();
        } else
        {
			MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
		}

	}

	// Update is called once per frame
	void Update()
	{
		// The M key's coins are a tool for the editor only.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.M))
		{
			GlobalGameSettings.SharedInstance.totalMoney += 10000;
		}

		// The daily bonus button is parked 20 units below the view while there is no bonus to
		// collect, and sits at y = -0.6 otherwise. This is set every frame, so collecting the
		// bonus hides it on the next frame.
		if (GlobalGameSettings.SharedInstance.dailyMoneyBonus == 0)
		{
			takeMoneyButton.transform.localPosition = new Vector3(0f, -20f, 0f);
		}
		else
		{
			takeMoneyButton.transform.localPosition = new Vector3(0f, -0.6f, 0f);
		}

		// Pages left by four when a queued click exists, no slide is running and the list is not
		// on the first page. The list moves +8 units, and the indicator pieces move back by
		// deltaXCostumeLine.
		if (leftClickCount > 0 && costumesMove == false && currentPosInCostumeList > 1)
		{
			costumesMove = true;
			currentPosInCostumeList -= 4;
			leftClickCount--;
			StartCoroutine(MoveElementByX(costumesList, 8f, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLine, -deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineLeft, -deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineRight, -deltaXCostumeLine, 0.5f, 0f));
			refreshCostumePrice();
		}
		// Pages right by four while the page start satisfies pos + 1 < totalCostumes - 2. With 22
		// costumes, pages start at 1, 5, 9, 13, 17 and 21: at 17, 18 < 20 allows the move, and at
		// 21, 22 < 20 stops it.
		if (rightClickCount > 0 && costumesMove == false && currentPosInCostumeList + 1 < GlobalGameSettings.SharedInstance.totalCostumes - 2)
		{
			costumesMove = true;
			currentPosInCostumeList += 4;
			rightClickCount--;
			StartCoroutine(MoveElementByX(costumesList, -8f, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLine, deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineLeft, deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineRight, deltaXCostumeLine, 0.5f, 0f));
			refreshCostumePrice();
		}


		// Converts the mouse position to world space with the cached camera and flattens z, so the
		// 2D raycast starts on the sprite plane.
		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0.0f;

		// A zero direction makes this a point test that returns the collider under the cursor,
		// limited to the layers in mask.
		hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, mask.value);

		// GetMouseButtonDown is true only on the frame the button goes down, so one press triggers
		// one action. The checks below are separate ifs, but each compares against a different
		// collider name.
		if (HasInput() && hit.collider != null)
		{

			Debug.Log(hit.collider.name);

			// Completes a purchase. It closes the dialog, puts the buttons back on layer 5
			// (Unity's UI layer), equips the costume, shows the button's owned sprite, then
			// deducts the price indexed by currentCostumeNumber - 1 and reports the sale to the
			// analytics services.
			if (hit.collider.name == "confirmButton")
			{
				confirmPrice.text = "";
				confirmationShow = false;
				confirmCostumeDialog.SetActive(false);
				CostumeCanvas.SetActive(true);
				// While the dialog is open the buttons are moved to layer 1. Whether the raycast
				// then skips them depends on mask. Here they return to layer 5.
				costumeButton1.layer = 5;
				costumeButton2.layer = 5;
				costumeButton3.layer = 5;
				costumeButton4.layer = 5;
				EquipCostume(currentCostumeNumber);
				// buttonPriceName holds the name given by refreshCostumePrice, for example
				// "costumeButton6", so Find reaches the slot that was clicked on the current page.
				GameObject.Find(buttonPriceName).GetComponent<ButtonScript>().changeSpritesManual(true, false);
				refreshCostumePrice();
				GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1];
				GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.totalMoney);

				var eventName = "costume" + currentCostumeNumber;
				var parameters = new Dictionary<string, object>()
				{
					{"item_name",eventName},
					{"item_type","costume"},
					{"item_price",GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1]}
				};
				Analytics.CustomEvent("item_bought", parameters);

				GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Money", GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1], "Costume", eventName);
				GameAnalytics.NewDesignEvent("BuyOutfit:" + eventName);


				// Sends the same purchase to the hosting page's JavaScript function, one call per
				// field. The price is passed as the final numeric argument with an empty string
				// value.
				Application.ExternalCall("gaCustomEvent", "item_bought", "item_name", eventName, 0);
				Application.ExternalCall("gaCustomEvent", "item_bought", "item_type", "costume", 0);
				Application.ExternalCall("gaCustomEvent", "item_bought", "item_price", "", GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1]);
			}
			// Cancels the purchase. It restores the panel and button layers exactly as the confirm
			// path does, but charges nothing and equips nothing.
			if (hit.collider.name == "confirmCloseButton")
			{
				confirmPrice.text = "";
				confirmationShow = false;
				confirmCostumeDialog.SetActive(false);
				CostumeCanvas.SetActive(true);
				costumeButton1.layer = 5;
				costumeButton2.layer = 5;
				costumeButton3.layer = 5;
				costumeButton4.layer = 5;
			}

			// Room-level buttons. Nothing in this component sets changesShow to true, so within
			// the code shown this block is always entered.
			if (!changesShow)
			{



				// Saves progress before the map scene for the current season loads. A season other
				// than the three listed loads nothing.
				if (hit.collider.name == "roomBackButton")
				{
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					GlobalGameSettings.SharedInstance.saveBobsRoomProgress();
					if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
					{
						SceneManager.LoadSceneAsync("LevelMap");
					}

					if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
					{
						SceneManager.LoadSceneAsync("LevelMapRussia");
					}

					if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
					{
						SceneManager.LoadSceneAsync("LevelMapJapan");
					}
				}

				// Opens the coin offer only when AdManager reports a rewarded ad is available. The
				// shop panels are reset as refreshMainButtons would reset them, except that the
				// button clickability flags are left unchanged.
				if (hit.collider.name == "roomMoneyPlus" && AdManager.rewardedAvailable == true)
				{
					GameObject.Find("newGadgetWindow").transform.position = new Vector3(0f, -20f, 0f);
					GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f, -20f, 0f);
					MainButtons.position = new Vector3(0f, 0f, 0f);
					costumeBack.position = new Vector3(0f, -20f, 0f);
					gadgetBack.position = new Vector3(0f, -20f, 0f);
					trophiesBack.position = new Vector3(0f, -20f, 0f);

					CostumeCanvas.SetActive(false);
					TrophyCanvas.SetActive(false);
					GadgetCanvas.SetActive(false);

					changeCostume.color = new Color(1f, 1f, 1f, 1f);
					manageTrophiesButton.color = new Color(1f, 1f, 1f, 1f);
					getGadget.color = new Color(1f, 1f, 1f, 1f);

					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = "";

					MoneyRewardPlate.position = new Vector3(0f, 0f, 0f);
					// The offered amount is fetched now and kept in rewarded_money, and the ad
					// handler pays it out later.
					rewarded_money = GlobalGameSettings.SharedInstance.get_reward_ads_sum();
					RewardedMoneyText.text = rewarded_money.ToString();

				}


				if (hit.collider.name == "rewardMoneyCloseButton")
				{
					CloseRewardMoney();
				}

				// Accepting closes the plate and starts the video. Payment happens only in
				// RewardedVideoAdRewardedEvent, once the ad reports "close".
				if (hit.collider.name == "rewardMoneyConfirmButton")
				{
					CloseRewardMoney();
					rewardMoney_get = false;
					Evvanor.Instance.PlayRewardVideo("Rewarded_Video_Coins");


				}

				// Opens the costume shop from the main button or from the new-costume popup.
				// refreshMainButtons hides the other panels and greys this button, then
				// refreshCostumePrice fills the current page before the panel is shown.
				if (hit.collider.name == "changeCostume" || hit.collider.name == "newCostumeConfirmButton")
				{
					GameObject.Find("newGadgetWindow").transform.position = new Vector3(0f, -20f, 0f);
					GameObject.Find("newCostumeWindow").transform.position = new Vector3(0f, -20f, 0f);
					MainButtons.position = new Vector3(0f, 0f, 0f);
					refreshMainButtons("changeCostume");
					refreshCostumePrice();

					costumeBack.position = new Vector3(0f, 0f, 0f);

					CostumeCanvas.SetActive(true);
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = "";
					var parameters = new Dictionary<string, object>()
					{
						{"store_type","costume"}
					};
					Analytics.CustomEvent("store_click", parameters);
					Application.ExternalCall("gaCustomEvent", "store_click", "store_type", "costume", 0);
				}
				// newCostumeCloseButton parks the popup 20 units down in local space, while the
				// other handlers move the same window in world space. The two give the same result
				// only if its parent sits at the origin.
				if (hit.collider.name == "newCostumeCloseButton")
				{
					GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0f, -20f, 0f);
					MainButtons.position = new Vector3(0f, 0f, 0f);

				}
				if (hit.collider.name == "newGadgetCloseButton")
				{
					GameObject.Find("newGadgetWindow").transform.position = new Vector3(0f, -20f, 0f);
					MainButtons.position = new Vector3(0f, 0f, 0f);
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = "";

				}

				// Opens the gadget shop from the main button or from the new-gadget popup,
				// following the same steps as the costume shop but without a price refresh.
				if (hit.collider.name == "getGadget" || hit.collider.name == "newGadgetConfirmButton")
				{
					GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0f, -20f, 0f);
					GameObject.Find("newGadgetWindow").transform.position = new Vector3(0f, -20f, 0f);
					MainButtons.position = new Vector3(0f, 0f, 0f);
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = "";
					refreshMainButtons("getGadget");
					gadgetBack.position = new Vector3(0f, 0f, 0f);
					GadgetCanvas.SetActive(true);
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					var parameters = new Dictionary<string, object>()
					{
						{"store_type","gadget"}
					};
					Analytics.CustomEvent("store_click", parameters);

					Application.ExternalCall("gaCustomEvent", "store_click", "store_type", "gadget", 0);
				}

				// Opens the trophy panel and asks TrophyShopScript to check for newly earned
				// trophies before the canvas is shown.
				if (hit.collider.name == "manageTrophiesButton")
				{
					refreshMainButtons(hit.collider.name);
					trophiesBack.position = new Vector3(0f, 0f, 0f);
					trophiesBack.GetComponent<TrophyShopScript>().checkForNewTrophies();
					TrophyCanvas.SetActive(true);

					var parameters = new Dictionary<string, object>()
					{
						{"store_type","trophies"}
					};
					Analytics.CustomEvent("store_click", parameters);
					Application.ExternalCall("gaCustomEvent", "store_click", "store_type", "trophies", 0);

				}

				// Collects the daily bonus. The bonus is added to money, zeroed, saved and the
				// storage counter is reset to 0. A timestamp request then starts, and
				// WaitForRequest stores its result.
				if (hit.collider.name == "takeMoneyButton")
				{
					GlobalGameSettings.SharedInstance.totalMoney += GlobalGameSettings.SharedInstance.dailyMoneyBonus;
					GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Money", GlobalGameSettings.SharedInstance.dailyMoneyBonus, "TrophyBonus", "bonus");
					MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
					GlobalGameSettings.SharedInstance.dailyMoneyBonus = 0;
					GlobalGameSettings.SharedInstance.saveBobsRoomProgress();
					GameObject.Find("StorageMoneyCounter").GetComponent<UniversalCounterScript>().showScore(0);
					GameObject.Find("takeMoneyButton").GetComponent<ButtonScript>().playClick();

					www = new WWW(url);

					StartCoroutine(WaitForRequest(www));


				}
			}



			// Panel-level buttons, costume clicks and arrows, all ignored while the purchase
			// dialog is open.
			if (!confirmationShow)
			{

				if (hit.collider.name == "costumeWindowCloseButton")
				{
					changesShow = false;
					refreshMainButtons("");
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
				}

				if (hit.collider.name == "closeGadgetsButton")
				{
					changesShow = false;
					refreshMainButtons("");
				}

				if (hit.collider.name == "closeTrophiesButton")
				{
					changesShow = false;
					refreshMainButtons("");
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
				}

				// Arrow clicks are only queued here. Update performs the move on a later frame,
				// once no slide is running.
				if (hit.collider.name == "arrowButtonLeft" && costumesMove == false)
				{
					rightClickCount = 0;
					leftClickCount++;
				}

				if (hit.collider.name == "arrowButtonRight" && costumesMove == false)
				{
					leftClickCount = 0;
					rightClickCount++;
				}

				// The "Robot" tag marks a visible costume slot, and refreshCostumePrice removes
				// the tag from empty slots. The slot's name decides the costume number, for
				// example "costumeButton13" gives 13.
				if (hit.collider.tag == "Robot")
				{
					buttonPriceName = hit.collider.name;
					if (buttonPriceName == "costumeButton1")
					{
						currentCostumeNumber = 1;
					}
					if (buttonPriceName == "costumeButton2")
					{
						currentCostumeNumber = 2;
					}
					if (buttonPriceName == "costumeButton3")
					{
						currentCostumeNumber = 3;

					}
					if (buttonPriceName == "costumeButton4")
					{
						currentCostumeNumber = 4;

					}
					if (buttonPriceName == "costumeButton5")
					{
						currentCostumeNumber = 5;

					}
					if (buttonPriceName == "costumeButton6")
					{
						currentCostumeNumber = 6;

					}
					if (buttonPriceName == "costumeButton7")
					{
						currentCostumeNumber = 7;

					}
					if (buttonPriceName == "costumeButton8")
					{
						currentCostumeNumber = 8;

					}
					if (buttonPriceName == "costumeButton9")
					{
						currentCostumeNumber = 9;

					}
					if (buttonPriceName == "costumeButton10")
					{
						currentCostumeNumber = 10;

					}
					if (buttonPriceName == "costumeButton11")
					{
						currentCostumeNumber = 11;
					}
					if (buttonPriceName == "costumeButton12")
					{
						currentCostumeNumber = 12;
					}
					if (buttonPriceName == "costumeButton13")
					{
						currentCostumeNumber = 13;
					}
					if (buttonPriceName == "costumeButton14")
					{
						currentCostumeNumber = 14;
					}
					if (buttonPriceName == "costumeButton15")
					{
						currentCostumeNumber = 15;
					}
					if (buttonPriceName == "costumeButton16")
					{
						currentCostumeNumber = 16;
					}
					if (buttonPriceName == "costumeButton17")
					{
						currentCostumeNumber = 17;
					}
					if (buttonPriceName == "costumeButton18")
					{
						currentCostumeNumber = 18;
					}
					if (buttonPriceName == "costumeButton19")
					{
						currentCostumeNumber = 19;
					}
					if (buttonPriceName == "costumeButton20")
					{
						currentCostumeNumber = 20;
					}
					if (buttonPriceName == "costumeButton21")
					{
						currentCostumeNumber = 21;
					}
					if (buttonPriceName == "costumeButton22")
					{
						currentCostumeNumber = 22;
					}
					// An owned costume is toggled rather than bought. getCostumeNumber is compared
					// with currentCostumeNumber - 1, so a click on the costume already worn
					// switches to costume 1, and any other owned costume is equipped.
					if (GlobalGameSettings.SharedInstance.franceCostumes[currentCostumeNumber - 1] == 1)
					{
						Debug.Log("currentCostumeNumber " + currentCostumeNumber);
						Debug.Log("GlobalGameSettings.SharedInstance.getCostumeNumber() " + GlobalGameSettings.SharedInstance.getCostumeNumber());
						if (currentCostumeNumber - 1 == GlobalGameSettings.SharedInstance.getCostumeNumber())
						{
							EquipCostume(1);
						}
						else
						{
							EquipCostume(currentCostumeNumber);
						}
					}
					else
					{
						// Not owned: the dialog opens only if the money left after paying would be
						// above 0. For example, with 500 coins and a price of 500 the difference
						// is 0, so the rewarded coin offer appears instead.
						if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1] > 0)
						{
							confirmationShow = true;
							confirmCostumeDialog.SetActive(true);
							CostumeCanvas.SetActive(false);
							costumeButton1.layer = 1;
							costumeButton2.layer = 1;
							costumeButton3.layer = 1;
							costumeButton4.layer = 1;
							confirmPrice.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentCostumeNumber - 1].ToString();
						}
						else
						{
							ShowRewardedVideoPopup();
						}
					}
						
					

				}


			}

		}

	}

	/// <summary>
	/// Redraws the coin counter from the shared money total.
	/// </summary>
	private void RewardedVideoAdClosedEvent()
    {

		MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
	}

	/// <summary>
	/// Shows the coin offer plate without resetting the shop panels, so it can open on top of the
	/// costume shop when money is short.
	/// </summary>
	internal void ShowRewardedVideoPopup()
    {
		MoneyRewardPlate.position = new Vector3(0f, 0f, 0f);
		rewarded_money = GlobalGameSettings.SharedInstance.get_reward_ads_sum();
		RewardedMoneyText.text = rewarded_money.ToString();
	}

	/// <summary>
	/// Fills the four visible slots for the page that starts at currentPosInCostumeList. With pos
	/// 5, array indices 4 to 7 fill the slots, which become costumeButton5 to costumeButton8.
	/// </summary>
	private void refreshCostumePrice()
	{
		// Button 1 and button 2 get their owned or unowned sprites here. Buttons 3 and 4 are
		// handled at the end, only while pos < 21.
		if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList - 1] == 1)
		{
			costumeButton1.GetComponent<ButtonScript>().changeSpritesManual(true, false);
		}
		else
		{
			costumeButton1.GetComponent<ButtonScript>().changeSpritesManual(false, false);
		}

		if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList] == 1)
		{
			costumeButton2.GetComponent<ButtonScript>().changeSpritesManual(true, false);
		}
		else
		{
			costumeButton2.GetComponent<ButtonScript>().changeSpritesManual(false, false);
		}
		// A slot is shown only if the costume is enabled in tempCostumesForShowInShop. The slot is
		// then renamed and numbered for its costume, tagged so clicks register, and shows a price
		// only when the costume is not owned.
		if (GlobalGameSettings.SharedInstance.tempCostumesForShowInShop[currentPosInCostumeList - 1] == 1)
		{


			priceText1.text = costumeDescText[currentPosInCostumeList - 1];
			costumeButton1.name = "costumeButton" + currentPosInCostumeList;
			costumeButton1.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList;
			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList - 1] == 0)
			{

				costumePriceText1.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentPosInCostumeList - 1].ToString();
			}
			else
			{
				costumePriceText1.text = "";
			}
			costumeButton1.tag = "Robot";
			costumeButton1.SetActive(true);
		}
		else
		{
			// Empty slot: the slot is renamed "empty", untagged and deactivated, so the
			// name-to-number mapping in Update cannot match it.
			priceText1.text = "";
			costumeButton1.name = "empty";
			costumeButton1.SetActive(false);
			costumeButton1.tag = "Untagged";
			costumePriceText1.text = "";
		}
		// Slots 2 to 4 also require their index to be within totalCostumes - 1. The array is read
		// before that bound is checked, so the array must be long enough for index pos + 2 on the
		// last page.
		if (GlobalGameSettings.SharedInstance.tempCostumesForShowInShop[currentPosInCostumeList] == 1 && currentPosInCostumeList <= GlobalGameSettings.SharedInstance.totalCostumes - 1)
		{
			priceText2.text = costumeDescText[currentPosInCostumeList];
			costumeButton2.name = "costumeButton" + (currentPosInCostumeList + 1);
			costumeButton2.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 1;
			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList] == 0)
			{

				costumePriceText2.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentPosInCostumeList].ToString();
			}
			else
			{
				costumePriceText2.text = "";
			}
			costumeButton2.tag = "Robot";
			costumeButton2.SetActive(true);
		}
		else
		{
			priceText2.text = "";
			costumeButton2.name = "empty";
			costumeButton2.SetActive(false);
			costumeButton2.tag = "Untagged";
			costumePriceText2.text = "";
		}
		if (GlobalGameSettings.SharedInstance.tempCostumesForShowInShop[currentPosInCostumeList + 1] == 1 && currentPosInCostumeList + 1 <= GlobalGameSettings.SharedInstance.totalCostumes - 1)
		{
			priceText3.text = costumeDescText[currentPosInCostumeList + 1];
			costumeButton3.name = "costumeButton" + (currentPosInCostumeList + 2);
			costumeButton3.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 2;
			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList + 1] == 0)
			{

				costumePriceText3.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentPosInCostumeList + 1].ToString();
			}
			else
			{
				costumePriceText3.text = "";
			}
			costumeButton3.tag = "Robot";
			costumeButton3.SetActive(true);
		}
		else
		{
			priceText3.text = "";
			costumeButton3.name = "empty";
			costumeButton3.SetActive(false);
			costumeButton3.tag = "Untagged";
			costumePriceText3.text = "";
		}
		if (GlobalGameSettings.SharedInstance.tempCostumesForShowInShop[currentPosInCostumeList + 2] == 1 && currentPosInCostumeList + 2 <= GlobalGameSettings.SharedInstance.totalCostumes - 1)
		{
			priceText4.text = costumeDescText[currentPosInCostumeList + 2];

			costumeButton4.name = "costumeButton" + (currentPosInCostumeList + 3);
			costumeButton4.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 3;
			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList + 2] == 0)
			{

				costumePriceText4.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[currentPosInCostumeList + 2].ToString();
			}
			else
			{
				costumePriceText4.text = "";
			}
			costumeButton4.tag = "Robot";
			costumeButton4.SetActive(true);
		}
		else
		{
			priceText4.text = "";
			costumeButton4.name = "empty";
			costumeButton4.SetActive(false);
			costumeButton4.tag = "Untagged";
			costumePriceText4.text = "";
		}

		// On the page that starts at 21, the sprites of buttons 3 and 4 are not updated.
		if (currentPosInCostumeList < 21)
		{
			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList + 1] == 1)
			{
				costumeButton3.GetComponent<ButtonScript>().changeSpritesManual(true, false);
			}
			else
			{
				costumeButton3.GetComponent<ButtonScript>().changeSpritesManual(false, false);
			}

			if (GlobalGameSettings.SharedInstance.franceCostumes[currentPosInCostumeList + 2] == 1)
			{
				costumeButton4.GetComponent<ButtonScript>().changeSpritesManual(true, false);
			}
			else
			{
				costumeButton4.GetComponent<ButtonScript>().changeSpritesManual(false, false);
			}
		}
	}

	/// <summary>
	/// Sizes the page indicator for the total costume count, about one indicator step per page of
	/// four. The indicator line is set to one page's width, and its shift per page is
	/// deltaXCostumeLine. For example, 10 costumes fall in the 9 to 12 tier, giving three pages
	/// with a step of 1.9 and a line scale of 23.3.
	/// </summary>
	public void refreshCostumeLine()
	{
		// Each tier covers four costumes. The step shrinks as the page count grows: 2.8, 1.9, 1.4,
		// 1.12 and then 0.96 for more than 20 costumes.
		if (GlobalGameSettings.SharedInstance.totalCostumes > 4 && GlobalGameSettings.SharedInstance.totalCostumes < 9)
		{
			deltaXCostumeLine = 2.8f;
			costumeLineSideBasePositionsX *= 0.5f;
			costumeLine.localPosition = new Vector2(-deltaXCostumeLine * 0.5f, -2.02f);
			costumeLine.localScale = new Vector3(35f, 1f, 1f);
			costumeLineRight.localPosition = new Vector3(0.05f, -2.02f, 0f);
		}
		else if (GlobalGameSettings.SharedInstance.totalCostumes > 8 && GlobalGameSettings.SharedInstance.totalCostumes < 13)
		{
			deltaXCostumeLine = 1.9f;
			costumeLineSideBasePositionsX *= 0.33f;
			costumeLine.localPosition = new Vector2(-deltaXCostumeLine, -2.02f);
			costumeLine.localScale = new Vector3(23.3f, 1f, 1f);
			costumeLineRight.localPosition = new Vector3(-0.91f, -2.02f, 0f);
		}
		else if (GlobalGameSettings.SharedInstance.totalCostumes > 12 && GlobalGameSettings.SharedInstance.totalCostumes < 17)
		{
			deltaXCostumeLine = 1.4f;
			costumeLineSideBasePositionsX *= 0.25f;
			costumeLine.localPosition = new Vector2(-deltaXCostumeLine * 1.5f, -2.02f);
			costumeLine.localScale = new Vector3(17.5f, 1f, 1f);
			costumeLineRight.localPosition = new Vector3(-1.34f, -2.02f, 0f);
		}
		else if (GlobalGameSettings.SharedInstance.totalCostumes > 16 && GlobalGameSettings.SharedInstance.totalCostumes < 21)
		{
			deltaXCostumeLine = 1.12f;
			costumeLineSideBasePositionsX *= 0.2f;
			costumeLine.localPosition = new Vector2(-deltaXCostumeLine * 2f, -2.02f);
			costumeLine.localScale = new Vector3(14f, 1f, 1f);
			costumeLineRight.localPosition = new Vector3(-1.62f, -2.02f, 0f);
		}
		else if (GlobalGameSettings.SharedInstance.totalCostumes > 20)
		{
			// Unlike the other tiers, the line position here is a fixed -2.4 instead of a multiple
			// of the step.
			deltaXCostumeLine = 0.96f;
			costumeLineSideBasePositionsX *= 0.166f;
			costumeLine.localPosition = new Vector2(-2.4f, -2.02f);
			costumeLine.localScale = new Vector3(10f, 1f, 1f);
			costumeLineRight.localPosition = new Vector3(-1.94f, -2.02f, 0f);
		}
	}

	/// <summary>
	/// Resets the three shop panels: each is parked 20 units down, its canvas is turned off and its
	/// main button is restored to white and made clickable. If a button name is given, that button
	/// is then greyed to 0.3 and marked not clickable. An empty string leaves every button in its
	/// normal state.
	/// </summary>
	private void refreshMainButtons(string currentSelectedButton)
	{

		costumeBack.position = new Vector3(0f, -20f, 0f);
		gadgetBack.position = new Vector3(0f, -20f, 0f);
		trophiesBack.position = new Vector3(0f, -20f, 0f);

		CostumeCanvas.SetActive(false);
		TrophyCanvas.SetActive(false);
		GadgetCanvas.SetActive(false);

		changeCostume.color = new Color(1f, 1f, 1f, 1f);
		manageTrophiesButton.color = new Color(1f, 1f, 1f, 1f);
		getGadget.color = new Color(1f, 1f, 1f, 1f);

		changeCostumeBut.GetComponent<ButtonScript>().notClickable = false;
		manageTrophiesBut.GetComponent<ButtonScript>().notClickable = false;
		getGadgetBut.GetComponent<ButtonScript>().notClickable = false;

		// Find uses the name passed in, so it must be the name of an active scene object that has
		// both a SpriteRenderer and a ButtonScript.
		if (currentSelectedButton != "")
		{
			GameObject.Find(currentSelectedButton).GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f, 1f);
			GameObject.Find(currentSelectedButton).GetComponent<ButtonScript>().notClickable = true;
		}
	}

	/// <summary>
	/// Hides the coin offer plate and clears its text. rewarded_money is left as it is for the ad
	/// handler to pay out.
	/// </summary>
	private void CloseRewardMoney()
    {
		MoneyRewardPlate.position = new Vector3(0f, -20f, 0f);
		RewardedMoneyText.text = "";
	}

	/// <summary>
	/// Passes the costume to the costume manager component for the current season. With any other
	/// season value nothing happens.
	/// </summary>
	private void EquipCostume(int costume_number)
	{
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			Costumes.GetComponent<CostumeManagerScript>().hangCostume(costume_number);
		}

		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			Costumes.GetComponent<CostumeManagerScriptRussia>().hangCostume(costume_number);
		}

		if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
		{
			Costumes.GetComponent<CostumeManagerScriptJapan>().hangCostume(costume_number);
		}
	}

	/// <summary>
	/// Returns true only on the frame the left mouse button goes down.
	/// </summary>
	bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// Returns true only on the frame the left mouse button is released.
	/// </summary>
	bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}

	Vector3 GetInputPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Slides the costume list by moveAmmount along local X over time seconds, then clears
	/// costumesMove, so that only this coroutine ends the page-turn lock.
	/// </summary>
	IEnumerator MoveElementByX(Transform element, float moveAmmount, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		float i = 0.0f;
		float rate = 1.0f / time;
		Vector3 startPos = element.localPosition;
		Vector3 endPos = startPos;
		endPos.x += moveAmmount;
		// The progress i grows by deltaTime / time. With time 0.5 at 60 fps that is about 0.033
		// per frame, or roughly 30 frames. Vector3.Lerp clamps i to 1, so an overshoot still ends
		// exactly on endPos.
		while (i < 1.0)
		{
			i += Time.deltaTime * rate;
			element.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return 0;
		}
		costumesMove = false;
	}

	/// <summary>
	/// Same slide for the indicator pieces, but it leaves costumesMove alone, so three of these can
	/// run alongside MoveElementByX.
	/// </summary>
	IEnumerator MoveElementByX2(Transform element, float moveAmmount, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		float i = 0.0f;
		float rate = 1.0f / time;
		Vector3 startPos = element.localPosition;
		Vector3 endPos = startPos;
		endPos.x += moveAmmount;
		while (i < 1.0)
		{
			i += Time.deltaTime * rate;
			element.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return 0;
		}
	}

	/// <summary>
	/// Waits for the timestamp request. On success the response text becomes both currentTime and
	/// timestamp. On error both are set to "0". Either result is persisted with saveTimestamp.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;

		// check for errors
		if (www.error == null)
		{
			GlobalGameSettings.SharedInstance.currentTime = www.text;
			GlobalGameSettings.SharedInstance.timestamp = GlobalGameSettings.SharedInstance.currentTime;
			GlobalGameSettings.SharedInstance.saveTimestamp();
			Debug.Log("currentTime " + GlobalGameSettings.SharedInstance.currentTime);
			Debug.Log("timestamp " + GlobalGameSettings.SharedInstance.timestamp);
		}
		else
		{
			GlobalGameSettings.SharedInstance.currentTime = "0";
			GlobalGameSettings.SharedInstance.timestamp = "0";
			GlobalGameSettings.SharedInstance.saveTimestamp();
		}
	}
}
