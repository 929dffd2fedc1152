using System.Text.RegularExpressions;
using Xunit;

// Jobs 20 to 24, played through the example as the README starts it.
public class PartJobs
{
    static readonly string[] StartLevel = { "click startButton", "click goButton", "click 0", "wait 2" };

    static string[] Then(params string[] more)
    {
        var all = new string[StartLevel.Length + more.Length];
        StartLevel.CopyTo(all, 0);
        more.CopyTo(all, StartLevel.Length);
        return all;
    }

    [Fact]
    public void LongPressButton()
    {
        string output = new Play().Run("press KUGUIButton 1", "press KUGUIButton 0.3", "press KUGUIButton 1 exit");
        Assert.Matches(new Regex(@"onPress: [1-9]\d*\r?\nonPressEnd: 1\r?\nonPress: 0\r?\nonPressEnd: 0\r?\nonPress: [1-9]\d*\r?\nonPressEnd: 1"), output);
    }

    [Fact]
    public void Eyes()
    {
        // The player is born beside the gate, then the portal sends it far from it.
        string output = new Play().Run(Then("show", "touch PortalIn", "wait 0.3", "show"));
        var scales = Regex.Matches(output, @"eye: scale ([\d.]+)");
        Assert.True(float.Parse(scales[0].Groups[1].Value) > float.Parse(scales[1].Groups[1].Value) + 0.5f);
        Assert.True(float.Parse(scales[1].Groups[1].Value) > 1f);
    }

    [Fact]
    public void FlowLines()
    {
        string output = new Play().Run("show", "wait 0.5", "show");
        Assert.Contains("flowline: 201 points", output);
        var widths = Regex.Matches(output, @"flowline: 201 points, width (\S+)");
        var firsts = Regex.Matches(output, @"flowline1: 23 points, first at (.+)");
        Assert.NotEqual(widths[0].Groups[1].Value, widths[1].Groups[1].Value);
        Assert.NotEqual(firsts[0].Groups[1].Value, firsts[1].Groups[1].Value);
    }

    [Fact]
    public void PoolAndCallbacks()
    {
        // Leaving the list returns every mesh to the pool; starting it again takes them back out,
        // and the status callbacks take the arena back to the menu and in again.
        string output = new Play().Run(Then("click pauseButton", "click exitButton", "click goButton", "click 0", "wait 2", "show"));
        Assert.Contains("lights: 5", output);
        Assert.Matches(@"status: MainUI\r?\nopen: CharacterWidget\r?\nlevel: none(.|\n)*status: Game\r?\nopen: GameWidget\r?\nlevel: 1-1", output);
        Assert.Contains("object Follower: 3.00, -1.00, mesh at 3.00, 0.80", output);
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void DestroyCheck()
    {
        Assert.Contains("[error] Who destroy me???", new Play().Run("quit"));
    }
}
