using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the program as the example does and keeps what it logs.
/// </summary>
static class Play
{
    static StringWriter log;

    public static string Log => log.ToString();

    public static void Launch()
    {
        log = new StringWriter();
        Console.SetOut(log);
        Program.items.Clear();
        Host.buildScene = Program.BuildScene;
        Host.Launch();
        Host.Frame();
    }

    /// <summary>
    /// Level 1 on fresh prefs, started; the draw 0.3 gives CharacterSpeed group 1.
    /// </summary>
    public static CharacterController Level(float speedDraw = .3f)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("abr_CharacterSpeed", speedDraw);
        PlayerPrefs.SetInt("lastPassedLevel", 0);
        Launch();
        Host.Frame();
        return GameController.instance.character;
    }

    /// <summary>
    /// At most two minutes of play.
    /// </summary>
    public static void Until(Func<bool> condition)
    {
        for (int frame = 0; frame < 60 * 120 && !condition(); frame++)
        {
            Host.Frame();
        }
    }

    public static void Frames(int count)
    {
        for (int frame = 0; frame < count; frame++)
        {
            Host.Frame();
        }
    }
}
