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

    /// <summary>One start on this PlayerPrefs file; run again on the same file for a second start.</summary>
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

    /// <summary>A first start on a fresh PlayerPrefs file.</summary>
    public static HostRun Start(string commands, int seed = 1) { return new HostRun().Run(commands, seed); }

    /// <summary>A returning player "Sam" whose saved file holds these ints and strings ("Key=value,...");
    /// today's daily bonus counts as taken unless the ints name a DailyBonus date.</summary>
    public static HostRun Player(string ints, string strings = "")
    {
        DateTime now = DateTime.Now;
        if (!ints.Contains("DailyBonus"))
        {
            ints += $",DailyBonusDay={now.Day},DailyBonusMonth={now.Month},DailyBonusYear={now.Year}";
        }
        string Json(string pairs, string quote) => string.Join(",", pairs.Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=')).Select(kv => $"\"{kv[0]}\":{quote}{kv[1]}{quote}"));
        var run = new HostRun();
        File.WriteAllText(run.PrefsFile, "{\"Int\":{" + Json(ints, "") + "},\"Float\":{},\"String\":{"
            + Json("PlayerName=Sam," + strings, "\"") + "}}");
        return run;
    }

    JsonElement Prefs(string kind) { return JsonDocument.Parse(File.ReadAllText(PrefsFile)).RootElement.GetProperty(kind); }

    public int Int(string key) { return Prefs("Int").TryGetProperty(key, out var v) ? v.GetInt32() : 0; }

    public string Str(string key) { return Prefs("String").TryGetProperty(key, out var v) ? v.GetString() : null; }

    /// <summary>The text after the last "marker" line: what the screen showed at that point.</summary>
    public string After(string marker) { return Output.Substring(Output.LastIndexOf(marker) + marker.Length); }
}
