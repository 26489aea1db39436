using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays Unity's part. Sets the data folder (--data DIR, else the user's local app data), registers the scenes
/// and prefabs, loads scene "Splash" and then plays the commands read on standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = data >= 0 && data + 1 < args.Length ? args[data + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.fortune.sim.game.cash");
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        // The first frame loads and starts the splash, which asks for Home; the second loads Home.
        Engine.Frame();
        Engine.Frame();
        Commands.Run(Console.In, Console.Out);
    }
}
