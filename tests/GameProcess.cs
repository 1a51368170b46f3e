// Runs the game's start as a player would: a separate process fed typed commands, with its own
// saved-data folder; the test reads what it printed.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public sealed class GameProcess : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "mixycreeps-" + Guid.NewGuid().ToString("N"));

    /// <summary>Saved progress the player starts from (input, as a returning player's file).</summary>
    public GameProcess(int coins = -1, string[] essences = null, string[] unlocked = null)
    {
        if (coins < 0) return;
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, "local.json"), System.Text.Json.JsonSerializer.Serialize(new
        {
            coins, essences = essences ?? new string[0], unlocked = unlocked ?? new string[0],
            selected = unlocked?.Length > 0 ? unlocked[0] : null, records = new object[0]
        }));
    }

    /// <summary>Start arguments, such as --debug.</summary>
    public string Arguments = "";

    public string Run(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MixyCreeps.Start.dll") + " " + Arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        using Process process = Process.Start(info);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    /// <summary>What the last `screen` command printed.</summary>
    public static string LastScreen(string output) { return output.Substring(output.LastIndexOf("> screen")); }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
