using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using TimestampService;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine, fresh prefs and a fresh game state; scenes are built by the test.
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        Restart();
        UnityEngine.Random.InitState(7);
    }

    // A new start of the app: the game state is read again from PlayerPrefs.
    protected static void Restart()
    {
        typeof(GlobalGameSettings).GetField("sharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected static GlobalGameSettings Game { get { return GlobalGameSettings.SharedInstance; } }

    // The timestamp service stand-in, shared by the whole run; WWW reaches it through the default proxy, set
    // before any request is made.
    protected static readonly TimestampServer TimeServer = StartTimeServer();

    static GameTest() { }

    static TimestampServer StartTimeServer()
    {
        TimestampServer s = new TimestampServer();
        HttpClient.DefaultProxy = new WebProxy(s.ProxyAddress);
        return s;
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    protected static GameObject Button(string name, float x, float y, float w = 1, float h = 1)
    {
        GameObject go = Make(name, x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    protected static GameObject Camera(string name = "MainCamera")
    {
        GameObject go = Make(name);
        go.tag = "MainCamera";
        go.AddComponent<UnityEngine.Camera>();
        return go;
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
