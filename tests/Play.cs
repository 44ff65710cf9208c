using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example as a user would, with PlayerPrefs of the test's own.</summary>
public abstract class Play
{
    protected static GameManager Gm { get { return GameManager._gameManager; } }

    protected static void Boot(string scene, string prefs = "")
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.WriteAllText(PlayerPrefs.path, prefs.Replace(' ', '\n'));
        Program.Boot(scene);
    }

    protected static void Run(string command)
    {
        Assert.True(Program.Run(command), command + "\n" + Program.Screen());
    }

    protected static bool Shows(string line)
    {
        return Program.Screen().Contains(line + Environment.NewLine);
    }

    /// <summary>Builds a road whose tip lands offset past the target pillar's centre, and lets the car go.</summary>
    protected static void Road(float offset)
    {
        Vector3 gap = Gm.targetPillar.transform.position - Gm.currentPillar.GetComponent<PillarScript>().SpawnPos.position;
        gap.y = 0;
        Run("hold " + Math.Round((gap.magnitude + offset) / (Gm.roadSpeed / 60)) / 60);
        Run("wait 4");
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
