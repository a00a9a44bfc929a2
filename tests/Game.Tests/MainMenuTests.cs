/*
 * Drives the main menu scene through the engine host. Each test builds the menu's objects when
 * "MainMenu" loads and runs one frame. It then taps a button or waits on the time server, and
 * checks the next scene loaded and the values stored on Game.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    static void BuildMainMenu()
    {
        Camera();
        Make("franceComix").AddComponent<SpriteRenderer>();
        Make("LoadingBackground").AddComponent<Image>();
        Make("LoadingText").AddComponent<Text>();
        Button("menuPlayButton", 0, 0, 2, 1);
        Button("skipButton", 3, -3);
        Make("MainMenu").AddComponent<MainMenuInputManager>();
    }

    static void StartMenu()
    {
        // Build is attached only around this load, so scenes loaded later by taps (GlobalMap,
        // Level0, LevelMap) come up empty rather than as another menu.
        EngineHost.SceneLoading += Build;
        EngineHost.LoadScene("MainMenu");
        EngineHost.SceneLoading -= Build;
        EngineHost.Step();
    }

    static void Build(string scene) { if (scene == "MainMenu") BuildMainMenu(); }

    [Fact]
    public void PlayOpensTheGlobalMap()
    {
        StartMenu();
        EngineHost.TapObject("menuPlayButton");
        Assert.Equal("GlobalMap", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void SkipGoesToTheTutorialFirstAndToTheMapOnceItIsPlayed()
    {
        StartMenu();
        EngineHost.TapObject("skipButton");
        Assert.Equal("Level0", EngineHost.LastLoadedScene);
        Assert.Equal(0, Game.currentLevelNumber);

        // With the tutorial level marked as played and saved, a second menu start sends Skip to
        // the level map instead of Level0.
        Game.levels[0] = 1;
        Game.saveLevelsProgress();
        StartMenu();
        EngineHost.TapObject("skipButton");
        Assert.Equal("LevelMap", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void ServerTimeIsStoredOnceAndAnErrorGivesZero()
    {
        TimeServer.Failing = false;
        TimeServer.FixedTime = 1000;
        StartMenu();
        Assert.True(EngineHost.RunUntil(() => Game.currentTime == "1000", 5));
        Assert.Equal("1000", Game.timestamp);

        // After Restart a new server time of 2000 reaches currentTime while timestamp keeps the
        // first value, 1000; a failing server then yields "0".
        Restart();
        TimeServer.FixedTime = 2000;
        StartMenu();
        Assert.True(EngineHost.RunUntil(() => Game.currentTime == "2000", 5));
        Assert.Equal("1000", Game.timestamp);

        TimeServer.Failing = true;
        Game.currentTime = "";
        StartMenu();
        Assert.True(EngineHost.RunUntil(() => Game.currentTime == "0", 5));
        TimeServer.Failing = false;
    }
}
