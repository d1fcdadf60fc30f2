/*
 * Drives the game through Game.Setup and Game.Boot and checks the boot order, the gallery tiles,
 * the locked-tile dialogs, picture downloads, the start menu controls and puzzle state that
 * outlives a restart. Each test starts from a fresh directory from TestData.NewDir. Tests that
 * call Setup and Boot a second time with the same directory read back what the first run left in
 * PlayerPrefs and on disk. Visibility is judged by GameObject.Find, which skips inactive objects.
 * Scene loads and platform calls are checked as strings in Engine.Log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game start, the gallery and the start menu.
public class GalleryTests : GameTest
{
    /// <summary>
    /// Tile numbers the gallery checks. Every one must exist as a tile named slika plus the number,
    /// with a lock child.
    /// </summary>
    static readonly int[] Slike = { 1, 2, 3, 4, 5, 49, 50, 51, 52, 53, 54 };

    /// <summary>
    /// Builds the path under the persistent data path where a fetched picture is expected. For n =
    /// 51 it ends in Puzzles/Pictures/pic_51.jpg. Tests use it to check whether the picture file is
    /// on disk yet.
    /// </summary>
    static string Pic(int n)
    {
        return Application.persistentDataPath + "/Puzzles/Pictures/pic_" + n + ".jpg";
    }

    /// <summary>
    /// True only for an active object of that name, because GameObject.Find ignores inactive ones.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void GameStartsWithSplashThenGalleryAndMusicFollowsEffect()
    {
        // The same directory is kept for the second boot below, so the Effect key saved between
        // the two boots is read back.
        string dir = TestData.NewDir();
        Game.Setup(dir);
        Game.Boot();
        // IndexOf returns -1 for a missing entry, so the >= 0 check stops a missing splash entry
        // from counting as earlier than the gallery.
        int splash = Engine.Log.IndexOf("Scene loaded: 01. SplashPage");
        Assert.True(splash >= 0 && splash < Engine.Log.IndexOf("Scene loaded: 02. GalleryPage"));
        // Assert.Single with a value requires exactly one matching entry, so a single boot logs
        // the platform start call once.
        Assert.Single(Engine.Log, "Android: UnityStartedAndroidStudio()");
        Assert.Equal("02. GalleryPage", SceneManager.GetActiveScene().name);
        Assert.True(GameObject.Find("AudioHolder").GetComponent<AudioSource>().isPlaying);

        // Effect is stored as OFF before the second boot, and the AudioHolder source must then
        // stay silent.
        PlayerPrefs.SetString("Effect", "OFF");
        PlayerPrefs.Save();
        Game.Setup(dir);
        Game.Boot();
        Assert.False(GameObject.Find("AudioHolder").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void GalleryTilesAndBundledPictureOpensStartMenuWithPlay()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // For each tile, child 3 is the lock named Locked plus the number, child 2 starts
        // inactive, and child 0 already has a thumbnail sprite.
        foreach (int n in Slike)
        {
            Transform tile = GameObject.Find("slika" + n).transform;
            Assert.Equal("Locked" + n, tile.GetChild(3).name);
            Assert.False(tile.GetChild(2).gameObject.activeSelf);
            Assert.NotNull(tile.GetChild(0).GetComponent<Image>().sprite);
        }
        Assert.False(Shown("DownloadingScreen"));
        // Picture 1 is not on disk before it is chosen. The click below writes it.
        Assert.False(File.Exists(Pic(1)));

        // Choosing tile 1 stores "1" under NazivSlike, writes the picture file, sets the selected
        // sprite and opens the start menu with Play rather than the loading button. The tiles are
        // hidden while the menu is open.
        Game.Click("slika1");
        Assert.Equal("1", PlayerPrefs.GetString("NazivSlike"));
        Assert.True(File.Exists(Pic(1)));
        Assert.True(Shown("StartMenuScreen") && Shown("PlayButton") && !Shown("LoadingButton"));
        Assert.NotNull(LoaderSlicica.Loader._selectedPuzzleSprite);
        Assert.False(Shown("slika2"));
    }

    [Fact]
    public void LockedTileOpensUnlockDialogOnlineAndNoInternetDialogOffline()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // SetLockedImage's own unlockAll line opens every tile at start; a tile still locked shows
        // its lock in front of it.
        GameObject.Find("slika50").transform.GetChild(3).gameObject.SetActive(true);
        // Clicking the lock rather than the tile selects index 50 and opens the buy dialog instead
        // of the start menu.
        Game.Click("Locked50");
        Assert.Equal(50, GalleryScene.selectedImageIndex);
        Assert.True(Shown("BuyDialog"));
        Assert.False(Shown("StartMenuScreen"));
        Game.Click("CloseBuyButton");
        Assert.False(Shown("BuyDialog"));

        // With no network the same lock opens the no-internet dialog. An Ima_Net message sent to
        // Komunikacija after the network returns closes it.
        Game.Net(false);
        Game.Click("Locked50");
        Assert.True(Shown("NoInternetDialog") && !Shown("BuyDialog"));
        Game.Net(true);
        Game.Send("Komunikacija", "Ima_Net", "WIFI");
        Assert.False(Shown("NoInternetDialog"));
    }

    // Offline the thumbnails wait behind the downloading screen and a picture keeps loading.
    [Fact]
    public void DownloadablePictureIsDownloadedThenPlayShows()
    {
        // Booting offline keeps the gallery behind the downloading screen until Continue is
        // pressed, and tile 54 still has no thumbnail.
        string dir = TestData.NewDir();
        Game.Setup(dir);
        Game.Net(false);
        Game.Boot();
        Assert.True(Shown("DownloadingScreen") && !Shown("Header"));
        Game.Click("ContinueButton");
        Assert.True(Shown("Header") && !Shown("DownloadingScreen"));
        Assert.Null(GameObject.Find("slika54").transform.GetChild(0).GetComponent<Image>().sprite);
        Game.Click("slika51");
        Assert.Equal("51", PlayerPrefs.GetString("NazivSlike"));
        // Offline, 1.5 s is not enough: picture 51 is still missing and the loading button shows.
        // After the network returns, another 1.5 s lets the file arrive and Play replace the
        // loading button.
        Game.Run(1.5f);
        Assert.True(Shown("LoadingButton") && !Shown("PlayButton") && !File.Exists(Pic(51)));
        Game.Net(true);
        Game.Run(1.5f);
        Assert.True(File.Exists(Pic(51)));
        Assert.True(Shown("PlayButton") && !Shown("LoadingButton"));

        // A second boot with the same directory and the network on fills in tile 54's thumbnail.
        Game.Setup(dir);
        Game.Boot();
        Assert.NotNull(GameObject.Find("slika54").transform.GetChild(0).GetComponent<Image>().sprite);
    }

    [Fact]
    public void StartMenuLevelsModesCheckmarkPlayAndBack()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        Game.Click("slika2");
        Game.Click("StartMenuBackButton");
        Assert.False(Shown("StartMenuScreen"));
        Assert.True(Shown("slika2"));
        Game.Click("slika2");
        Assert.True(Shown("StartMenuScreen"));
        var start = GameObject.Find("StartMenuChoose").GetComponent<StartMenuChooseController>();
        // Expected piece counts for levels 1 to 8. Each slider value updates the knob text, the
        // play text and the PuzzleLEvel key; for example, level 5 gives 36.
        int[] pieces = { 4, 9, 16, 25, 36, 64, 81, 100 };
        for (int level = 1; level <= 8; level++)
        {
            start._slider.value = level;
            Assert.Equal(pieces[level - 1].ToString(), start.puzzleNumberOnKnobText.text);
            Assert.Contains(pieces[level - 1].ToString(), start.AlwaysPlayText.text);
            Assert.Equal(level, PlayerPrefs.GetInt("PuzzleLEvel"));
        }
        // Back without Play, then the menu again: the knob keeps the saved level's count.
        Game.Click("StartMenuBackButton");
        Game.Click("slika2");
        // The loop last set level 8, so the reopened knob reads 100.
        Assert.Equal("100", start.puzzleNumberOnKnobText.text);
        // Straight stores ravne and rewrites the play text with the current count. Round stores
        // oble.
        Game.Click("StraightButton");
        Assert.Equal("ravne", PlayerPrefs.GetString("Mode"));
        Assert.Equal("Play with 100 straight pieces", start.AlwaysPlayText.text);
        Game.Click("RoundButton");
        Assert.Equal("oble", PlayerPrefs.GetString("Mode"));

        start._slider.value = 5;
        // Ticking the box stores SavePreferences and shows the checkmark and the saved text, and
        // level 5 stays stored. A second tick clears the flag and the checkmark.
        Game.Click("CheckBox");
        Assert.True(PlayerPrefsX.GetBool("SavePreferences") && Shown("Checkmark") && Shown("SavedText"));
        Assert.Equal(5, PlayerPrefs.GetInt("PuzzleLEvel"));
        Game.Click("CheckBox");
        Assert.False(PlayerPrefsX.GetBool("SavePreferences") || Shown("Checkmark"));

        // Play stores level 5's count as the string "36" and loads the game scene.
        Game.Click("PlayButton");
        Assert.Equal("36", PlayerPrefs.GetString("NumberOfPieces"));
        Assert.Contains("Scene loaded: 03. GamePage", Engine.Log);
    }

    [Fact]
    public void PuzzleStateIsKeptAcrossARestart()
    {
        string dir = TestData.NewDir();
        Game.Setup(dir);
        Game.Boot();
        // Choosing tile 1 marks its large image as downloaded. Entry 3 is then marked finished by
        // hand, and everything is written to PlayerPrefs before the restart.
        Game.Click("slika1");
        LoaderSlicica.listOfPuzzles[3]._puzzleFinished = true;
        LoaderSlicica.Loader.SaveAllToPlayerPrefs();

        Game.Setup(dir);
        Game.Boot();
        // After the restart, entry 1 keeps its downloaded flag and entry 2 does not. The finished
        // flag of entry 3 shows as child 2 of tile 3, which stays off on tile 1.
        Assert.True(LoaderSlicica.listOfPuzzles[1]._largeImageDownloaded);
        Assert.False(LoaderSlicica.listOfPuzzles[2]._largeImageDownloaded);
        Assert.True(GameObject.Find("slika3").transform.GetChild(2).gameObject.activeSelf);
        Assert.False(GameObject.Find("slika1").transform.GetChild(2).gameObject.activeSelf);
    }
}
