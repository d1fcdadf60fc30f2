/*
 * Tests drive the game from outside. Each one points the game at a data folder with Game.Setup and
 * starts it with Game.Boot. It then acts on the game through activity messages sent with
 * Game.Send, clicks, frames run with Game.Run, or direct calls. It checks the lines collected in
 * Engine.Log, PlayerPrefs, and which children of the gallery tiles are active. Calling Setup again
 * on the same folder reloads what was saved there, which two tests use to check that state
 * survives a restart. Scheduled reads the text and delay back out of the last logged notification
 * request.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The activity bridge, notifications and progress.
public class BridgeTests : GameTest
{
    [Fact]
    public void ActivityMessagesReachTheGame()
    {
        // Each test passes its own folder, because Setup on a folder reloads what was saved there,
        // as the notification test checks.
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // Only "WIFI" turns the net flag on; "MOBILE" leaves it false.
        Game.Send("Komunikacija", "Ima_Net", "MOBILE");
        Assert.False(Podesavanja.ima_net);
        Game.Send("Komunikacija", "Ima_Net", "WIFI");
        Assert.True(Podesavanja.ima_net);

        // SetLockedImage opens every tile at start: lock one again. Only "true" unlocks.
        GameObject.Find("slika49").transform.GetChild(3).gameObject.SetActive(true);
        Game.Send("Komunikacija", "UnlockAllPuzzles", "TRUE");
        // A tile's fourth child is the one the unlock hides; "TRUE" leaves it shown, so only the
        // exact lower-case "true" counts.
        Assert.True(GameObject.Find("slika49").transform.GetChild(3).gameObject.activeSelf);
        Game.Send("Komunikacija", "UnlockAllPuzzles", "true");
        Assert.True(PlayerPrefsX.GetBool("GamePurchased"));
        // The first, the 49th and the 54th tile all lose that child, so the unlock reaches the
        // whole gallery, not just one tile.
        Assert.All(new[] { "slika1", "slika49", "slika54" }, n => Assert.False(GameObject.Find(n).transform.GetChild(3).gameObject.activeSelf));

        // Level 1 plays Set_Dim_1 columns.
        Game.Send("Komunikacija", "Set_Dim_1", "3");
        Game.Click("slika1");
        Game.Run(0.5f);
        // In the stub, setting the value fires onValueChanged only when it differs from the
        // current value.
        GameObject.Find("Slider").GetComponent<Slider>().value = 1;
        Game.Click("PlayButton");
        // LoadScene only takes effect at the end of a Step, so frames must run before the new
        // scene is active.
        Game.Run(2f);
        Assert.Equal("03. GamePage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(3, Puzzle.brojKomX);
        // Three columns and nine pieces tagged PuzzlePiece mean the board is 3 by 3.
        Assert.Equal(9, GameObject.FindGameObjectsWithTag("PuzzlePiece").Length);
    }

    [Fact]
    public void InterstitialWaitsSixtySecondsAfterAClose()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var kom = Komunikacija._instance;

        // The first request goes to the activity, which echoes nextFunction back.
        kom.ShowInterstitialAd("loc", "ShareApp", "native");
        Assert.Contains(Engine.Log, l => l.StartsWith("Android: Reklame(loc, ShareApp, native)"));
        Assert.Contains("ContinueExecution SA ARGUMENTOM: ShareApp", Engine.Log);

        // Within 60 s of a close: no ad, the game goes straight on.
        Game.Send("Komunikacija", "InterstitialClosed", "");
        // No time passes between the close and the next request, so it falls inside the 60-second
        // wait. Clearing the log leaves only the second request's lines to check.
        Engine.Log.Clear();
        kom.ShowInterstitialAd("loc", "ShareApp", "native");
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Android: Reklame"));
        Assert.Contains("ContinueExecution SA ARGUMENTOM: ShareApp", Engine.Log);
        // Going straight on runs ShareApp itself, which reaches the activity as ShareAppDefault.
        Assert.Contains(Engine.Log, l => l.StartsWith("Android: ShareAppDefault("));

        // Nothing to go on with: nothing happens.
        Engine.Log.Clear();
        kom.ShowInterstitialAd("loc", "", "native");
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Android: Reklame") || l.StartsWith("ContinueExecution"));
    }

    [Fact]
    public void AdTextsAreCutAtTheirLimits()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var kom = Komunikacija._instance;
        string a = new string('a', 40);

        // For "INSTALL", titles of up to 24 characters pass unchanged; at 25 the title is cut to
        // 22 characters plus "...", 25 in all. "CONTENT" allows 29 and cuts a 30-character title
        // to 27 plus "...". An empty type gives an empty title.
        Assert.Equal(a.Substring(0, 24), kom.SetAdTitle(a.Substring(0, 24), "INSTALL"));
        Assert.Equal(a.Substring(0, 22) + "...", kom.SetAdTitle(a.Substring(0, 25), "INSTALL"));
        Assert.Equal(a.Substring(0, 29), kom.SetAdTitle(a.Substring(0, 29), "CONTENT"));
        Assert.Equal(a.Substring(0, 27) + "...", kom.SetAdTitle(a.Substring(0, 30), "CONTENT"));
        Assert.Equal("", kom.SetAdTitle(a, ""));

        string words = string.Concat(Enumerable.Repeat("word ", 40));
        string nl = Environment.NewLine;
        string seven = "word word word word word word word";
        // words holds 40 copies of "word ", 200 characters. Its first 34 characters are exactly
        // seven words and come back unchanged; at 35 the trailing space already adds a new line
        // and "...".
        Assert.Equal(seven, kom.SetAdDecription(words.Substring(0, 34)));
        Assert.Equal(seven + nl + "...", kom.SetAdDecription(words.Substring(0, 35)));
        // At 89 characters (18 words, no trailing space), the second line keeps 11 words and "..."
        // follows at once. At 90, with the trailing space, it keeps 10 words and ends in " ...".
        Assert.Equal(seven + nl + string.Join(" ", Enumerable.Repeat("word", 11)) + "...", kom.SetAdDecription(words.Substring(0, 89)));
        Assert.Equal(seven + nl + string.Join(" ", Enumerable.Repeat("word", 10)) + " ...", kom.SetAdDecription(words.Substring(0, 90)));

        Assert.Equal(a.Substring(0, 14), kom.SetCallToAction(a.Substring(0, 14)));
        // A call to action of up to 14 characters is kept; at 15 it becomes 12 characters plus
        // "...".
        Assert.Equal(a.Substring(0, 12) + "...", kom.SetCallToAction(a.Substring(0, 15)));
    }

    /// <summary>
    /// Reads the last "Android: SqueduleNotif(id, text, seconds)" line for the given id and returns
    /// the text and the seconds. Dropping the head and the closing parenthesis and then splitting
    /// at the last ", " keeps any commas inside the text. For example, "Android:
    /// SqueduleNotif(1000, Time for a relaxing puzzle., 86400)" gives "Time for a relaxing puzzle."
    /// and "86400". Last throws when no such line was logged.
    /// </summary>
    static string[] Scheduled(int id)
    {
        string head = "Android: SqueduleNotif(" + id + ", ";
        var line = Engine.Log.Last(l => l.StartsWith(head));
        string rest = line.Substring(head.Length, line.Length - head.Length - 1);
        int comma = rest.LastIndexOf(", ");
        return new[] { rest.Substring(0, comma), rest.Substring(comma + 2) };
    }

    [Fact]
    public void NotificationsAreReplacedByWeekdayAndTheDailyTextIsNotRepeated()
    {
        string dir = TestData.NewDir();
        DayOfWeek today = DateTime.Now.DayOfWeek;
        // Program.Main reads these host commands from the console until quit, so the whole run
        // happens inside the Main call.
        Console.SetIn(new StringReader("send Localization ScheduleAllNotifs\nsend Komunikacija PodesiJezik Arabic\nquit\n"));
        Program.Main(new[] { "--data", dir });

        int un1 = Engine.Log.IndexOf("Android: UnSqueduleNotif(1000)");
        int un2 = Engine.Log.IndexOf("Android: UnSqueduleNotif(1001)");
        int daily = Engine.Log.FindIndex(l => l.StartsWith("Android: SqueduleNotif(1000, "));
        // Both notifications are cancelled before the daily one is scheduled again.
        Assert.True(un1 >= 0 && un2 >= 0 && daily > un1 && daily > un2);
        var texts = new[] { "A new puzzle is waiting for you!", "Time for a relaxing puzzle.", "Come back and finish your puzzle!" };
        Assert.Contains(Scheduled(1000)[0], texts);
        Assert.Contains(Scheduled(1001)[0], texts);
        // The weekly delay counts whole days to the next Saturday: for example, 5 days from
        // Monday, 1 from Friday, and a full week from Saturday itself.
        int day = 86400;
        int weekly;
        switch (today)
        {
            case DayOfWeek.Monday: weekly = 5 * day; break;
            case DayOfWeek.Tuesday: weekly = 4 * day; break;
            case DayOfWeek.Wednesday: weekly = 3 * day; break;
            case DayOfWeek.Thursday: weekly = 2 * day; break;
            case DayOfWeek.Friday: weekly = day; break;
            case DayOfWeek.Saturday: weekly = 7 * day; break;
            default: weekly = 6 * day; break;
        }
        // Worked out from the day the game saw, unless midnight passed during the run.
        if (DateTime.Now.DayOfWeek == today)
        {
            // The daily delay is one day, except from a Friday, when it is three days, landing on
            // Monday.
            Assert.Equal((today == DayOfWeek.Friday ? 3 * day : day).ToString(), Scheduled(1000)[1]);
            Assert.Equal(weekly.ToString(), Scheduled(1001)[1]);
        }

        // The host's quit saved PlayerPrefs: a new start keeps the last daily text's number and is in Arabic.
        int last = PlayerPrefs.GetInt("lastRandomNumberForDailyNotification");
        Game.Setup(dir);
        // Setup alone reloads the saved prefs, before Boot runs any game code.
        Assert.Equal(last, PlayerPrefs.GetInt("lastRandomNumberForDailyNotification"));
        Game.Boot();
        Game.Send("Localization", "ScheduleAllNotifs", null);
        // After the language was switched to Arabic, the daily text is none of the English ones.
        Assert.DoesNotContain(Scheduled(1000)[0], texts);
        for (int i = 0; i < 5; i++)
        {
            string previous = Scheduled(1000)[0];
            Game.Send("Localization", "ScheduleAllNotifs", null);
            // Each reschedule must pick a different daily text from the one before; Friday is not
            // held to this check.
            Assert.True(today == DayOfWeek.Friday || previous != Scheduled(1000)[0]);
        }
    }

    [Fact]
    public void SolvedPicturesAreKeptAndReadBack()
    {
        string dir = TestData.NewDir();
        Game.Setup(dir);
        Game.Boot();
        Progress.ResiSliku("3");
        Progress.ResiSliku("3");
        Progress.ResiSliku("50");
        // The repeated "3" is stored once, each number followed by a semicolon.
        Assert.Equal("3;50;", PlayerPrefs.GetString("RESENE"));
        // Quit saves PlayerPrefs to the folder, which the restart below reads.
        Application.Quit();

        // A new run of the app reads them back at the gallery's start.
        Progress.ReseneSlike.Clear();
        Game.Setup(dir);
        Game.Boot();
        // A tile's third child is shown for a solved picture and stays hidden for one that was
        // never solved, like slika4.
        Assert.True(GameObject.Find("slika3").transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Progress.SlikaResena("50"));
        Assert.False(GameObject.Find("slika4").transform.GetChild(2).gameObject.activeSelf);
    }
}
