using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 7 to 15 played through the example as the README starts it, and the manager's arena rules.
public class ArenaJobs
{
    // Into list 1, arena 1-1, and past the gate's 3 s cooldown.
    public static readonly string[] Start = { "click startButton", "click goButton", "click 0", "wait 3" };

    static string Game(params string[] more)
    {
        return new Play().Run(Start.Concat(more).ToArray());
    }

    // Each text begins a printed line, in this order.
    public static void InOrder(string output, params string[] lines)
    {
        output = "\n" + output.Replace("\r", "");
        int at = 0;
        foreach (string line in lines)
        {
            int i = output.IndexOf("\n" + line, at);
            Assert.True(i >= 0, "\"" + line + "\" missing after char " + at + " in:\n" + output);
            at = i + line.Length;
        }
    }

    static int Count(string output, string line)
    {
        return Regex.Matches(output, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
    }

    [Fact]
    public void TurnTheArena()
    {
        // InputManager: sideways drags turn the base and what it holds; the guide goes past 30 degrees.
        string o = Game("drag 100 0", "show", "drag 100 0", "show");
        InOrder(o, "guide: not learned, finger shown", "rotation: 20.0", "hidden: finger", "guide: learned, finger hidden",
            "rotation: 40.0", "object Target: 1.53, 1.29");
        Assert.Equal(3, Count(o, "[sound] Gear"));
        // InputManagerTest: a drag down, right of the centre, turns it clockwise,
        // and it goes on turning after the finger is lifted.
        o = new Play().RunWith("--input test", Start.Concat(new[] { "drag 0 -3000", "show", "wait 1", "show" }).ToArray());
        InOrder(o, "rotation: -52.2", "object Target: 1.22, -1.58", "rotation: -146.6");
    }

    [Fact]
    public void CollectACoin()
    {
        var play = new Play();
        string o = play.Run(Start.Concat(new[] { "touch Coin1", "show" }).ToArray());
        InOrder(o, "[sound] Collect", "coins: 1", "text coinText: 1", "object Coin2: 1.00, 2.00");
        Assert.DoesNotContain("object Coin1:", o);
        Assert.Contains("coins: 1", play.Run());
    }

    [Fact]
    public void Die()
    {
        // An enemy: the player dies once, its joints let go, the camera closes in, then the lose screen.
        string o = Game("touch Enemy", "wait 1", "show", "touch Enemy2", "wait 1");
        InOrder(o, "[music] Lose", "status: GameLose", "camera: -1.00, -0.00, -10.00", "player: PaperBag at -1.00, 0.00, speed 0.00, 0.00, joints 0/5",
            "open: GameWidget, LoseWidget", "text tipsText: Buy a save point with coins to start again from this level.");
        Assert.Equal(1, Count(o, "[music] Lose"));
        // The follower's hand kills too.
        InOrder(Game("touch FollowerHand"), "[music] Lose", "status: GameLose");
    }

    [Fact]
    public void ReachTheGate()
    {
        string o = Game("touch Target", "wait 3", "show", "touch Target", "wait 2", "show");
        InOrder(o, "[sound] GateIn", "status: Transition", "status: Game", "level: 1-2", "text levelText: 1 -2",
            "camera: 0.00, 11.55, -20.00", "player: PaperBag at -1.00, 12.80",
            "status: GameWin", "[music] Win", "open: GameWidget, WinWidget", "shown: confettiFront", "shown: confettiBack",
            "save points: 0 0", "unlocked lists: 2");
    }

    [Fact]
    public void ArenaObjectsThatMoveThePlayerOrTheWorld()
    {
        string o = Game("touch Airbag", "show", "touch PortalIn", "show", "touch Toggle", "wait 0.5",
            "touch GravityZero", "touch Gravity", "touch GravityNormal", "show");
        // Pushed away from the airbag at (-2, 2); out of the portal at (0, 3) along its up, to the right.
        InOrder(o, "[sound] AirbagTrigger", "player: PaperBag at -0.35, -1.31, speed 4.76, -9.52",
            "[sound] PortalTeleport", "player: PaperBag at 0.70, 3.00, speed 5.07, 0.00",
            "[sound] ToggleTrigger", "gravity: 0.00, 0.00", "gravity: 0.00, 25.00", "gravity: 0.00, -25.00", "object Door: 2.00, -2.00, hidden");
    }

    [Fact]
    public void ArenaObjectsThatCatchThePlayer()
    {
        string o = Game("touch Hunter Enemy", "wait 0.5", "touch Follower", "wait 2", "touch Pusher", "show", "wait 2", "show", "leave Range", "wait 1");
        InOrder(o, "[sound] FollowerCut", "[sound] PusherLoad", "player: PaperBag at -1.00, 0.00, speed 0.00, 0.00",
            "object Enemy2:", "object Follower: 3.00, -1.00, mesh at 1.87, 0.24",
            "[sound] PusherFire", "player: PaperBag at -1.00, 3.75", "status: GameWin");
        Assert.DoesNotContain("object Enemy:", o);
    }

    [Fact]
    public void ArenaObjectsBuiltAsSet()
    {
        string o = Game("show", "wait 1", "show", "touch Rope19_2", "touch Ring", "touch Ring Head 5");
        InOrder(o, "object Ghost: -1.00, -3.00\n", "object Mover: 3.00, 1.37", "object Wind: -3.00, 3.00, AreaEffector2D",
            "object Hole: 3.00, -3.00, PointEffector2D", "object Conveyor: 0.00, -1.00, SurfaceEffector2D",
            "object Ghost: -1.00, -3.00, hidden", "object Mover: 3.00, 2.63", "[sound] ToySqueak");
        Assert.DoesNotContain("no: ", o);
    }

    [Fact]
    public void Pause()
    {
        // The paused gravity comes back on close only; the next arena and a restart begin with normal gravity.
        string o = Game("touch Gravity", "click pauseButton", "show", "click closeButton", "show", "touch Target", "wait 3",
            "click pauseButton", "click restartButton", "wait 3", "touch Gravity", "click pauseButton", "click restartButton", "wait 3",
            "click pauseButton", "click exitButton");
        InOrder(o, "gravity: 0.00, 25.00", "status: Pause", "open: GameWidget, PauseWidget", "gravity: 0.00, 25.00", "physics: off",
            "status: Game", "level: 1-1\ngravity: 0.00, 25.00", "physics: on", "level: 1-2\ngravity: 0.00, -25.00",
            "status: GameLoading", "level: 1-1", "gravity: 0.00, 25.00", "status: GameLoading", "status: Game\ngravity: 0.00, -25.00",
            "status: Pause", "status: MainUI", "open: CharacterWidget", "level: none");
    }

    [Fact]
    public void WinScreen()
    {
        string o = Game("touch Target", "wait 3", "touch Target", "wait 2", "click nextButton", "wait 3", "touch Target", "wait 2",
            "click restartButton", "wait 3", "show", "touch Target", "wait 2", "click exitButton");
        InOrder(o, "open: GameWidget, WinWidget", "status: GameLoading", "level: 2-1", "open: GameWidget, WinWidget", "button nextButton: off",
            "status: GameLoading", "status: Game", "level: 2-1", "status: GameWin", "status: MainUI", "open: CharacterWidget");
    }

    [Fact]
    public void LoseScreen()
    {
        // Arena 1-2 lies past the save point: restart and exit wait 1 s; on 1-1 exit takes the first click.
        string o = Game("touch Target", "wait 3", "touch Base", "wait 2", "click restartButton", "wait 1", "click restartButton", "wait 3",
            "touch Enemy", "wait 2", "click exitButton");
        InOrder(o, "level: 1-2", "status: GameLose", "open: GameWidget, LoseWidget", "button exitButton: locked clear", "button restartButton: locked clear",
            "no: button restartButton is not clickable", "button restartButton: on", "status: GameLoading", "level: 1-1",
            "status: GameLose", "open: GameWidget, LoseWidget", "status: MainUI", "open: CharacterWidget");
        Assert.Equal(1, Count(o, "no: button restartButton is not clickable"));
    }

    [Fact]
    public void SavePoint()
    {
        // Arena 1-1 is saved already; on 1-2 the save waits for a coin, then a restart begins there.
        string o = Game("click pauseButton", "click saveButton", "click closeButton", "touch Target", "wait 3",
            "click pauseButton", "click saveButton", "click closeButton", "touch Coin1", "click pauseButton", "click saveButton",
            "click restartButton", "wait 3", "show");
        InOrder(o, "no: button saveButton is not clickable", "level: 1-2", "no: button saveButton is not clickable", "coins: 1",
            "button saveButton: on", "coins: 0", "button saveButton: locked", "shown: saveButton/saved", "status: GameLoading",
            "status: Game", "level: 1-2", "save points: 1 -1");
    }

}

// In the collection of the in-process tests because it writes a save file from here.
[Collection("static game state")]
public class ArenaRules
{
    [Fact]
    public void ArenasStackUpwardAndASavePointPastTheLastFallsBackToIt()
    {
        // A finished list's save point (one past its last arena) in the example's save folder,
        // written as DataSaver writes it.
        var play = new Play();
        string old = Application.persistentDataPath;
        UnityHost.PersistentDataPath = play.saveDir;
        ES3.Save("SavePointList", new List<int> { 2, -1 }, new ES3Settings(ES3.EncryptionType.AES, "YOUR_SAVE_ENCRYPTION_PASSWORD"));
        UnityHost.PersistentDataPath = old;
        string o = play.Run(ArenaJobs.Start.Concat(new[] { "show" }).ToArray());
        // Both arenas have radius 5 and borderWidth 1.28: the second centre is 6.4 + 6.4 above the first.
        ArenaJobs.InOrder(o, "level: 1-2", "text levelText: 1 -2", "camera: 0.00, 11.55, -20.00", "player: PaperBag at -1.00, 12.80",
            "object StartGate: -1.00, 12.80", "object Target: 2.00, 12.80");
    }
}
