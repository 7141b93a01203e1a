using System.IO;
using System.Linq;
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

    /// <summary>The most objects of that name seen at once, looking every half second.</summary>
    protected static int MostAtOnce(string name, float seconds)
    {
        int most = 0;
        for (float t = 0; t < seconds; t += 0.5f)
        {
            Type("wait 0.5");
            most = System.Math.Max(most, Object.FindObjectsOfType(typeof(Transform)).Count(o => o.name == name));
        }
        return most;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
