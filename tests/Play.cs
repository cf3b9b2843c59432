using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the start does: its scenes, driven by its typed commands.
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    static Play() => Scenes.Setup();

    protected Play()
    {
        Console.SetOut(output);
        Time.timeScale = 1f;
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        Application.quitRequested = false;
    }

    public void Dispose() => Console.SetOut(console);

    // What the game printed: its logs and the sounds it played.
    protected string Output => output.ToString();

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
