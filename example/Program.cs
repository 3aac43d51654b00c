// The example host: it does what the Unity editor and player would do for these scripts. It builds a
// scene (objects, components, serialized fields, prefabs registered with Resources), runs the frame
// loop, feeds device input typed on stdin, and prints what a screen would show.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float FRAME_TIME = 1.0f / 30.0f;

    /// <summary>
    /// Checks the scene name before touching the disk, prints usage and exits with code 2 when it
    /// is unknown, then runs the chosen scene until stdin ends.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // With no arguments the name is "", which Scenes.Get does not know, so the usage line is
        // printed.
        var scene = args.Length > 0 ? args[0] : "";
        var build = Scenes.Get(scene);
        if (build == null)
        {
            Console.Error.WriteLine("usage: Example farm|lithography|shooting|text [SEED] < commands");
            return 2;
        }

        // The save lives in the working folder (Application.persistentDataPath): a fresh one per run.
        var folder = Path.Combine(Path.GetTempPath(), "example-" + scene + "-" + Environment.ProcessId);
        Directory.CreateDirectory(folder);
        // The working folder has to change before World.Load, because the scene builders write
        // user.json through Save while they build.
        Directory.SetCurrentDirectory(folder);
        // The optional second argument seeds Random, with 1 as the default, so the same command
        // file gives the same run.
        UnityEngine.Random.InitState(args.Length > 1 ? int.Parse(args[1]) : 1);

        World.Load(build);
        // One frame runs before any command is read, so objects are set up by the time the first
        // command arrives.
        Step(1);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var hash = line.IndexOf('#');
            // Anything after '#' is a comment: "press 7 # submit" becomes "press 7", and a line
            // left empty is skipped.
            var text = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (text.Length == 0) continue;
            Console.WriteLine("> " + text);
            // After the trim the text is not empty, so the split yields at least one word and Run
            // can read words[0].
            var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (!Run(words, text)) Console.WriteLine("unknown command: " + text);
        }
        return 0;
    }

    public static bool Run(string[] words, string text)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds are turned into whole frames, rounding up: "wait 0.05" gives 0.05 /
                // 0.0333 = 1.5, so 2 frames.
                Step((int)Math.Ceiling(float.Parse(words[1]) / FRAME_TIME));
                return true;
            case "press":
                // The button is held for exactly one frame and released on the next, so "press 7"
                // sets "Button7" down, then up.
                Input.SetButton("Button" + words[1], true);
                Step(1);
                Input.SetButton("Button" + words[1], false);
                Step(1);
                return true;
            case "stick":
                // Both axes are divided by 32767: "stick 32767 0" gives Horizontal 1.0, and -16384
                // gives about -0.5.
                Input.SetAxis("Horizontal", float.Parse(words[1]) / 32767.0f);
                Input.SetAxis("Vertical", float.Parse(words[2]) / 32767.0f);
                Step(1);
                return true;
            case "release":
                Input.SetAxis("Horizontal", 0.0f);
                Input.SetAxis("Vertical", 0.0f);
                Step(1);
                return true;
            case "click":
                var position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0.0f);
                // Mouse button 0 is pressed at the given screen position for one frame and
                // released on the next.
                Input.SetMouse(position, 0, true);
                Step(1);
                Input.SetMouse(position, 0, false);
                Step(1);
                return true;
            case "show":
                Show();
                return true;
        }
        // Commands not handled above go to the current scene; false from there becomes "unknown
        // command".
        return Scenes.Run(words, text);
    }

    public static void Step(int frames)
    {
        for (var i = 0; i < frames; ++i) World.Step(FRAME_TIME);
    }

    public static GameObject Find(string name)
    {
        // Gives the first object with that name, in the order FindObjectsOfType returns them, or
        // null when none has it.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    /// <summary>Prints the active objects, their positions, animator states, texts and what plays.</summary>
    private static void Show()
    {
        // Only root objects start a walk; their children come in through the recursive overload.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 0);
        Scenes.ShowExtra();
    }

    private static void Show(Transform t, int depth)
    {
        var go = t.gameObject;
        // An inactive object is left out together with its whole subtree.
        if (!go.activeSelf) return;
        var line = new StringBuilder(new string(' ', depth * 2) + go.name + " " + t.position);
        var animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            var info = animator.GetCurrentAnimatorStateInfo(0);
            // The current state on layer 0 is matched against this fixed list of names, and the
            // first match is printed in brackets.
            var state = new[] { "Idle", "Walk", "Run", "None", "Up", "Down", "Blink", "Completion", "Shoot", "ShootStart", "ShootIdle", "ShootEnd", "Joy" }.FirstOrDefault(info.IsName);
            if (state != null) line.Append(" [" + state + "]");
        }
        var label = go.GetComponent<Text>();
        // Newlines are written as \n so that each object stays on one output line.
        if (label != null) line.Append(" text=\"" + label.text.Replace("\n", "\\n") + "\"");
        var particle = go.GetComponent<ParticleSystem>();
        if (particle != null) line.Append(particle.isPlaying ? " (playing)" : " (stopped)");
        Console.WriteLine(line);
        // Each level of depth indents by two more spaces.
        for (var i = 0; i < t.childCount; ++i) Show(t.GetChild(i), depth + 1);
    }
}
