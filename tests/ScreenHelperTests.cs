/*
 * Drives the game through its scenes with the Game harness and checks that screen-dependent layout
 * follows the screen: the splash fade, the data folders the gallery creates, the camera corner
 * points, edge-pinned buttons, the quit dialog's colliders and a resize. A second test boots at
 * several resolutions and checks which aspect-ratio band each falls in, along with the gallery
 * scale and spacing it picks. A third writes a JPEG, sends its path to the preview object and
 * follows that texture into the game. Each test starts from TestData.NewDir, so static game state
 * is reset before Game.Setup.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The screen helpers and the phone picture.
public class ScreenHelperTests : GameTest
{
    static Transform Find(string name)
    {
        // GameObject.Find sees only active objects, so a missing or hidden name throws a
        // NullReferenceException here rather than failing an assertion.
        return GameObject.Find(name).transform;
    }

    [Fact]
    public void ScreenHelpersFollowTheScreen()
    {
        string dir = TestData.NewDir();
        Game.Setup(dir);
        SceneManager.LoadScene("01. SplashPage");
        Game.Run(1f);
        // One second in, the loader sprite's alpha only has to lie between 0.19 and 1, which
        // leaves room for frame timing.
        Assert.InRange(Find("SceneLoader").GetComponent<SpriteRenderer>().color.a, 0.19f, 1f);
        SceneManager.LoadScene("02. GalleryPage");
        Game.Run(3f);
        // Within its first three seconds the gallery creates these three subfolders under the data
        // folder joined with Podesavanja.ime_foldera.
        foreach (string f in new[] { "/Pictures", "/Thumbs", "/Licence" })
        {
            Assert.True(Directory.Exists(dir + Podesavanja.ime_foldera + f));
        }
        // A half height of 5 and a half width of 2.8125 give a width/height ratio of 0.5625, a
        // 9:16 screen. The two camera corners keep the camera's z of -10, while the top-left one
        // lies at z 0.
        Assert.Equal(new Vector3(-2.8125f, -5f, -10f), Podesavanja.Donje_Levo_Cose);
        Assert.Equal(new Vector3(2.8125f, 5f, -10f), Podesavanja.Gornje_Desno_Cose);
        Assert.Equal(new Vector3(-2.8125f, 5f, 0f), Podesavanja.Gornje_Levo_Cose);

        // Pinned to the screen edges (half width 2.8125), the quit buttons' colliders fitted.
        Assert.Equal(2.0125f, Find("WiFiButton").position.x, 4);
        // WiFiButton sits 0.8 in from the right edge (2.8125 - 0.8), SettingsMenu 1.0 in from the
        // left (-2.8125 + 1) and SettingsPanel 0.2 in from the left.
        Assert.Equal(-1.8125f, Find("SettingsMenu").position.x, 4);
        Assert.Equal(-2.6125f, Find("SettingsPanel").position.x, 4);
        // Escape opens the quit dialog, whose button colliders are 300 wide and 0.1 deep, with the
        // No collider centred at x 150.
        Game.Key("escape");
        Assert.Equal(300f, Find("QuitYesButton").GetComponent<BoxCollider>().size.x);
        Assert.Equal(150f, Find("QuitNoButton").GetComponent<BoxCollider>().center.x);
        Assert.True(Find("QuitYesButton").GetComponent<BoxCollider>().size.z == 0.1f && Find("QuitNoButton").GetComponent<BoxCollider>().size.z == 0.1f);
        Game.Click("QuitNoButton");
        // After No the dialog is no longer active, so Find returns null.
        Assert.Null(GameObject.Find("QuitDialog"));

        // Tapping tile 51 starts the loading indicator, whose rotation is read 0.2 s later.
        Game.Click("slika51");
        Game.Run(0.2f);
        // Turned 5..15 degrees about z: the rotation's z is the sine of half the angle.
        Assert.InRange(Find("LoadingButton").rotation.z, 0.043f, 0.131f);
        // The new size is picked up within a second and stored in Resize.ScreenSize as a
        // width/height vector.
        Screen.SetResolution(1200, 1920, false);
        Game.Run(1f);
        Assert.Equal(new Vector2(1200f, 1920f), Resize.ScreenSize);
    }

    [Fact]
    public void AspectRatioBandsSetTheGalleryLayout()
    {
        // Each band gives a screen size, the expected ratio, the puzzle scale and the grid
        // spacing. Width/height runs from 0.5 to 0.75: 1000x1840 (0.543) still counts as 1:2,
        // while 1000x1800 (0.556) already counts as 9:16.
        var bands = new (int w, int h, Podesavanja.AspecRatio r, float scale, float spacing)[]
        {
            (1000, 2000, Podesavanja.AspecRatio._1_2, 0.8f, 130f),
            (1000, 1840, Podesavanja.AspecRatio._1_2, 0.8f, 130f),
            (1000, 1800, Podesavanja.AspecRatio._9_16, 0.95f, 200f),
            (1000, 1710, Podesavanja.AspecRatio._9_15, 0.95f, 200f),
            (1000, 1550, Podesavanja.AspecRatio._10_16, 0.95f, 200f),
            (1000, 1450, Podesavanja.AspecRatio._10_15, 0.95f, 200f),
            (1536, 2048, Podesavanja.AspecRatio._3_4, 1.3f, 390f),
        };
        foreach (var b in bands)
        {
            // Each band boots a new app on its own folder and screen size, so nothing carries over
            // from the previous band.
            Game.Setup(TestData.NewDir(), b.w, b.h);
            Game.Boot();
            Assert.Equal(b.r, Podesavanja.myAspectRatio);
            Assert.Equal(b.scale, Podesavanja.puzzleScaleSize);
            Assert.Equal(b.spacing, LoaderSlicica.Loader.puzzleHolder.GetComponent<GridLayoutGroup>().spacing.x);
            // The menu icon sits 0.8 in from the left edge, which lies at -5*w/h for a half height
            // of 5. For 1000x2000 that is 0.8 - 2.5 = -1.7.
            Assert.Equal(0.8f - 5f * b.w / b.h, Find("HamburgerMenuIcon").position.x, 4);
        }
    }

    [Fact]
    public void PhonePictureIsLoadedAndPlayed()
    {
        string dir = TestData.NewDir();
        string path = Path.Combine(dir, "phone.jpg");
        // A 1000x500 JPEG is written into the data folder as the picture the phone hands over.
        var tex = new Texture2D(1000, 500);
        File.WriteAllBytes(path, tex.EncodeToJPG());
        Game.Setup(dir);
        Game.Boot();
        // PostaviSliku receives the file path as a message, and the flag and loaded texture are
        // checked a tenth of a second later.
        Game.Send("PrevewSlike", "PostaviSliku", path);
        Game.Run(0.1f);
        Assert.True(PodesiScenu.SetPhoneImage);
        Assert.Equal(1000, Postavi.teks.width);
        var preview = GameObject.Find("PrevewSlike");
        Assert.Equal(0.4f, preview.transform.localScale.x, 4);
        Assert.Same(Postavi.teks, preview.GetComponent<Renderer>().material.mainTexture);

        Game.Click("slika1");
        Game.Run(0.5f);
        Game.Click("PlayButton");
        Game.Run(1f);
        // After tile 1 and Play, the game's Puzzle.IMG is the very texture object loaded from the
        // phone, not the tile's own picture.
        Assert.Same(Postavi.teks, Puzzle.IMG);
    }
}
