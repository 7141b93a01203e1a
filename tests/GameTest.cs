using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh from the host's start: prefs cleared, rolls seeded, the log kept.</summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        System.Console.SetError(log);
        Game.Start();
    }

    protected static string Type(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
            status = Game.Input(line);
        return status;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
