using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process: tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a scene of the start from its commands, as a user would, and keeps what it printed.</summary>
static class Scene
{
    public static string Play(string scene, string commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Assert.True(Scenes.Build(scene));
            Program.Run(new StringReader(commands));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Named(string name)
    {
        return Program.Named(name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Program.Named(name).GetComponent<T>();
    }

    public static bool Active(string name)
    {
        return Program.Named(name).activeSelf;
    }
}
