/*
 * End-to-end checks that run the example program as a separate process through Play, type commands
 * into it and search the printed text. Most tests use a fresh Play, and so an empty save folder.
 * ProgressKept and Quality start the program twice on one Play to see what survives a restart.
 * After trims the output so asserts only see what followed a marker line.
 */
using System.Linq;
using Xunit;

// Jobs 1-6 and 16-19 of ../shared/JOBS.md, played through the example as the README starts it.
public class MenuJobs
{
    static string After(string output, string line)
    {
        // If the marker is absent, IndexOf returns -1 and Substring throws, which fails the test.
        return output.Substring(output.IndexOf(line));
    }

    [Fact]
    public void TitleScreen()
    {
        string output = new Play().Run("show");
        Assert.Contains("status: Loading", output);
        Assert.Contains("open: IndexWidget", output);
        Assert.Contains("lights: 5", output);
        Assert.Contains("[music] UI", output);
    }

    [Fact]
    public void StartButton()
    {
        // Only the text printed after the click sound is checked.
        string output = After(new Play().Run("click startButton", "show"), "[sound] ButtonClick");
        Assert.Contains("status: MainUI", output);
        Assert.Contains("open: CharacterWidget\n", output);
        Assert.Contains("text coinText: 0", output);
        Assert.Contains("rotation: 3.0", output);
        Assert.Contains("player: PaperBag at 0.00, 0.00", output);
        Assert.Contains("camera: 0.00, -3.80, -22.00", output);
    }

    [Fact]
    public void BrowseCharacters()
    {
        string output = new Play().Run("click startButton", "swipe 1", "swipe 0");
        Assert.Contains("cell 0: cyan, still", output);
        Assert.Contains("cell 1: black, idle", output);
        Assert.Contains("button buyButton: locked", output);
        Assert.Contains("text buyButton/price: 2", output);
        // The go button is checked only in output after cell 1 became the selected one.
        Assert.Contains("button goButton: on", After(output, "cell 1: black, idle"));
    }

    [Fact]
    public void BuyCharacter()
    {
        // Two coins are collected in a level before exiting; swipe 2 then tries to buy the third
        // character, which is refused, and swipe 1 buys the second.
        string output = new Play().Run("click startButton", "click goButton", "click 0", "wait 3", "touch Coin1", "touch Coin2", "click pauseButton",
            "click exitButton", "swipe 2", "click buyButton", "swipe 1", "click buyButton", "show");
        Assert.Contains("button buyButton: locked", output);
        Assert.Contains("no: button buyButton is not clickable", output);
        // The checks from here on see only what followed the refused click; the two collected
        // coins minus the price of 2 leave 0.
        output = After(output, "no: button buyButton is not clickable");
        Assert.Contains("button buyButton: on", output);
        Assert.Contains("coins: 0", output);
        Assert.Contains("cell 1: cyan, idle", output);
        Assert.Contains("button goButton: on", output);
        Assert.Contains("characters: PaperBag, Cyclops, Astronaut (locked, 3)", output);
        Assert.Contains("selected: Cyclops", output);
    }

    [Fact]
    public void LevelMap()
    {
        // On a fresh save only the first list's label shows, and backButton returns to the
        // character screen.
        string output = new Play().Run("click startButton", "click goButton", "show", "click backButton");
        Assert.Contains("open: LevelWidget", output);
        Assert.Contains("path: lit to 0.00", output);
        Assert.Contains("text 0/label: 1", output);
        Assert.DoesNotContain("text 1/label: 2", output);
        Assert.Contains("open: CharacterWidget", After(output, "open: LevelWidget"));
    }

    [Fact]
    public void StartALevelList()
    {
        // Clicking list 1 while it is still locked leaves the menu in place; clicking 0 then
        // starts level 1-1.
        string output = new Play().Run("click startButton", "click goButton", "click 1", "show", "click 0", "wait 3", "show");
        Assert.Contains("status: MainUI\nopen: LevelWidget\ncoins: 0", output);
        output = After(output, "[sound] DoorOpen");
        Assert.Contains("[sound] GateOut", output);
        Assert.Contains("[music] Game", output);
        Assert.Contains("status: Game\nopen: GameWidget\nlevel: 1-1", output);
        Assert.Contains("text levelText: 1 -1", output);
        Assert.Contains("camera: 0.00, -1.25, -20.00", output);
        Assert.Contains("guide: not learned, finger shown", output);
    }

    [Fact]
    public void Settings()
    {
        // Plays part of a level, buys a save, then switches language, music and sfx in settings
        // and clears; the show reports the state at that point.
        string output = new Play().Run("click startButton", "click goButton", "click 0", "wait 3", "touch Coin1", "touch Target", "wait 4",
            "click pauseButton", "click saveButton", "click settingsButton", "click chineseButton", "click musicButton", "click sfxButton", "click clearButton", "show",
            "click closeButton", "click closeButton", "touch Base", "wait 3");
        Assert.Contains("button goCNButton: on", output);
        Assert.Contains("button chineseButton: on yellow", output);
        Assert.Contains("button englishButton: on gray", output);
        Assert.Contains("button musicButton: on gray", output);
        Assert.Contains("button sfxButton: on gray", output);
        Assert.Contains("save points: 0 -1\nunlocked lists: 1\nlanguage: Chinese (zh-CN)\nmusic: off\nsfx: off", output);
        Assert.Contains("hidden: engTitle", output);
        // The tips text follows the switch to Chinese.
        Assert.Contains("text tipsText: 用金币购买存档点", output);
    }

    [Fact]
    public void ProgressKept()
    {
        // One Play keeps one save folder, so the second run, which only shows, reports what the
        // first run saved.
        var play = new Play();
        play.Run("click startButton", "click goButton", "click 0", "wait 3", "touch Coin1", "touch Coin2", "drag 400 0", "touch Target", "wait 4",
            "touch Coin1", "click pauseButton", "click saveButton", "click closeButton", "touch Target", "wait 4", "click nextButton", "wait 4",
            "touch Coin1", "click pauseButton", "click exitButton", "swipe 1", "click buyButton",
            "click settingsButton", "click chineseButton", "click musicButton", "click sfxButton");
        string output = play.Run("show");
        Assert.Contains("coins: 1", output);
        // Saving once in list 0 and clearing level 1-1 leave points 1 and 0 and two unlocked
        // lists.
        Assert.Contains("characters: PaperBag, Cyclops, Astronaut (locked, 3)\nselected: Cyclops\nsave points: 1 0\nunlocked lists: 2\n"
            + "language: Chinese (zh-CN)\nmusic: off\nsfx: off", output);
        Assert.Contains("guide: learned", output);
    }

    [Fact]
    public void Quality()
    {
        var play = new Play();
        // The second run on the same folder keeps the stored High despite a weak device; only a
        // fresh Play picks Low for it.
        Assert.Contains("quality: High", play.RunWith("--device 8000,3000,50", "show"));
        Assert.Contains("quality: High", play.RunWith("--device 1000,1000,10", "show"));
        Assert.Contains("quality: Low", new Play().RunWith("--device 1000,1000,10", "show"));
    }

    [Fact]
    public void LanguageControls()
    {
        // The dropdown picks Chinese and then English, SetLanguageKlingon leaves English in place,
        // and SetLanguageChinese switches back.
        string output = new Play().Run("show", "pick SetLanguageDropdown 1", "show", "pick SetLanguageDropdown 0", "show",
            "click SetLanguageKlingon", "show", "click SetLanguageChinese", "show");
        Assert.Contains("dropdown: English, Chinese (value 0)", output);
        // Keeps the language lines in the order of the five shows.
        var languages = output.Split('\n').Where(line => line.StartsWith("language: "));
        Assert.Equal(new[] { "language: English (en)", "language: Chinese (zh-CN)", "language: English (en)", "language: English (en)", "language: Chinese (zh-CN)" }, languages);
    }
}
