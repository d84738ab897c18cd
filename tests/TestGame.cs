using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a save folder of its own, and drives it with the host's commands.</summary>
public sealed class TestGame : IDisposable
{
    public readonly string DataPath;
    public readonly StringWriter Output = new StringWriter();
    public readonly GameHost Host;

    public TestGame(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "tennis-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Host = new GameHost(Output);
        Assert.True(Host.Start(DataPath), "the game did not reach the gameplay scene\n" + Output);
    }

    public IReadOnlyList<Exception> Errors { get { return Engine.Errors; } }

    public void Press(string target, params object[] args)
    {
        Host.Press(target, args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
    }

    public void Wait(float seconds) { Engine.RunSeconds(seconds); }

    public void NoErrors() { Assert.True(Engine.Errors.Count == 0, "reported: " + string.Join("\n", Engine.Errors)); }

    /// <summary>Quits the game (as the host does at the end) and starts it again on the same save folder.</summary>
    public TestGame Restart()
    {
        Host.Quit();
        return new TestGame(DataPath);
    }

    public void Dispose() { }
}
