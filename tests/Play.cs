/*
 * Runs the newest built example program under dotnet as a child process, points it at this
 * instance's save folder and pipes in newline-separated commands. Standard output and error are
 * both collected and returned as one string. All runs made through the same Play share that
 * folder, so a later run loads what an earlier one saved.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Starts the example program as the README does, in its own save folder, feeds it typed commands
/// and gives what it printed.
/// </summary>
public class Play
{
    /// <summary>
    /// Created once per instance and passed as --save, so every run of this Play uses the same
    /// saves.
    /// </summary>
    public readonly string saveDir = StaticState.NewFolder();

    static string ExampleDll()
    {
        string dir = AppContext.BaseDirectory;
        // Walks up from the test binaries until it reaches the folder that holds Weltavex.csproj.
        while (!File.Exists(Path.Combine(dir, "Weltavex.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        string[] found = Directory.GetFiles(Path.Combine(dir, "example", "bin"), "Example.dll", SearchOption.AllDirectories);
        // Newest write time first, so the most recent build of Example.dll wins.
        Array.Sort(found, (a, b) => File.GetLastWriteTimeUtc(b).CompareTo(File.GetLastWriteTimeUtc(a)));
        return found[0];
    }

    public string Run(params string[] commands)
    {
        return RunWith("", commands);
    }

    public string RunWith(string options, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + ExampleDll() + "\" --save \"" + saveDir + "\" " + options);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.UseShellExecute = false;
        using (var process = Process.Start(info))
        {
            // Both streams are read asynchronously before any input is written, so neither output
            // pipe can fill and stall the child.
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing standard input tells the program that no more commands are coming.
            process.StandardInput.Close();
            // After 120 s the process is killed, and whatever it had printed is still returned.
            if (!process.WaitForExit(120000))
            {
                process.Kill();
            }
            return output.Result + error.Result;
        }
    }
}
