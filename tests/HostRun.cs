using System.Diagnostics;
using System.Text.Json;

/// <summary>Runs the start (host/) in its own process, as a user would, with a fresh PlayerPrefs file
/// and a fixed seed, feeding it typed commands; keeps what it printed and what it saved.</summary>
public sealed class HostRun
{
    public string Output;
    public string Errors;
    public readonly string PrefsFile;

    public HostRun(string prefsFile = null)
    {
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    }

    public HostRun Run(string commands, int seed = 1)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        info.Environment["PLAYERPREFS_FILE"] = PrefsFile;
        info.Environment["RANDOM_SEED"] = seed.ToString();
        using Process p = Process.Start(info);
        Task<string> err = p.StandardError.ReadToEndAsync();
        Task<string> output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace("\r", ""));
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output.Result); }
        Output = output.Result;
        Errors = err.Result;
        return this;
    }

    /// <summary>Runs again on the same PlayerPrefs file: a second start.</summary>
    public static HostRun Start(string commands, int seed = 1) { return new HostRun().Run(commands, seed); }

    JsonElement Prefs(string kind) { return JsonDocument.Parse(File.ReadAllText(PrefsFile)).RootElement.GetProperty(kind); }

    public int Int(string key) { return Prefs("Int").TryGetProperty(key, out var v) ? v.GetInt32() : 0; }

    public string Str(string key) { return Prefs("String").TryGetProperty(key, out var v) ? v.GetString() : null; }

    /// <summary>The text after the last "marker" line: what the screen showed at that point.</summary>
    public string After(string marker) { return Output.Substring(Output.LastIndexOf(marker) + marker.Length); }
}
