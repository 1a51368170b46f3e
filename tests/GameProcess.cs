// Runs the game's start as a player would: a separate process fed typed commands, with its own
// saved-data folder; the test reads what it printed. The readers below take that output apart:
// the screens, where the creature and listed sprites were, numbers, and the run's end cause.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public sealed class GameProcess : IDisposable
{
    static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));

    /// <summary>Saved progress the player starts from (input, as a returning player's file).</summary>
    public GameProcess(int coins = -1, string[] essences = null, string[] unlocked = null, object[] records = null)
    {
        if (coins < 0) return;
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, "local.json"), System.Text.Json.JsonSerializer.Serialize(new
        {
            coins, essences = essences ?? new string[0], unlocked = unlocked ?? new string[0],
            selected = unlocked?.Length > 0 ? unlocked[0] : null, records = records ?? new object[0]
        }));
    }

    /// <summary>Start arguments, such as --debug.</summary>
    public string Arguments = "";

    /// <summary>What the start printed for the commands; it must end by itself, cleanly and without an exception.</summary>
    public string Run(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MixyCreeps.Start.dll") + " " + Arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        using Process process = Process.Start(info);
        Task<string> output = process.StandardOutput.ReadToEndAsync(), errors = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        if (!process.WaitForExit(Timeout))
        {
            process.Kill(true);
            process.WaitForExit();
            Assert.Fail("the start ran over " + Timeout + "; its last lines:\n" + output.Result[Math.Max(0, output.Result.Length - 2000)..]);
        }
        Assert.True(process.ExitCode == 0, "the start ended with code " + process.ExitCode + ":\n" + errors.Result);
        Assert.DoesNotContain("Exception", output.Result);
        return output.Result;
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    /// <summary>
    /// A run with the creature, unlocked and selected (a player who owns a creature opens on child
    /// selection): play, the loading screen's tap, then the commands.
    /// </summary>
    public static string PlayCreature(string id, params string[] commands)
    {
        using var game = new GameProcess(0, unlocked: new[] { id });
        return game.Run(new[] { "wait 8", "click PlayButton", "wait 3", "tap 900 500" }.Concat(commands).ToArray());
    }

    /// <summary>What each `screen` command printed, in order, each line ending with a newline.</summary>
    public static string[] Screens(string output)
    {
        return output.Split("> screen\n").Skip(1).Select(s => s.IndexOf("\n> ") < 0 ? s : s.Substring(0, s.IndexOf("\n> ") + 1)).ToArray();
    }

    public static string LastScreen(string output) { return Screens(output).Last(); }

    /// <summary>
    /// What the first `screen` after the command (the whole line) printed. A command given more
    /// than once counts at its last use: the test picks a line used once, or indexes Screens.
    /// </summary>
    public static string ScreenAfter(string output, string command)
    {
        return Screens(output.Substring(output.LastIndexOf("> " + command + "\n"))).First();
    }

    /// <summary>Where each `screen` saw the creature, in level units.</summary>
    public static (float x, float y)[] Places(string output) { return Points(output, @"creature \w+"); }

    /// <summary>Where each `screen` saw the named object's listed sprite, in level units.</summary>
    public static (float x, float y)[] SpritePlaces(string output, string name) { return Points(output, "sprite " + name + @": \S+"); }

    static (float x, float y)[] Points(string output, string line)
    {
        return Regex.Matches(output, line + @" at \((-?[\d.]+), (-?[\d.]+)\)")
            .Select(m => (Number(m.Groups[1].Value), Number(m.Groups[2].Value))).ToArray();
    }

    /// <summary>The cause the run's LEVEL_END analytics event gave ("" while the run goes on).</summary>
    public static string EndCause(string output) { return Regex.Match(output, "EndGameRun .*Cause Death=([^,]+),").Groups[1].Value; }

    /// <summary>The number each match of the pattern captures (its first group).</summary>
    public static float[] Numbers(string output, string pattern)
    {
        return Regex.Matches(output, pattern).Select(m => Number(m.Groups[1].Value)).ToArray();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
