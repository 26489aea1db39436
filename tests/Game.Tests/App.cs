using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game per test run, as on a device: a fresh data folder, the player's own scenes and prefabs, Splash
/// loaded. Tests then load scenes and feed commands through the player's command reader.
/// </summary>
public class App
{
    public App()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Scenes.Register();
        Load("Splash");
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        if (scene == "Splash") Engine.Frame();
    }

    public static string Run(string commands)
    {
        var output = new StringWriter();
        Commands.Run(new StringReader(commands.Replace(';', '\n')), output);
        return output.ToString();
    }

    /// <summary>
    /// What the game printed (analytics and native lines) while the action ran.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return output.ToString();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<App>
{
}
