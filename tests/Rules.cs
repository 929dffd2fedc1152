using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Weltavex;
using Xunit;

// In-process tests of the rules the jobs rest on. The game's state is static, so they share one
// collection and never run at once.
[CollectionDefinition("static game state", DisableParallelization = true)]
public class StaticState
{
    static bool _Loaded;

    /// <summary>
    /// One scene for the whole process: status ids registered, scene loaded, saves in a fresh folder.
    /// </summary>
    public static void Load()
    {
        if (!_Loaded)
        {
            _Loaded = true;
            UnityHost.PersistentDataPath = NewFolder();
            UnityHost.RunInitializeOnLoadMethods(typeof(KGameManager).Assembly);
            UnityHost.LoadScene();
        }
    }

    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "weltavex-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Runs the action and gives what it logged.
    /// </summary>
    public static string Logged(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }
}
