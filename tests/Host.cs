using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the host program (example/) as a player would: actions on standard input, one a line, in a
/// save folder of the test's own; returns what it printed.
/// </summary>
static class Host {
    public static string NewSave(params string[] prefs) {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (prefs.Length > 0) {
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), string.Join("\n", prefs) + "\n");
        }
        return dir;
    }

    public static string Run(string save, string input, params string[] args) {
        var info = new ProcessStartInfo("dotnet") {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        info.ArgumentList.Add("--save");
        info.ArgumentList.Add(save);
        foreach (var a in args) {
            info.ArgumentList.Add(a);
        }
        using (var p = Process.Start(info)) {
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(input.Replace("; ", "\n") + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + err.Result;
        }
    }

    /// <summary>The part of the output after the n-th echo of a command starting with the given text.</summary>
    public static string After(string output, string command, int n = 1) {
        int at = -1;
        for (int i = 0; i < n; ++i) {
            at = output.IndexOf("> " + command, at + 1, StringComparison.Ordinal);
            if (at < 0) {
                throw new Exception("command not echoed: " + command + "\n" + output);
            }
        }
        return output.Substring(at);
    }
}
