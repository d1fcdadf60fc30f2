/*
 * Plays a picture to the end and checks the share screen that follows: the saved solved flag, the
 * header and layout, the wallpaper and share calls logged for Android, the native ad overlay, and
 * the Play Again, Home and Next buttons. Start boots a fresh app and opens picture 1, Solve drags
 * every piece to the position stored for it in the Puzzle's dictionary, and Again plays once more
 * from the gallery's start menu. Next is followed across several solves to see the ad request, the
 * one-time rate dialog and the offline path, and from the last picture back to the first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The share screen after a solve.
public class ShareScreenTests : GameTest
{
    /// <summary>
    /// Set by Start and used by Pic to build the expected path of the saved picture.
    /// </summary>
    string dir;

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    // A fresh app run (TestData.NewDir resets the session's next-game count and the rate dialog's flag).
    void Start(int width = 1080, int height = 1920)
    {
        dir = TestData.NewDir();
        Game.Setup(dir, width, height);
        Game.Boot();
        Game.Click("slika1");
        Game.Run(0.5f);
        Game.Click("PlayButton");
        Game.Run(2f);
    }

    static void Solve()
    {
        // Each dictionary entry pairs a piece name with the x and y it is dragged to. The two
        // seconds afterwards let the finished puzzle move on to the share screen.
        var puzzle = GameObject.Find("empty_LevelControl").GetComponent<Puzzle>();
        foreach (var piece in puzzle.dictionary.ToList())
        {
            Game.Drag(piece.Key, piece.Value.x, piece.Value.y);
        }
        Game.Run(2f);
    }

    // From the gallery's start menu, another solve.
    static void Again()
    {
        Game.Click("PlayButton");
        Game.Run(2f);
        Solve();
    }

    /// <summary>
    /// The path of saved picture n under Puzzles/Pictures, in the form passed to the wallpaper and
    /// share calls.
    /// </summary>
    string Pic(int n)
    {
        return dir + "/Puzzles/Pictures/pic_" + n + ".jpg";
    }

    [Fact]
    public void SolvedPictureIsShownSavedAndItsButtonsWork()
    {
        Start();
        Solve();
        Assert.Equal("04. ShareScreen", Scene());
        Assert.Equal("slika1", GameObject.Find("Photo").GetComponent<Image>().sprite.texture.name);
        // Index 1 of listOfPuzzles is picture 1. Its finished flag is also stored in PlayerPrefs
        // under PuzzleFinished followed by the number.
        Assert.True(LoaderSlicica.listOfPuzzles[1]._puzzleFinished);
        Assert.True(PlayerPrefsX.GetBool("PuzzleFinished1"));
        // At the default 1080x1920 the yellow frame is 1048x1495; the last test expects a width of
        // 900 at 1080x2160.
        Assert.Equal(new Vector2(1048f, 1495f), ((RectTransform)GameObject.Find("YellowBackground").transform).sizeDelta);
        Assert.Equal("Well done!", GameObject.Find("Header").GetComponent<Text>().text);

        Game.Click("WallpaperButton");
        // Wallpaper first requests an ad tagged set_as_wallpaper from the last screen, then sets
        // the saved picture.
        Assert.Contains("Android: Reklame(set_as_wallpaper, SetAsWallpaper, zadnjiEkran)", Engine.Log);
        Assert.Contains("Android: SetImageAsWallpaper(" + Pic(1) + ")", Engine.Log);
        Game.Click("ShareButton");
        Assert.Contains("Android: ShareImageDefault(" + Pic(1) + ")", Engine.Log);

        // ShowNative and HideNative are the messages Komunikacija receives to show and hide the
        // overlay.
        Game.Send("Komunikacija", "ShowNative", "zadnjiEkran");
        Assert.True(Shown("NativeOverlay"));
        Game.Send("Komunikacija", "HideNative", "");
        Assert.False(Shown("NativeOverlay"));

        Game.Click("PlayAgainButton");
        Assert.Equal("03. GamePage", Scene());
        Game.Run(2f);
        Solve();
        Game.Click("HomeButton");
        Assert.Equal("02. GalleryPage", Scene());
        // Child 2 of the tile is the solved mark in the gallery. RESENE holds solved numbers, each
        // followed by a semicolon, and lists picture 1 once although it was solved twice.
        Assert.True(GameObject.Find("slika1").transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal("1;", PlayerPrefs.GetString("RESENE"));
        Assert.True(Shown("slika2"));
    }

    [Fact]
    public void NextShowsTheRateDialogOnceAndGoesOnThroughTheAdOrStraightOffline()
    {
        Start();
        Solve();
        // First next: the ad, echoed back by the activity, then the gallery.
        Game.Click("NextButton");
        Assert.Contains("Android: Reklame(play_next_puzzle, NextGame, zadnjiEkran)", Engine.Log);
        Assert.Equal("02. GalleryPage", Scene());
        // NazivSlike holds the next picture's number as a string.
        Assert.Equal("2", PlayerPrefs.GetString("NazivSlike"));
        Assert.True(GameObject.Find("PlayButton") != null);

        // Second next: the rate dialog instead, nothing else.
        Again();
        // The log is cleared so only this click's entries are checked for an ad request.
        Engine.Log.Clear();
        Game.Click("NextButton");
        Assert.True(Shown("RateDialog"));
        Assert.Equal("04. ShareScreen", Scene());
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Android: Reklame"));
        // Rate opens the store page and closes the dialog, leaving the share screen in place.
        Game.Click("RateButton");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", Engine.Log);
        Assert.False(Shown("RateDialog"));

        // Fourth next (even again): no second rate dialog. Offline the ad is skipped.
        Game.Click("NextButton");
        // The third Next goes on through the ad as the first did; Game.Net(false) then takes the
        // app offline before the fourth.
        Again();
        Game.Net(false);
        Engine.Log.Clear();
        Game.Click("NextButton");
        Assert.False(Shown("RateDialog"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Android: Reklame"));
        Assert.Equal("02. GalleryPage", Scene());
    }

    [Fact]
    public void NextAfterTheLastPictureGoesOnFromTheFirst()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // The last picture is downloaded first.
        Game.Click("slika54");
        Game.Run(2f);
        Again();
        // Picture 54 is the last tile, so Next wraps to picture 1 in both NazivSlike and
        // GalleryScene.selectedImageIndex.
        Game.Click("NextButton");
        Assert.Equal("02. GalleryPage", Scene());
        Assert.Equal("1", PlayerPrefs.GetString("NazivSlike"));
        Assert.Equal(1, GalleryScene.selectedImageIndex);
        Assert.True(Shown("PlayButton"));
    }

    [Fact]
    public void LayoutFollowsTheAspectRatioAndNativeAdButtonsClose()
    {
        // A 1:2 screen narrows the yellow frame to 900 and sizes the Next button's first child at
        // 925x160.
        Start(1080, 2160);
        Solve();
        Assert.Equal(900f, ((RectTransform)GameObject.Find("YellowBackground").transform).sizeDelta.x);
        Assert.Equal(new Vector2(925f, 160f), ((RectTransform)GameObject.Find("NextButton").transform.GetChild(0)).sizeDelta);

        Game.Send("Komunikacija", "ShowNative", "zadnjiEkran");
        // Install asks the activity to open the native ad and closes the overlay without leaving
        // the share screen.
        Game.Click("InstallButton");
        Assert.Contains("Android: OpenNativeAdInterstitialAndroidStudio()", Engine.Log);
        Assert.False(Shown("NativeOverlay"));
        Assert.Equal("04. ShareScreen", Scene());

        // Tap to continue also reports the ad closed: the next ad waits 60 s, the wallpaper is set at once.
        Game.Send("Komunikacija", "ShowNative", "zadnjiEkran");
        Game.Click("TapToContinueButton");
        Assert.False(Shown("NativeOverlay"));
        Engine.Log.Clear();
        Game.Click("WallpaperButton");
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Android: Reklame"));
        Assert.Contains("Android: SetImageAsWallpaper(" + Pic(1) + ")", Engine.Log);
    }
}
