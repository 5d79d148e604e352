using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the program from its start, the host example (example/Player), as a user does: the typed
/// commands on its standard input, the stand-ins' settings as environment variables ("NAME=value").
/// Returns what it printed.
/// </summary>
internal static class Session
{
    // The first start of a fresh install: the welcome video, the agreement, agreed; then the home page.
    internal const string Agreed = @"wait 20
        click MyProject/UserProtocolView/AgreeBtn
        wait 10
        ";

    /// <summary>What each "screen" printed, in order: the lines after "> screen" up to the next command.</summary>
    internal static string[] Screens(string output)
    {
        return output.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    internal static string Run(string commands, params string[] settings)
    {
        // This test's build configuration (bin/CONFIG/net10.0) has built the example's too.
        DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        string root = Path.GetFullPath(Path.Combine(bin.FullName, "..", "..", "..", ".."));
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(root, "example", "Player", "bin", bin.Parent.Name, bin.Name, "Player.dll"));
        foreach (string setting in settings)
        {
            string[] kv = setting.Split('=', 2);
            start.Environment[kv[0]] = kv[1];
        }
        using (Process p = Process.Start(start))
        {
            // The example trims each line.
            p.StandardInput.Write(commands + "\nquit\n");
            p.StandardInput.Close();
            System.Threading.Tasks.Task<string> error = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + error.Result;
        }
    }
}
