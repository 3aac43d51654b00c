using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, a fresh working folder (the save) and a quiet speaker.</summary>
public abstract class Host : IDisposable
{
    protected readonly StringWriter Speaker = new StringWriter();
    private readonly TextWriter mConsole = Console.Out;

    protected Host()
    {
        World.Reset();
        var folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        UnityEngine.Random.InitState(1);
        Console.SetOut(Speaker);
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        World.Reset();
    }

    /// <summary>Builds one of the example's scenes; the save, when given, replaces the scene's.</summary>
    protected static void Load(string scene, string save = null)
    {
        World.Reset();
        World.Load(Scenes.Get(scene));
        if (save != null) Save(save);
        Program.Step(1);
    }

    protected static void Save(string json) { File.WriteAllText("user.json", json); }

    protected static void Wait(float seconds) { Program.Step((int)Math.Ceiling(seconds / Program.FRAME_TIME)); }

    /// <summary>One of the example's typed commands.</summary>
    protected static void Do(string command) { Assert.True(Program.Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries), command), command); }

    protected static T Get<T>(string name) where T : Component { return Program.Find(name).GetComponent<T>(); }

    protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
}
