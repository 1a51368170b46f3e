// Runs the game's start as a player would: a separate process fed typed commands, with its own
// saved-data folder; the test reads what it printed.
using System;
using System.Diagnostics;
using System.IO;

public sealed class GameProcess : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "mixycreeps-" + Guid.NewGuid().ToString("N"));

    public string Run(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MixyCreeps.Start.dll"))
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
        return output;
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
