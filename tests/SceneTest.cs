using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app through host/ as the program does, with its own prefs folder, and drives it with
/// the typed commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        UnityEngine.Random.InitState(7);
        App.Start(prefs, false);
    }

    /// <summary>Closes the app and starts it again on the same prefs folder.</summary>
    protected void Restart(bool handheld = false)
    {
        App.Start(prefs, handheld);
    }

    /// <summary>Runs the commands in order; a command that prints anything (not found, disabled) fails the test.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", App.Run(command));
    }

    protected static string Show()
    {
        return App.Run("show");
    }

    protected static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>(true).First(x => x.name == name);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(prefs))
            Directory.Delete(prefs, true);
    }
}
