/*
 * Tests for the game's global state in Game, run in the same call order the level and menu scripts
 * use. CompleteLevel repeats the exit sequence, and Restart() checks which values live in saved
 * storage and which come back only after a season's init call. The tests cover season progress and
 * unlocking, clearing a season, trophy storage and the showcase, the daily-bonus clock, costumes,
 * prices and season unlocking. Each test changes the shared static Game state and reads it back in
 * the same order.
 */
using Xunit;

// The game's state and rules, driven in the order the scripts call them; Restart() is a new start of the app.
public class GlobalGameSettingsTests : GameTest
{
    // BobScript on reaching the exit of level n: money, trophy, score.
    static void CompleteLevel(int n, int seconds = 500)
    {
        // Set first, so the trophy and score calls that follow are recorded against level n.
        Game.currentLevelNumber = n;
        // Level money is banked before the trophy step. The first test shows 700 banked this way
        // surviving a restart.
        Game.totalMoney += Game.levelMoney;
        Game.pickUpTrophyAndLevelComplete();
        // seconds is the time fed to the star rating, which also depends on the stash counts. 30 s
        // with 3 of 3 stashes gives 3 stars, 500 s with 2 of 4 gives 1 star, and 500 s with 4 of 4
        // gives 2.
        Game.setScore(seconds);
    }

    [Fact]
    public void SeasonProgressIsSavedAndReadByANewStart()
    {
        Game.initVariables_russia("russia");
        // Right after init, the first level is open (1) before anything has been saved.
        Assert.Equal(1, Game.levels[0]);
        Game.levelMoney = 700;
        Game.hidden_stash = 3;
        Game.current_hidden_stash = 3;
        CompleteLevel(1, 30);
        Game.saveBobsRoomProgress();

        Restart();
        // A new start does not restore season arrays; levels stays at 0 until the season's init
        // call reloads them.
        Assert.Equal(0, Game.levels[0]);
        Assert.Equal(700, Game.totalMoney);
        Game.initVariables_russia("russia");
        // In levels, 2 marks a completed level, 1 the open next one and 0 a locked one.
        Assert.Equal(new[] { 2, 1, 0 }, Game.levels[0..3]);
        Assert.Equal(3, Game.levelsStars[0]);
        Assert.Equal(1, Game.trophiesInStorage[0]);
        Assert.Equal(12, Game.GetLevelStatus("bob4_ru_levels"));
    }

    [Fact]
    public void ACompletedLevelOpensTheNextWhenProgressIsSaved()
    {
        Game.levels[0] = 1;
        // Saved before completion, so the stored progress is the state before the level was won.
        Game.saveLevelsProgress();
        Game.hidden_stash = 4;
        Game.current_hidden_stash = 2;
        CompleteLevel(1);
        Assert.Equal(2, Game.levels[0]);
        Assert.Equal(0, Game.levels[1]);
        Assert.Equal(1, Game.currentLevelStars);

        Game.saveBobsRoomProgress();
        Assert.Equal(1, Game.levels[1]);

        // Replaying with every stash taken raises the stars to 2 but stores no second trophy, so
        // storage stays {1, 0}.
        Game.current_hidden_stash = 4;
        CompleteLevel(1);
        Assert.Equal(new[] { 1, 0 }, Game.trophiesInStorage[0..2]);
        Assert.Equal(2, Game.levelsStars[0]);
    }

    [Fact]
    public void ClearProgressStartsTheSeasonAgainAndKeepsTheRest()
    {
        Game.initVariables_russia("russia");
        CompleteLevel(1);
        Game.saveBobsRoomProgress();
        Game.initVariables("france");
        Game.levels[0] = 1;
        CompleteLevel(1);
        Game.trophySlots[1] = 0;
        Game.totalMoney = 900;
        Game.saveBobsRoomProgress();

        // Clearing a season other than the loaded one leaves the loaded levels untouched: france
        // still reads 2.
        Game.clearProgress("russia");
        Assert.Equal(2, Game.levels[0]);
        Game.clearProgress("france");
        // Clearing the loaded season empties all 13 levels and the 12 storage places, and resets
        // the showcase so only slot 0 holds 0 and the rest are -1 (empty).
        Assert.True(Game.clearIsComplete);
        Assert.Equal(new int[13], Game.levels);
        Assert.Equal(new[] { 0, -1, -1 }, Game.trophySlots);
        Assert.Equal(new int[12], Game.trophiesInStorage);

        Restart();
        // Money is kept through both clears and the restart.
        Assert.Equal(900, Game.totalMoney);
        Assert.Equal(13, Game.GetLevelStatus("bob4_levels"));
        Game.initVariables_russia("russia");
        // Russia's cleared progress reloads as a fresh season with only the first level open.
        Assert.Equal(new[] { 1, 0 }, Game.levels[0..2]);
    }

    [Fact]
    public void TrophiesFillStorageThenTheShowcase()
    {
        for (int n = 1; n <= 12; n++)
        {
            // Returns true while a storage place is free; it turns false once the 12th trophy is
            // stored.
            Assert.True(Game.CheckFullTrophiesInStorage());
            CompleteLevel(n);
        }
        Assert.False(Game.CheckFullTrophiesInStorage());
        Assert.False(Game.checkTrophyInSlots(13));

        // With storage full, the 13th trophy goes to the first showcase slot, and -1 marks the
        // empty ones.
        CompleteLevel(13);
        Assert.Equal(new[] { 13, -1, -1 }, Game.trophySlots);
        Assert.True(Game.checkTrophyInSlots(13));
        Assert.False(Game.checkTrophyInSlots(12));

        Restart();
        Assert.True(Game.checkTrophyInSlots(13));
        Assert.Equal(12, Game.trophiesInStorage[11]);
    }

    [Fact]
    public void TheDailyBonusComesAfterADay()
    {
        // Times are seconds held as strings. 87399 - 1000 = 86399 is short of a day (86400), while
        // 87400 - 1000 = 86400 reaches it.
        Game.timestamp = "1000";
        Game.currentTime = "87399";
        Assert.False(Game.isOneDayLeft());
        Game.currentTime = "87400";
        Assert.True(Game.isOneDayLeft());

        Game.timestamp = Game.currentTime;
        // The saved timestamp is the one read back after the restart.
        Game.saveTimestamp();
        Restart();
        Assert.Equal("87400", Game.timestamp);
        Game.currentTime = "0";
        // A current time earlier than the stored stamp does not count as a day passed.
        Assert.False(Game.isOneDayLeft());
    }

    [Fact]
    public void CostumeListsFollowTheSeasonAndABoughtCostumeIsKept()
    {
        Game.initVariables_russia("russia");
        // SetRightCostumesArray must follow the season init, so the costume and price lists match
        // the loaded season.
        Game.SetRightCostumesArray();
        Assert.Equal(4000, Game.franceSeasonCostumePrice[11]);
        Game.setupBobCostume(11);
        Game.franceCostumes[11] = 1;
        Game.saveBobsRoomProgress();
        Assert.Equal(13, Game.currentBobGameCostume);
        Assert.Equal(11, Game.getCostumeNumber());

        Restart();
        // Before the season is initialised again, the costume number reads 0.
        Assert.Equal(0, Game.getCostumeNumber());
        Game.initVariables_russia("russia");
        Game.SetRightCostumesArray();
        Assert.Equal(11, Game.getCostumeNumber());
        Assert.Equal(1, Game.franceCostumes[11]);
        Game.SortCostumes();
        Game.SetTotalCostumes();
        // Sorting and totalling must come after SetRightCostumesArray. Bought or free costumes
        // show as 1 in the shop list.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Game.tempCostumesForShowInShop[0..4]);
        Assert.Equal(12, Game.totalCostumes);
    }

    [Fact]
    public void ThreeStarsEverywhereGiveTheBonusCostume()
    {
        for (int n = 1; n <= 13; n++)
        {
            // Stays false until every one of the 13 levels has 3 stars; 10 s per level is fast
            // enough for that.
            Assert.False(Game.CheckAllLevelsThreeStars());
            CompleteLevel(n, 10);
        }
        Assert.True(Game.CheckAllLevelsThreeStars());
        Game.OpenBonusCostume(0);
        Game.SetRightCostumesArray();
        Game.SortCostumes();
        Game.SetTotalCostumes();
        Assert.Equal(1, Game.franceCostumes[11]);
        Assert.Equal(1, Game.tempCostumesForShowInShop[11]);
        Assert.Equal(12, Game.totalCostumes);

        Restart();
        Assert.Equal(1, Game.bonusCostumes[0]);
        Game.initVariables_russia("russia");
        Game.SetRightCostumesArray();
        Assert.Equal(new[] { 1, 4000 }, new[] { Game.franceCostumes[11], Game.franceSeasonCostumePrice[12] });
    }

    [Fact]
    public void PricesFollowTheSeasonAndTheBelt()
    {
        Game.change_prices();
        // Gadget prices are recomputed from the season prices set by change_prices, so this call
        // must follow it.
        Game.refresh_gadget_prices();
        int francePhoto = Game.gadgetsPrice[2];
        Assert.Equal(500, Game.gadgetsPrice[0]);
        Assert.Equal(150, Game.get_reward_ads_sum());

        Game.gadgetSlots[1] = 0;
        Game.refresh_gadget_prices();
        // Once slot 1 holds gadget 0, that gadget's listed price becomes gadgetSlotPrice.
        Assert.Equal(Game.gadgetSlotPrice, Game.gadgetsPrice[0]);

        Game.initVariables_japan("japan");
        Game.change_prices();
        Game.refresh_gadget_prices();
        Assert.True(Game.gadgetsPrice[2] > francePhoto);
        Assert.Equal(Game.gadgetSlotPrice, Game.gadgetsPrice[0]);
        // In japan the ad reward is three tenths of the first level's loot, using integer
        // division.
        Assert.Equal(Game.levelsLoot_japan[0] * 3 / 10, Game.get_reward_ads_sum());
    }

    [Fact]
    public void FinishingFranceOpensRussiaForGood()
    {
        Game.levels[0] = 1;
        CompleteLevel(13);
        Restart();
        // Season unlocking is recomputed by this call after a restart; finishing france's last
        // level opens season 1 but not season 2.
        Game.CheckSeasonsOpens();
        Assert.Equal(1, Game.game_seasons[1]);
        Assert.Equal(0, Game.game_seasons[2]);

        // Clearing france afterwards does not lock russia again.
        Game.clearProgress("france");
        Restart();
        Game.CheckSeasonsOpens();
        Assert.Equal(1, Game.game_seasons[1]);
    }
}
