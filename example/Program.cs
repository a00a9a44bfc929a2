// The start: does the host's part of the engine for the first scene, MainMenu. It builds the objects the main menu
// script looks up, runs frames, taps the Play button and prints the scene the script loaded.
using System;
using System.Net;
using System.Net.Http;
using TimestampService;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        using (TimestampServer server = new TimestampServer())
        {
            HttpClient.DefaultProxy = new WebProxy(server.ProxyAddress);
            EngineHost.SceneLoading += scene => {
                if (scene == "MainMenu") BuildMainMenu();
            };
            EngineHost.LoadScene("MainMenu");
            EngineHost.RunUntil(() => GlobalGameSettings.SharedInstance.timestamp != "0", 3f);
            Console.WriteLine("Server time: " + GlobalGameSettings.SharedInstance.currentTime);
            EngineHost.TapObject("menuPlayButton");
            Console.WriteLine("Loaded scene: " + EngineHost.LastLoadedScene);
            return EngineHost.LastLoadedScene == "GlobalMap" ? 0 : 1;
        }
    }

    static void BuildMainMenu()
    {
        GameObject camera = new GameObject("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("franceComix").AddComponent<SpriteRenderer>();
        new GameObject("LoadingBackground").AddComponent<Image>();
        new GameObject("LoadingText").AddComponent<Text>();
        GameObject play = new GameObject("menuPlayButton");
        play.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        GameObject skip = new GameObject("skipButton");
        skip.transform.position = new Vector3(3, -3, 0);
        skip.AddComponent<BoxCollider2D>();
        new GameObject("MainMenu").AddComponent<MainMenuInputManager>();
    }
}
