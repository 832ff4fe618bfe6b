using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game in this process, on the scenes that the start builds: booted once through "Loading",
/// signed in, with its own device and database folders; each opening starts from reset upgrades.
/// </summary>
public static class Scene
{
    static bool booted;

    public static void Open(string name)
    {
        if (!booted)
        {
            booted = true;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Device.NewFolder());
            Environment.SetEnvironmentVariable("FIREBASE_DATA_DIR", Device.NewFolder());
            Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "tester,tester@example.com,Tester");
            Scenes.Register();
            SceneManager.LoadScene("Loading");
            Frames(30);
        }
        UpgradesStoreManager.ResetAllUpgrades();
        SceneManager.LoadScene(name);
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>Presses and releases the mouse at a point, one frame each.</summary>
    public static void Tap(Vector3 point)
    {
        Engine.SetInput(point, true, false);
        Engine.Frame();
        Engine.SetInput(point, false, true);
        Engine.Frame();
    }
}
