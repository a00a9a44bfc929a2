/*
 * Drives Bob's room scripts through whole user flows. Each test builds the named objects the
 * scripts look up and sets the static Game state. It then advances frames and taps named objects
 * through EngineHost, and checks Game's fields, the names of the sprites renderers show, the text
 * of UI labels and where objects sit. Sprites and texts are named by prefix plus index (g0, g1,
 * desc4), so an assertion on a name tells which index a script picked. All fixture building and
 * Game settings come before the first Step or Run. In these checks windows and buttons count as
 * open at y 0 and as parked at y -20, and Restart shows whether a value was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObviVo.Unity.Base.Implementations;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

// Bob's room (issue 7) in each season: BobRoomInputManagerScript with the season's gadget shop, costume manager
// and trophy shop, built from the objects they look up. The Starts run in the scene's order: the shops first (their
// texts live under the canvases the room deactivates), then the room, then the costume manager (it calls back into
// the room).
public class BobsRoomTests : GameTest
{
    /// <summary>
    /// Counts the holders Btn has made; Btn uses it to lay them out on a grid 20 wide.
    /// </summary>
    int holders;
    /// <summary>
    /// Every label made by Txt, keyed by name, so Said reads it without a scene search; a second
    /// Txt with the same name replaces the entry.
    /// </summary>
    readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();
    /// <summary>
    /// Kept so tests can check activeSelf on the canvases and the confirm dialog directly.
    /// </summary>
    GameObject costumeCanvas, gadgetCanvas, trophyCanvas, dialog;

    /// <summary>
    /// A sprite is identified only by its name; assertions compare names, never images.
    /// </summary>
    static Sprite S(string name) { return new Sprite { name = name }; }
    /// <summary>
    /// Sprites("g", 3) gives g0, g1 and g2, so the name a renderer ends up with shows which list
    /// index a script used.
    /// </summary>
    static List<Sprite> Sprites(string prefix, int count) { return Enumerable.Range(0, count).Select(i => S(prefix + i)).ToList(); }
    /// <summary>
    /// Texts("desc", 22) gives desc0 to desc21, in the same way as Sprites.
    /// </summary>
    static string[] Texts(string prefix, int count) { return Enumerable.Range(0, count).Select(i => prefix + i).ToArray(); }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // With no parent the object stays at the root; SetParent with false keeps its local
        // position as given rather than its world position.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static SpriteRenderer Spr(string name, Transform parent = null) { return Child(name, parent).AddComponent<SpriteRenderer>(); }
    /// <summary>
    /// Besides adding the Text, this records it in texts under its name, which is what Said needs.
    /// </summary>
    Text Txt(string name, GameObject parent = null) { return texts[name] = Child(name, parent == null ? null : parent.transform).AddComponent<Text>(); }
    static Transform At(string name) { return GameObject.Find(name).transform; }
    /// <summary>
    /// Throws if the renderer shows no sprite, since the name is read off a null sprite.
    /// </summary>
    static string Sprite(string name) { return Find<SpriteRenderer>(name).sprite.name; }
    /// <summary>
    /// Throws KeyNotFoundException for a label that was never made with Txt.
    /// </summary>
    string Said(string name) { return texts[name].text; }

    // A tappable sprite button on a holder of its own, far from where the scripts park things, so the local
    // positions the scripts give it never overlap another button. Slots whose sprite the shop draws have no
    // ButtonScript.
    GameObject Btn(string name, Transform parent = null, bool look = true)
    {
        int i = holders++;
        // Example: the first button (i 0) gets a holder at (20, 20), the twentieth (i 19) at (77,
        // 20) and the twenty-first (i 20) at (20, 23). A holder is made only when no parent is
        // given.
        GameObject go = Child(name, parent ?? Make("holder", 20 + 3 * (i % 20), 20 + 3 * (i / 20)).transform);
        // A 1 by 1 collider on a 3-unit grid means a tap at one button's centre cannot land on
        // another.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        go.AddComponent<SpriteRenderer>();
        // Without look, the object has only the collider and an empty renderer, with no
        // ButtonScript or sound.
        if (!look) return go;
        // The clip is named so a test can read AudioSource.lastPlayed and see that the press
        // played it.
        go.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
        ButtonScript b = go.AddComponent<ButtonScript>();
        b.buttonName = go;
        // -1 sets every bit of the mask, so no layer is excluded.
        b.layerMask = -1;
        // Five distinct sprite names, so a test can tell from the renderer which button state
        // ButtonScript chose.
        b.buttonUpSprite = S("up");
        b.buttonDownSprite = S("down");
        b.buttonPutonUpSprite = S("putonUp");
        b.buttonPutonDownSprite = S("putonDown");
        b.buttonLack = S("lack");
        return go;
    }

    // The digits a sprite counter shows, from its highest renderer down (hidden ones left out).
    static string Shown(string prefix, int count)
    {
        string s = "";
        for (int i = count; i >= 1; i--)
        {
            SpriteRenderer r = Find<SpriteRenderer>(prefix + i);
            if (r.color.a > 0) s += r.sprite == null ? "?" : r.sprite.name;
        }
        return s;
    }

    static void Digits(string prefix, int count)
    {
        // Makes renderers prefix1 to prefixcount at the root.
        for (int i = 1; i <= count; i++) Spr(prefix + i);
    }

    // The season is loaded as the map leaves it; level 1 done, level 2 open, every gadget already announced.
    void Room(string season, bool gadgets = false, bool trophies = false)
    {
        Game.initVariables(season);
        Game.levels[0] = 2;
        Game.levels[1] = 1;
        // Tests that want an announcement set some of these flags back to 0 after Room.
        for (int i = 0; i < 6; i++) Game.firstOpenGadget[i] = 1;

        Camera();
        // Each of these buttons gets a holder of its own through Btn.
        foreach (string name in new[] { "changeCostume", "manageTrophiesButton", "getGadget", "roomBackButton", "takeMoneyButton", "roomMoneyPlus",
            "rewardMoneyCloseButton", "rewardMoneyConfirmButton", "costumeWindowCloseButton", "closeGadgetsButton", "closeTrophiesButton",
            "arrowButtonLeft", "arrowButtonRight", "newCostumeConfirmButton", "newCostumeCloseButton", "newGadgetConfirmButton", "newGadgetCloseButton",
            "costumeButton1", "costumeButton2", "costumeButton3", "costumeButton4" })
        {
            Btn(name);
        }
        Make("MainButtons");
        // Parked at y -20; the tests read 0 as open and -20 as closed for these windows and
        // plates.
        foreach (string name in new[] { "costumeBack", "gadgetBack", "trophiesBack", "newCostumeWindow", "newGadgetWindow", "MoneyRewardPlate" }) Make(name, 0, -20);
        foreach (string name in new[] { "costumesList", "costumeLineLeft", "costumeLine", "costumeLineRight" }) Make(name);
        costumeCanvas = Make("CostumeCanvas");
        gadgetCanvas = Make("GadgetCanvas");
        trophyCanvas = Make("TrophyCanvas");
        // The dialog is placed away from the button holders, which sit at x 20 and above.
        dialog = Make("confirmCostumeDialog", -30, 0);
        Btn("confirmButton", dialog.transform);
        // The close button sits 3 units above confirmButton, which is also under the dialog, so
        // each gets its own taps.
        Btn("confirmCloseButton", Child("holder", dialog.transform).transform).transform.parent.localPosition = new Vector3(0, 3, 0);
        foreach (string name in new[] { "costumeConfirmPrice", "costumeText1", "costumeText2", "costumeText3", "costumeText4", "costumePriceText1",
            "costumePriceText2", "costumePriceText3", "costumePriceText4", "RewardedMoneyText", "NewGadgetWindowText" })
        {
            // Labels whose names start with "costume", costumeConfirmPrice included, go under the
            // costume canvas; the rest stay at the root.
            Txt(name, name.StartsWith("costume") ? costumeCanvas : null);
        }
        // The tests read this renderer's sprite to see the costume Bob wears.
        Make("Costumes").AddComponent<SpriteRenderer>();

        Digits("mdc", 7);
        // The total-money counter; Shown("mdc", 7) reads what it displays.
        MoneyCounterScript money = Make("MoneyCounter").AddComponent<MoneyCounterScript>();
        money.digits = Sprites("", 10);
        money.isTotalMoneyCounter = true;
        Digits("smc", 6);
        GameObject storage = Make("StorageMoneyCounter");
        storage.AddComponent<AudioSource>();
        // The storage counter is handed its six digit renderers one by one, unlike the money
        // counter.
        UniversalCounterScript counter = storage.AddComponent<UniversalCounterScript>();
        counter.digits = Sprites("", 10);
        counter.mdc1 = Find<SpriteRenderer>("smc1"); counter.mdc2 = Find<SpriteRenderer>("smc2"); counter.mdc3 = Find<SpriteRenderer>("smc3");
        counter.mdc4 = Find<SpriteRenderer>("smc4"); counter.mdc5 = Find<SpriteRenderer>("smc5"); counter.mdc6 = Find<SpriteRenderer>("smc6");

        // The trophy shop is always added, because the room is linked to it at the end; it is
        // enabled and given its objects only when trophies is true.
        TrophyShopScript trophyShop = GameObject.Find("trophiesBack").AddComponent<TrophyShopScript>();
        trophyShop.trophiesSprites = Sprites("t", 14);
        trophyShop.enabled = trophies;
        if (trophies) TrophyObjects(trophyShop);
        // dynamic because the three gadget shop classes are separate types with the same field
        // names; the fields are bound when the test runs, so a misspelled one fails only then.
        dynamic gadgetShop = gadgets ? GadgetObjects(season) : null;

        BobRoomInputManagerScript room = Make("Menuelements").AddComponent<BobRoomInputManagerScript>();
        // The room gets 22 descriptions per variant, matching the 22 costumes Japan has.
        room.costumeDescText = Texts("desc", 22);
        room.costumeDescTextNoBonusFrance = Texts("descF", 22);
        room.costumeDescTextNoBonusRussia = Texts("descR", 22);
        // Set only once the room exists, since the shops point back to it.
        trophyShop.bobRoom = room;
        if (gadgets) gadgetShop.bobRoom = room;
    }

    dynamic GadgetObjects(string season)
    {
        Spr("newGadgetIcon");
        // Three belt slots, each with a table picture, a slot picture, a number and a remove
        // button.
        for (int i = 1; i <= 3; i++)
        {
            Spr("gadgetSlot" + i);
            Spr("tableGadget" + i);
            Spr("slotGadget" + i);
            Spr("gadgetSlotNumber" + i);
            Btn("gadgetSlotRemove" + i);
        }
        // buySlot hangs under the belt, which sits on its own holder at (-40, 0).
        Btn("buySlot", Spr("belt", Make("holder", -40, 0).transform).transform);
        for (int i = 1; i <= 6; i++)
        {
            Spr("gadgetPlate" + i);
            Txt("gadgetPriceText" + i, gadgetCanvas);
            Btn("buyGadget" + i);
        }
        foreach (string name in new[] { "beltPriceText", "BeltTitleText", "BeltDescText" }) Txt(name, gadgetCanvas);
        // Titles, descriptions and info texts exist for gadgets 2 to 6 only.
        for (int i = 2; i <= 6; i++)
        {
            Spr("pgadget" + i);
            Txt("GadgetTitleText" + i, gadgetCanvas);
            Txt("GadgetDescText" + i, gadgetCanvas);
            Txt("g" + i + "textInfo", gadgetCanvas);
        }
        // Any season other than russia or japan gets the France shop.
        Type type = season == "russia" ? typeof(GadgetsShopRussiaScript) : season == "japan" ? typeof(GadgetsShopJapanScript) : typeof(GadgetsShopScript);
        dynamic shop = GameObject.Find("gadgetBack").AddComponent(type);
        // Seven names for six gadgets: index 0 is the empty look (an emptied slot shows g0) and
        // index n shows gadget n.
        shop.gadgetsSprites = Sprites("g", 7);
        shop.newGadgetsSprites = Sprites("new", 6);
        shop.slotGadget = S("slot");
        shop.slotGadgetEmpty = S("slotLocked");
        shop.equipGadget = S("equip");
        shop.removeGadget = S("remove");
        shop.belt3 = S("belt3");
        shop.newItem = S("newItem");
        return shop;
    }

    void TrophyObjects(TrophyShopScript shop)
    {
        // Example: selecting trophy 2 shows name2, so the list is indexed by trophy number.
        shop.trophyNames = Texts("name", 14).ToList();
        shop.trophyDescs = Texts("about", 14).ToList();
        // Distinct names let tests see which slot look the shop chose, such as storageSlotSelected
        // on a picked slot.
        shop.storageSlot = S("storageSlot");
        shop.storageSlotSelected = S("storageSlotSelected");
        shop.showcaseSlot = S("showcaseSlot");
        shop.showcaseSlotEmpty = S("showcaseLocked");
        shop.showcaseSlotSelected = S("showcaseSelected");
        Spr("selectedTrophy");
        // Parked at y -20; selecting a trophy raises it to -1.18.
        Make("selectedTrophyCard", -1.87f, -20);
        Make("Podiums");
        for (int i = 1; i <= 3; i++)
        {
            // Showcase slots get no ButtonScript, because the shop draws their sprites; the same
            // holds for the storage slots below.
            Btn("showcaseSlot" + i, null, false);
            Spr("showcaseTrophySlot" + i);
            Spr("showcaseSlotSelected" + i);
            Spr("trophyOnPodium" + i);
            Spr("trophyPodium" + i);
            Btn("trophySlotRemove" + i);
            // Only slots 2 and 3 can be bought; the first showcase slot starts open.
            if (i > 1) Btn("buyTrophySlot" + i);
        }
        Btn("toExposition");
        foreach (string name in new[] { "trophyName", "trophyDesc", "trophyMoneyInStorage", "storageMoney", "tmis1", "tmis2", "trophySlotPriceText2", "trophySlotPriceText3" })
        {
            Txt(name, trophyCanvas);
        }
        for (int i = 1; i <= 12; i++)
        {
            Btn("slotTrophy" + i, null, false);
            GameObject trophy = Spr("trophyInSlot" + i).gameObject;
            trophy.AddComponent<AudioSource>().clip = new AudioClip { name = "pop" };
            // slotNumber is zero-based, so trophyInSlot1 watches storage index 0.
            trophy.AddComponent<TrophyAppearScript>().slotNumber = i - 1;
        }
        // The room's trophies 1 to 13 show full1 to full13; a showcased trophy's one is hidden
        // (alpha 0).
        for (int i = 1; i <= 13; i++) Spr("franceTropy" + i + "Full").sprite = S("full" + i);
        for (int i = 0; i < 4; i++) Spr("storage_slot" + i);
        Make("shelf");
        Make("Trophies").AddComponent<TrophyInRoomScript>().trophiesSprites = Sprites("t", 14);
    }

    // The season's costume manager on Costumes, after the room; the costume grid it fills.
    static void Costumes(string season)
    {
        // The grid size per season: Russia 17, Japan 22, and France, or any other name, 12.
        int count = season == "russia" ? 17 : season == "japan" ? 22 : 12;
        for (int i = 0; i < count; i++) Spr("costume" + i);
        Spr("newCostumeItem");
        GameObject costumes = GameObject.Find("Costumes");
        // France's manager has only its own art; Russia adds 17 no-France-bonus pictures (nf),
        // Japan 11 of those and 7 no-Russia-bonus ones (nr). A season name outside these three
        // adds no manager.
        if (season == "france") costumes.AddComponent<CostumeManagerScript>().costumes = Sprites("c", 12);
        if (season == "russia")
        {
            CostumeManagerScriptRussia m = costumes.AddComponent<CostumeManagerScriptRussia>();
            m.costumes = Sprites("c", 17);
            m.costumesNoBonusFrance = Sprites("nf", 17);
        }
        if (season == "japan")
        {
            CostumeManagerScriptJapan m = costumes.AddComponent<CostumeManagerScriptJapan>();
            m.costumes = Sprites("c", 22);
            m.costumesNoBonusFrance = Sprites("nf", 11);
            m.costumesNoBonusRussia = Sprites("nr", 7);
        }
    }

    // ---- Room: tabs and back ----

    [Fact]
    public void TabsOpenOneAtATimeAndClose()
    {
        Room("france");
        EngineHost.Step();
        // After the first frame no tab or dialog is open.
        Assert.False(costumeCanvas.activeSelf || gadgetCanvas.activeSelf || trophyCanvas.activeSelf || dialog.activeSelf);

        EngineHost.TapObject("changeCostume");
        // Opening a tab raises its back panel to y 0 and makes its own button unclickable, dimming
        // its red channel to 0.3.
        Assert.True(costumeCanvas.activeSelf);
        Assert.Equal(0, At("costumeBack").position.y);
        Assert.True(Find<ButtonScript>("changeCostume").notClickable);
        Assert.Equal(0.3f, Find<SpriteRenderer>("changeCostume").color.r, 3);

        EngineHost.TapObject("getGadget");
        // Switching tabs closes the previous one: its panel is parked again and its button is
        // clickable once more.
        Assert.False(costumeCanvas.activeSelf);
        Assert.True(gadgetCanvas.activeSelf);
        Assert.Equal(-20, At("costumeBack").position.y);
        Assert.Equal(0, At("gadgetBack").position.y);
        Assert.False(Find<ButtonScript>("changeCostume").notClickable);

        EngineHost.TapObject("manageTrophiesButton");
        Assert.True(trophyCanvas.activeSelf);
        Assert.False(gadgetCanvas.activeSelf);
        Assert.Equal(0, At("trophiesBack").position.y);

        EngineHost.TapObject("closeTrophiesButton");
        Assert.False(costumeCanvas.activeSelf || gadgetCanvas.activeSelf || trophyCanvas.activeSelf);
        Assert.Equal(-20, At("trophiesBack").position.y);
        // Closing restores the tab button's colour to full red.
        Assert.Equal(1, Find<SpriteRenderer>("manageTrophiesButton").color.r);
        // One store_click event per tab opened, in the order they were opened.
        Assert.Equal(new[] { "costume", "gadget", "trophies" }, Analytics.Events.Where(e => e.Key == "store_click").Select(e => (string)e.Value["store_type"]));
    }

    [Theory]
    [InlineData("france", "LevelMap")]
    [InlineData("russia", "LevelMapRussia")]
    [InlineData("japan", "LevelMapJapan")]
    public void BackSavesTheRoomAndLoadsTheSeasonsMap(string season, string map)
    {
        Room(season);
        EngineHost.Step();
        Game.totalMoney = 700;
        Game.gadgetSlots[1] = 0;
        LevelRig.Press(KeyCode.M);   // the editor's coin key gives nothing in the game

        EngineHost.TapObject("roomBackButton");
        // Each season's back button loads that season's map.
        Assert.Equal(map, EngineHost.LastLoadedScene);
        Restart();
        // The money and the emptied belt slot survive Restart, so going back saved them.
        Assert.Equal(700, Game.totalMoney);
        Assert.Equal(0, Game.gadgetSlots[1]);
    }

    // ---- Daily income ----

    [Fact]
    public void ADayLaterTheStoredTrophiesIncomeWaitsAndIsTakenWithANewTimestamp()
    {
        Room("france", trophies: true);
        // The storage holds trophy numbers, not counts: trophies 2 and 5, earning 55 and 75 a day.
        Game.trophiesInStorage[0] = 2;
        Game.trophiesInStorage[1] = 5;
        Game.timestamp = "1000";
        // 87400 - 1000 = 86400 seconds, exactly one day, so the income is due; the later test's
        // 87399 falls one second short.
        Game.currentTime = "87400";
        Game.totalMoney = 10;
        TimeServer.Failing = false;
        // After the take, the new timestamp comes from this server time, not from currentTime.
        TimeServer.FixedTime = 90000;
        EngineHost.Step();
        Assert.Equal(55 + 75, Game.dailyMoneyBonus);
        Assert.Equal("130", Shown("smc", 6));
        // The income waits in dailyMoneyBonus and on the storage counter, and the take button is
        // raised to -0.6.
        Assert.Equal(-0.6f, At("takeMoneyButton").localPosition.y);

        EngineHost.TapObject("takeMoneyButton");
        // 10 + 130 = 140, and both counters show the change at once.
        Assert.Equal(140, Game.totalMoney);
        Assert.Equal(0, Game.dailyMoneyBonus);
        Assert.Equal("140", Shown("mdc", 7));
        Assert.Equal("0", Shown("smc", 6));
        Assert.Equal(-20, At("takeMoneyButton").localPosition.y);
        // The new timestamp arrives within 5 seconds and is written both to Game and to the saved
        // prefs.
        Assert.True(EngineHost.RunUntil(() => Game.timestamp == "90000", 5));
        Assert.Equal("90000", Game.currentTime);
        Assert.Equal("90000", PlayerPrefs.GetString("bob4_timestamp", ""));
        Restart();
        Assert.Equal(140, Game.totalMoney);
    }

    [Theory]
    [InlineData("france", 11, 126)]   // (50 + 55) x 1.2 with the diamond on the showcase
    [InlineData("russia", 8, 780)]    // (300 + 350) x 1.2 with the safe on the showcase
    [InlineData("japan", 11, 4500)]   // no showcase bonus in Japan
    public void OnlyStoredTrophiesEarnWithTheSeasonsRatesAndShowcaseBonus(string season, int showcased, int perDay)
    {
        Room(season, trophies: true);
        Game.trophiesInStorage[0] = 1;
        Game.trophiesInStorage[1] = 2;
        // Slot 0 of the showcase holds the showcased trophy; its own daily rate is not added, only
        // the bonus it gives.
        Game.trophySlots[0] = showcased;
        Game.timestamp = "1000";
        // One second short of a day: the label shows the daily sum, but nothing is owed and the
        // take button stays parked.
        Game.currentTime = "87399";
        EngineHost.Step();
        Assert.Equal(perDay.ToString(), Said("storageMoney"));
        Assert.Equal(0, Game.dailyMoneyBonus);
        Assert.Equal(-20, At("takeMoneyButton").localPosition.y);
    }

    // ---- Coins video ----

    [Fact]
    public void TheCoinsVideoPaysTheOfferedSumAndSavesItButNotWhenDismissed()
    {
        // Reset to false so that RunUntil below waits for the AdManager just added to report a
        // video.
        AdManager.rewardedAvailable = false;
        Room("france");
        Make("AdManager").AddComponent<AdManager>();
        Game.totalMoney = 100;
        Assert.True(EngineHost.RunUntil(() => AdManager.rewardedAvailable, 1));

        EngineHost.TapObject("roomMoneyPlus");
        Assert.Equal(0, At("MoneyRewardPlate").position.y);
        Assert.Equal("180", Said("RewardedMoneyText"));   // 30% of level 2's loot
        // Confirming parks the plate; the money comes one frame later, when the video finishes.
        EngineHost.TapObject("rewardMoneyConfirmButton");
        Assert.Equal(-20, At("MoneyRewardPlate").position.y);
        EngineHost.Step();
        Assert.Equal(new[] { "Rewarded_Video_Coins" }, EvvanorNative.RewardVideosPlayed);
        // 100 + 180 = 280, and the sum survives Restart.
        Assert.Equal(280, Game.totalMoney);
        Assert.Equal("280", Shown("mdc", 7));
        Restart();
        Assert.Equal(280, Game.totalMoney);

        // A dismissed video still plays, which the count of 2 shows, but pays nothing.
        EvvanorNative.FinishReason = "dismiss";
        Assert.True(EngineHost.RunUntil(() => AdManager.rewardedAvailable, 1));
        EngineHost.TapObject("roomMoneyPlus");
        EngineHost.TapObject("rewardMoneyConfirmButton");
        EngineHost.Step();
        Assert.Equal(2, EvvanorNative.RewardVideosPlayed.Count);
        Assert.Equal(280, Game.totalMoney);
    }

    [Fact]
    public void ShortMoneyForAPurchaseOffersTheCoinsVideo()
    {
        Room("france", trophies: true);
        // 500 is short of the 1000 the second showcase slot costs.
        Game.totalMoney = 500;
        EngineHost.Step(2);
        EngineHost.TapObject("manageTrophiesButton");

        EngineHost.TapObject("buyTrophySlot2");
        // The slot stays locked (-1); the plate offers 180 instead, and confirming gives 500 + 180
        // = 680.
        Assert.Equal(-1, Game.trophySlots[1]);
        Assert.Equal(0, At("MoneyRewardPlate").position.y);
        Assert.Equal("180", Said("RewardedMoneyText"));
        EngineHost.TapObject("rewardMoneyConfirmButton");
        EngineHost.Step();
        Assert.Equal(680, Game.totalMoney);
    }

    // ---- Gadget shops ----

    [Fact]
    public void AGadgetIsBoughtOntoTheBeltTakenOffPutBackAndTheBeltGrowsTwice()
    {
        Room("france", gadgets: true);
        Game.levels[3] = 2;
        Game.totalMoney = 2200;
        EngineHost.Step();
        EngineHost.TapObject("getGadget");
        // Gadget 1 costs 150 and the first belt extension 500.
        Assert.Equal("150", Said("gadgetPriceText1"));
        Assert.Equal("500", Said("beltPriceText"));

        EngineHost.TapObject("buyGadget1");
        // Belt slots hold -1 when locked, 0 when empty, and a gadget number when filled.
        Assert.Equal(new[] { 1, -1, -1 }, Game.gadgetSlots);
        // 2200 - 150 = 2050; an owned gadget's price label turns blank.
        Assert.Equal(2050, Game.totalMoney);
        Assert.Equal("2050", Shown("mdc", 7));
        Assert.Equal("g1", Sprite("tableGadget1"));
        Assert.Equal("", Said("gadgetPriceText1"));
        EngineHost.TapObject("removeGadget1");
        // Taking a gadget off empties the slot (g0) and moves it to the inventory (gadgets[0] =
        // 1); equipping reverses both.
        Assert.Equal(new[] { 0, -1, -1 }, Game.gadgetSlots);
        Assert.Equal(1, Game.gadgets[0]);
        Assert.Equal("g0", Sprite("tableGadget1"));
        EngineHost.TapObject("equipGadget1");
        Assert.Equal(new[] { 1, -1, -1 }, Game.gadgetSlots);
        Assert.Equal(0, Game.gadgets[0]);

        EngineHost.TapObject("buySlot");
        Assert.Equal(new[] { 1, 0, -1 }, Game.gadgetSlots);
        // The second extension costs 1500, and the belt gets the Special Belt title.
        Assert.Equal("1500", Said("beltPriceText"));
        Assert.Equal("Special Belt", Said("BeltTitleText"));
        EngineHost.TapObject("buySlot");
        Assert.Equal(new[] { 1, 0, 0 }, Game.gadgetSlots);
        // 2050 - 500 - 1500 = 50; with the belt at three slots its price is blank and the belt is
        // parked.
        Assert.Equal(50, Game.totalMoney);
        Assert.Equal("", Said("beltPriceText"));
        Assert.Equal(-20, At("belt").localPosition.y);

        EngineHost.TapObject("gadgetSlotRemove1");
        Assert.Equal(new[] { 0, 0, 0 }, Game.gadgetSlots);
        // Emptying a slot from the belt side brings back the equip button for gadget 1.
        Assert.NotNull(GameObject.Find("equipGadget1"));

        EngineHost.TapObject("buyGadget2");
        Assert.Equal(0, Game.gadgets[1]);
        // With 50 coins the purchase fails and the coins plate opens instead.
        Assert.Equal(50, Game.totalMoney);
        Assert.Equal(0, At("MoneyRewardPlate").position.y);
    }

    [Fact]
    public void AFirstVisitAnnouncesTheNewGadgetsAndGrantsTheJustUnlockedOneOnTheBelt()
    {
        Room("france", gadgets: true);
        Game.firstOpenGadget[0] = Game.firstOpenGadget[1] = 0;
        // levels[3] at 1 means level 4 is open, which grants gadget 2.
        Game.levels[3] = 1;
        Game.totalMoney = 1000;
        EngineHost.Step();
        Assert.Equal(0, At("newGadgetWindow").position.y);
        Assert.Equal(-20, At("MainButtons").position.y);
        Assert.Equal("Instant Photo", Said("NewGadgetWindowText"));
        Assert.Equal("new1", Sprite("newGadgetIcon"));
        Assert.Equal(new[] { 1, 1 }, Game.firstOpenGadget.Take(2));
        // The granted gadget goes straight into the first belt slot.
        Assert.Equal(new[] { 2, -1, -1 }, Game.gadgetSlots);
        Assert.Equal("g2", Sprite("tableGadget1"));

        EngineHost.TapObject("newGadgetConfirmButton");
        // Confirming the announcement opens the gadget tab and brings the main buttons back.
        Assert.True(gadgetCanvas.activeSelf);
        Assert.Equal(-20, At("newGadgetWindow").position.y);
        Assert.Equal(0, At("MainButtons").position.y);
        EngineHost.TapObject("removeGadget2");
        Assert.Equal(new[] { 0, -1, -1 }, Game.gadgetSlots);
        // Taking off the granted gadget empties the slot and leaves the money as it was, since
        // nothing was charged.
        Assert.Equal(1000, Game.totalMoney);
    }

    [Fact]
    public void AnUmbrellaFromRussiaCanBePutOnTheBeltInTheFranceShop()
    {
        Room("france", gadgets: true);
        // Gadget 5 is in the inventory though the France shop does not sell it.
        Game.gadgets[4] = 1;
        EngineHost.Step();
        EngineHost.TapObject("getGadget");
        EngineHost.TapObject("equipGadget5");
        // Equipping it fills the first empty slot and takes it out of the inventory.
        Assert.Equal(new[] { 5, -1, -1 }, Game.gadgetSlots);
        Assert.Equal(0, Game.gadgets[4]);
    }

    [Fact]
    public void RussiaGrantsTheUmbrellaAndSellsOnlyForMoreThanThePrice()
    {
        Room("russia", gadgets: true);
        Game.firstOpenGadget[4] = 0;
        Game.levels[2] = Game.levels[3] = 2;
        // levels[4] at 1 opens the level that grants the umbrella (gadget 5), which lands on the
        // belt.
        Game.levels[4] = 1;
        Game.totalMoney = 450;
        EngineHost.Step();
        Assert.Equal("Umbrella", Said("NewGadgetWindowText"));
        Assert.Equal(new[] { 5, -1, -1 }, Game.gadgetSlots);
        Assert.Equal("450", Said("gadgetPriceText1"));
        // The granted umbrella's price label is blank.
        Assert.Equal("", Said("gadgetPriceText5"));

        EngineHost.TapObject("buyGadget1");
        Assert.Equal(0, Game.gadgets[0]);
        // Exactly 450 for a 450 price is not enough: the money stays and the coins plate opens.
        Assert.Equal(450, Game.totalMoney);
        Assert.Equal(0, At("MoneyRewardPlate").position.y);
    }

    // Russia's gadgets 5 and 6 stay a teaser until the level that grants them (levels[4], levels[10]) is open.
    [Theory]
    [InlineData(5, 4)]
    [InlineData(6, 10)]
    public void RussiaTeasesAGadgetUntilTheLevelThatGrantsItIsOpen(int gadget, int level)
    {
        Room("russia", gadgets: true);
        Game.firstOpenGadget[gadget - 1] = 0;
        // Only the levels before the granting one are marked done; the granting one keeps the
        // value initVariables gave it.
        for (int i = 0; i < level; i++) Game.levels[i] = 2;
        EngineHost.Step();
        Assert.Equal("New Item", Said("GadgetTitleText" + gadget));
        // The teaser's buy button is parked at y -60, the announcement flag stays 0 and the gadget
        // is not granted.
        Assert.Equal(-60, At("buyGadget" + gadget).position.y);
        Assert.Equal(0, Game.firstOpenGadget[gadget - 1]);
        Assert.DoesNotContain(gadget, Game.gadgetSlots);
    }

    [Fact]
    public void JapanAnnouncesEveryGadgetGrantsNoneAndPricesThemAll()
    {
        Room("japan", gadgets: true);
        for (int i = 0; i < 6; i++) Game.firstOpenGadget[i] = 0;
        // Japan opens the granting levels too, yet still grants no gadget.
        Game.levels[3] = Game.levels[4] = Game.levels[10] = 1;
        EngineHost.Step();
        Assert.Equal("Taser", Said("NewGadgetWindowText"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Game.firstOpenGadget);
        Assert.Equal(new[] { 0, -1, -1 }, Game.gadgetSlots);
        // Japan prices gadgets 1 to 6 from 900 up in steps of 300.
        Assert.Equal(new[] { "900", "1200", "1500", "1800", "2100", "2400" }, Enumerable.Range(1, 6).Select(i => Said("gadgetPriceText" + i)));
    }

    [Fact]
    public void EquippingOnAFullBeltSwapsOutTheGadgetInTheFirstSlot()
    {
        Room("russia", gadgets: true);
        // A full belt: gadgets 2, 5 and 3; gadget 4 is in the inventory.
        Game.gadgetSlots = new[] { 2, 5, 3 };
        Game.gadgets[3] = 1;
        EngineHost.Step();
        EngineHost.TapObject("equipGadget4");
        // Gadget 4 replaces slot 0's gadget 2, which returns to the inventory (gadgets[1] = 1)
        // while gadgets[3] drops to 0.
        Assert.Equal(new[] { 4, 5, 3 }, Game.gadgetSlots);
        Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, Game.gadgets);
        Assert.NotNull(GameObject.Find("equipGadget2"));
        Assert.NotNull(GameObject.Find("removeGadget4"));
    }

    // ---- Costumes ----

    [Fact]
    public void ANewCostumeIsAnnouncedBoughtThroughTheDialogWornAndTakenOff()
    {
        Room("france");
        Costumes("france");
        Game.totalMoney = 1000;
        EngineHost.Step();
        // The announcement needs 0.2 seconds of frames after the first step.
        EngineHost.Run(0.2f);
        Assert.Equal(0, At("newCostumeWindow").position.y);
        Assert.Equal(-20, At("MainButtons").position.y);
        Assert.Equal("c3", Sprite("newCostumeItem"));
        // The announced costume is index 3, and its flag is left at 1.
        Assert.Equal(1, Game.franceFirstCostumes[3]);
        Assert.Equal(new[] { "c0", "c1", "c2", "c3", "t0" }, Enumerable.Range(0, 5).Select(i => Sprite("costume" + i)));

        EngineHost.TapObject("newCostumeConfirmButton");
        Assert.True(costumeCanvas.activeSelf);
        // The first costume is owned, so its price is blank; the next three cost 300, 500 and 800.
        Assert.Equal(new[] { "", "300", "500", "800" }, Enumerable.Range(1, 4).Select(i => Said("costumePriceText" + i)));
        EngineHost.TapObject("costumeButton2");
        // Tapping an unowned costume opens the dialog in place of the costume canvas.
        Assert.True(dialog.activeSelf);
        Assert.False(costumeCanvas.activeSelf);
        Assert.Equal("300", Said("costumeConfirmPrice"));
        EngineHost.TapObject("confirmButton");
        Assert.False(dialog.activeSelf);
        Assert.True(costumeCanvas.activeSelf);
        Assert.Equal(700, Game.totalMoney);
        Assert.Equal("700", Shown("mdc", 7));
        Assert.Equal(1, Game.franceCostumes[1]);
        // franceCostumes is zero-based, while currentBobGameCostume counts from 1: buying costume
        // 2 sets index 1 and wears 2.
        Assert.Equal(2, Game.currentBobGameCostume);
        Assert.Equal("c1", Sprite("Costumes"));
        Assert.Equal("", Said("costumePriceText2"));

        EngineHost.TapObject("costumeButton2");
        // Tapping the worn costume again takes it off, back to costume 1 (c0).
        Assert.Equal(1, Game.currentBobGameCostume);
        Assert.Equal("c0", Sprite("Costumes"));
        EngineHost.TapObject("costumeButton3");
        EngineHost.TapObject("confirmCloseButton");
        Assert.False(dialog.activeSelf);
        // Closing the dialog buys nothing.
        Assert.Equal(0, Game.franceCostumes[2]);
        Assert.Equal(700, Game.totalMoney);
        EngineHost.TapObject("costumeButton4");
        Assert.False(dialog.activeSelf);
        // Costume 4 costs 800, more than the 700 left, so the coins plate opens and no dialog.
        Assert.Equal(0, At("MoneyRewardPlate").position.y);

        EngineHost.TapObject("roomBackButton");
        Restart();
        // The purchase survives going back and Restart.
        Assert.Equal(1, Game.franceCostumes[1]);
    }

    [Fact]
    public void TheListPagesByFourUpToTheLastPage()
    {
        Room("france");
        Costumes("france");
        // Unlocking costumes 3 to 7 makes eight in the list.
        for (int c = 3; c <= 7; c++) Game.franceFirstCostumes[c] = 1;
        EngineHost.Step();
        EngineHost.Run(0.2f);
        EngineHost.TapObject("changeCostume");
        Assert.Equal(8, Game.totalCostumes);

        EngineHost.TapObject("arrowButtonRight");
        // Each page slide is given 0.6 seconds to finish.
        EngineHost.Run(0.6f);
        EngineHost.TapObject("arrowButtonRight");
        EngineHost.Run(0.6f);
        Assert.Equal(-8, At("costumesList").localPosition.x, 3);
        Assert.NotNull(GameObject.Find("costumeButton8"));
        // The second page starts at the fifth costume, shown as desc4, and its fourth entry costs
        // 1800.
        Assert.Equal("desc4", Said("costumeText1"));
        Assert.Equal("1800", Said("costumePriceText4"));

        EngineHost.TapObject("arrowButtonLeft");
        EngineHost.Run(0.6f);
        // One left press returns to x 0, so the second right press did not move past the last
        // page.
        Assert.Equal(0, At("costumesList").localPosition.x, 3);
        Assert.NotNull(GameObject.Find("costumeButton1"));
    }

    [Fact]
    public void EveryLevelWithThreeStarsUnlocksTheSeasonsBonusCostume()
    {
        Room("france");
        Costumes("france");
        // Three stars on all 13 levels unlock France's bonus costume, index 11.
        for (int i = 0; i < 13; i++) Game.levelsStars[i] = 3;
        Game.franceFirstCostumes[3] = 1;
        EngineHost.Step();
        EngineHost.Run(0.2f);
        Assert.Equal("c11", Sprite("newCostumeItem"));
        // bonusCostumes[0] becomes 2 and the costume counts as owned, making 12 in all.
        Assert.Equal(2, Game.bonusCostumes[0]);
        Assert.Equal(1, Game.franceCostumes[11]);
        Assert.Equal(12, Game.totalCostumes);
        Assert.Equal("c11", Sprite("costume11"));
    }

    [Fact]
    public void RussiaWithoutTheFranceBonusShowsItsOwnArtAndWearsThroughItsManager()
    {
        // The saved value is written before Restart so the game loads it on the next start.
        PlayerPrefs.SetInt("bob4_costumes13", 1);
        Restart();
        Room("russia");
        Costumes("russia");
        EngineHost.Step();
        EngineHost.Run(0.2f);
        // Russia shows its no-France-bonus picture (nf11) for the announced costume.
        Assert.Equal("nf11", Sprite("newCostumeItem"));
        EngineHost.TapObject("newCostumeConfirmButton");
        // Two right presses reach the page that holds costumeButton12.
        EngineHost.TapObject("arrowButtonRight");
        EngineHost.Run(0.6f);
        EngineHost.TapObject("arrowButtonRight");
        EngineHost.Run(0.6f);

        EngineHost.TapObject("costumeButton12");
        // Wearing costume 12 sets currentBobGameCostume to 13 and shows nf11 through the Russia
        // manager.
        Assert.Equal(13, Game.currentBobGameCostume);
        Assert.Equal("nf11", Sprite("Costumes"));
    }

    [Fact]
    public void JapanWithoutEarlierBonusesAnnouncesItsBonusWithItsPlaceholderArt()
    {
        Room("japan");
        Costumes("japan");
        for (int i = 0; i < 13; i++) Game.levelsStars[i] = 3;
        Game.franceFirstCostumes[17] = 1;
        EngineHost.Step();
        EngineHost.Run(0.2f);
        Assert.Equal("nr4", Sprite("newCostumeItem"));
        // Japan's bonus is in index 2 and the two earlier bonuses stay 0, so its nr4 placeholder
        // is shown.
        Assert.Equal(2, Game.bonusCostumes[2]);
        Assert.Equal(new[] { 0, 0 }, Game.bonusCostumes.Take(2));
        Assert.Equal(20, Game.totalCostumes);
        Assert.Equal("nr4", Sprite("costume19"));
        // The grid holds 20 costumes; the next cell shows t0.
        Assert.Equal("t0", Sprite("costume20"));
    }

    // ---- Trophy shop ----

    [Fact]
    public void ATrophyGoesToTheShowcaseAndBackAndTheShowcaseGrowsTwice()
    {
        Room("france", trophies: true);
        Game.trophiesInStorage[0] = 2;
        Game.trophiesInStorage[1] = 5;
        Game.totalMoney = 4500;
        EngineHost.Step();
        EngineHost.TapObject("manageTrophiesButton");
        // The second showcase slot costs 1000; the stored trophies 2 and 5 earn 55 + 75 = 130.
        Assert.Equal("1000", Said("trophySlotPriceText2"));
        Assert.Equal("130", Said("storageMoney"));

        EngineHost.TapObject("slotTrophy1");
        // Selecting the first storage slot raises the card and shows trophy 2's name, rate and
        // selected slot look.
        Assert.Equal(-1.18f, At("selectedTrophyCard").localPosition.y);
        Assert.Equal("name2", Said("trophyName"));
        Assert.Equal("55", Said("trophyMoneyInStorage"));
        Assert.Equal("storageSlotSelected", Sprite("slotTrophy1"));
        EngineHost.TapObject("toExposition");
        Assert.Equal(new[] { 2, -1, -1 }, Game.trophySlots);
        // Showcasing moves trophy 2 out; the storage closes the gap, leaving trophy 5 first and 0
        // behind it.
        Assert.Equal(new[] { 5, 0 }, Game.trophiesInStorage.Take(2));
        Assert.Equal("t2", Sprite("showcaseTrophySlot1"));
        Assert.Equal("full2", Sprite("trophyOnPodium1"));
        Assert.Equal(0, Find<SpriteRenderer>("franceTropy2Full").color.a);
        // The storage now earns only trophy 5's 75, and the remove button rises to 0.8.
        Assert.Equal("75", Said("storageMoney"));
        Assert.Equal(0.8f, At("trophySlotRemove1").localPosition.y);

        EngineHost.TapObject("toStorage");
        Assert.Equal(new[] { 0, -1, -1 }, Game.trophySlots);
        // Taking it back appends trophy 2 after trophy 5; the remove button below does the same.
        Assert.Equal(new[] { 5, 2 }, Game.trophiesInStorage.Take(2));
        Assert.Equal("130", Said("storageMoney"));
        EngineHost.TapObject("toExposition");
        EngineHost.TapObject("trophySlotRemove1");
        Assert.Equal(new[] { 0, -1, -1 }, Game.trophySlots);
        Assert.Equal(new[] { 5, 2 }, Game.trophiesInStorage.Take(2));
        // Off the showcase, the room's trophy 2 is shown again (alpha 1).
        Assert.Equal(1, Find<SpriteRenderer>("franceTropy2Full").color.a);

        EngineHost.TapObject("buyTrophySlot2");
        Assert.Equal(new[] { 0, 0, -1 }, Game.trophySlots);
        // 4500 - 1000 = 3500; slot 3 then costs 3000, its button rises to 1.2 and the podiums
        // shift to x 0.6.
        Assert.Equal(3500, Game.totalMoney);
        Assert.Equal("3500", Shown("mdc", 7));
        Assert.Equal("3000", Said("trophySlotPriceText3"));
        Assert.Equal(1.2f, At("buyTrophySlot3").localPosition.y);
        Assert.Equal(0.6f, At("Podiums").position.x);
        EngineHost.TapObject("buyTrophySlot3");
        Assert.Equal(new[] { 0, 0, 0 }, Game.trophySlots);
        // 3500 - 3000 = 500; with all three slots open, both buy buttons park and the podiums
        // return to x 0.
        Assert.Equal(500, Game.totalMoney);
        Assert.Equal(-20, At("buyTrophySlot2").localPosition.y);
        Assert.Equal(-20, At("buyTrophySlot3").localPosition.y);
        Assert.Equal(0, At("Podiums").position.x);
    }

    [Fact]
    public void OnAFullShowcaseTheSelectedTrophySwapsWithTheFirstShowcasedOne()
    {
        Room("france", trophies: true);
        // One open showcase slot already holds trophy 4, so the showcase is full.
        Game.trophySlots[0] = 4;
        Game.trophiesInStorage[0] = 2;
        EngineHost.Step();
        EngineHost.TapObject("manageTrophiesButton");
        EngineHost.TapObject("slotTrophy1");
        EngineHost.TapObject("toExposition");
        Assert.Equal(new[] { 2, -1, -1 }, Game.trophySlots);
        // The selected trophy 2 takes the showcase place, and trophy 4 moves into its storage
        // slot.
        Assert.Equal(new[] { 4, 0 }, Game.trophiesInStorage.Take(2));
        // The storage now earns trophy 4's 70.
        Assert.Equal("70", Said("storageMoney"));
    }

    [Fact]
    public void ANewTrophyPopsInOnceTheNewItemWindowsAreGoneAndAShowcasedOneBlinks()
    {
        Room("france", trophies: true);
        GameObject showcased = Make("showcaseTrophy1");
        TrophyAppearScript appear = showcased.AddComponent<TrophyAppearScript>();
        // A showcased trophy with a blink child stands in for the room's showcase.
        appear.isSlotTrophy = true;
        appear.blink = Child("blink", showcased.transform).AddComponent<BlinkScript>();
        appear.blink.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
        Game.trophiesInStorage[0] = 3;
        // Raising the costume window to y 0 makes it count as open.
        At("newCostumeWindow").position = Vector3.zero;
        EngineHost.Step();
        // Trophy 3 is marked as seen (zero-based index 2) on the first frame.
        Assert.Equal(1, Game.firstOpenTrophy[2]);
        EngineHost.Run(0.5f);
        // The pop waits while a new-item window is open, leaving the trophy at scale 0.
        Assert.Equal(0, At("trophyInSlot1").localScale.x);

        At("newCostumeWindow").position = new Vector3(0, -20, 0);
        EngineHost.Run(1);
        // Once the window is parked, the trophy pops to 0.9 within a second, plays its sound and
        // ends in stop.
        Assert.Equal(0.9f, At("trophyInSlot1").localScale.x);
        Assert.Equal("pop", Find<AudioSource>("trophyInSlot1").lastPlayed.name);
        Assert.Equal("stop", Find<TrophyAppearScript>("trophyInSlot1").currentStatus);

        EngineHost.TapObject("manageTrophiesButton");
        EngineHost.TapObject("slotTrophy1");
        EngineHost.TapObject("toExposition");
        // FrameTime is static and shared by every test, so it is set back in finally even if the
        // assertion throws.
        EngineHost.FrameTime = 0.1f;   // the first blink comes 4 to 7 s later
        try
        {
            Assert.True(EngineHost.RunUntil(() => appear.blink.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName == "action", 7.1f));
        }
        finally
        {
            EngineHost.FrameTime = 1f / 60f;
        }
        // The blink lands between 0.6 and 1.2 above the showcased trophy.
        Assert.InRange(appear.blink.transform.localPosition.y, 0.6f, 1.2f);
    }

    // ---- Buttons and price labels ----

    [Fact]
    public void AButtonLooksPressedUntilReleasedAndShopButtonsShowWhatMoneyCannotCover()
    {
        // No room here: only the camera and bare buttons, so ButtonScript is tested alone.
        Camera();
        GameObject back = Btn("roomBackButton");
        Btn("buyGadget1");
        ButtonScript costume = Btn("costumeButton2").GetComponent<ButtonScript>();
        costume.costumeButton = true;
        costume.costumeNumber = 2;
        Game.totalMoney = 149;
        EngineHost.Step();
        // At 149, the gadget costing 150 shows putonUp and costume 2, at 300, shows lack.
        Assert.Equal("putonUp", Sprite("buyGadget1"));
        Assert.Equal("lack", Sprite("costumeButton2"));

        Game.totalMoney = 300;
        EngineHost.MouseDown(EngineHost.WorldToScreen(back.transform.position));
        EngineHost.Step();
        Assert.Equal("down", Sprite("roomBackButton"));
        // Pressing shows down and plays the click; the release two steps later shows up again.
        Assert.Equal("click", back.GetComponent<AudioSource>().lastPlayed.name);
        // At 300 both shop buttons show up.
        Assert.Equal("up", Sprite("buyGadget1"));
        Assert.Equal("up", Sprite("costumeButton2"));
        EngineHost.MouseUp(EngineHost.WorldToScreen(back.transform.position));
        EngineHost.Step();
        Assert.Equal("up", Sprite("roomBackButton"));
    }

    [Fact]
    public void PriceLabelsShowTheirPricesAndHideWhatIsOwned()
    {
        foreach (int k in new[] { 1, 2, 12 })
        {
            Digits("gpc" + k, 6);
            PriceCounterScript label = Make("price" + k).AddComponent<PriceCounterScript>();
            label.gameobjectNameNumber = k;
            label.digits = Sprites("", 10);
        }
        Digits("cd", 6);
        CostumeCounterPrice costume = Make("costumePrice").AddComponent<CostumeCounterPrice>();
        costume.digits = Sprites("", 10);
        costume.costumeDigit1 = Find<SpriteRenderer>("cd1"); costume.costumeDigit2 = Find<SpriteRenderer>("cd2"); costume.costumeDigit3 = Find<SpriteRenderer>("cd3");
        costume.costumeDigit4 = Find<SpriteRenderer>("cd4"); costume.costumeDigit5 = Find<SpriteRenderer>("cd5"); costume.costumeDigit6 = Find<SpriteRenderer>("cd6");
        // Gadget 2 is owned, so its label hides; labels 1 and 12 show 150 and 1000.
        Game.gadgets[1] = 1;
        EngineHost.Step();
        Assert.Equal("150", Shown("gpc1", 6));
        Assert.Equal("", Shown("gpc2", 6));
        Assert.Equal("1000", Shown("gpc12", 6));

        // showCostumePrice takes the costume number from 1, and its ownership flag is
        // franceCostumes at number - 1: costume 2 shows 300 until franceCostumes[1] is set.
        costume.showCostumePrice(2);
        Assert.Equal("300", Shown("cd", 6));
        Game.franceCostumes[1] = 1;
        costume.showCostumePrice(2);
        Assert.Equal("", Shown("cd", 6));
    }
}
