using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>
/// Runs the program from its start, the host example (example/Player), as a user does: the typed
/// commands on its standard input, the stand-ins' settings as environment variables ("NAME=value").
/// Returns what it printed.
/// </summary>
internal static class Session
{
    // This test's build configuration (bin/CONFIG/net10.0) has built the example's too.
    private static readonly DirectoryInfo Bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
    private static readonly string Root = Path.GetFullPath(Path.Combine(Bin.FullName, "..", "..", "..", ".."));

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

    /// <summary>The setting for a catalog of the video server: the sample, changed, in a file of its own.</summary>
    internal static string Catalog(Action<JsonNode> change)
    {
        JsonNode catalog = JsonNode.Parse(File.ReadAllText(Path.Combine(Root, "stubs", "Android", "catalog.json")));
        change(catalog);
        string path = Path.GetTempFileName();
        File.WriteAllText(path, catalog.ToJsonString());
        return "VRSDK_CATALOG=" + path;
    }

    internal static string Run(string commands, params string[] settings)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(Root, "example", "Player", "bin", Bin.Parent.Name, Bin.Name, "Player.dll"));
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
