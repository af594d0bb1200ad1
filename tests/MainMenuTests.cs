using Xunit;

/// <summary>The main-menu jobs, each run as a user runs it: the start in its own process.</summary>
public class MainMenuTests
{
    [Fact]
    public void StartShowsTheMenuWithTheBannerMusicAndClouds()
    {
        HostRun run = HostRun.Start("show\nwait 7\nshow CanvasBackground\n");
        Assert.Equal("", run.Errors);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Output, "banner shown"));
        string menu = run.After("> show\n");
        Assert.Contains("StartBtn: Button interactable", menu);
        Assert.Contains("BGMusic: AudioSource playing", menu);
        Assert.Contains("Cloud", run.After("> show CanvasBackground\n"));
    }
}
