/*
 * Exercises the gallery's hamburger menu: its setting toggles, its rate, share and link buttons,
 * the credits screen, the slide animation and the back key. Opening and closing are animated, so
 * each click or escape that moves the menu is followed by Game.Run(0.5f) before positions are
 * read. Escape is checked as a chain in which each press closes one thing. An open menu goes
 * first, then credits together with the start menu, then a hidden gallery comes back, and only
 * then does the quit dialog open. Opened links, sharing and quitting are checked as entries in
 * Engine.Log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The gallery menu's settings, the credits, the hamburger menu, back and quit.
public class MenuTests : GameTest
{
    /// <summary>
    /// Returns only active objects, so null here means closed or hidden.
    /// </summary>
    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    [Fact]
    public void SettingsMenuTogglesRatesSharesAndLinks()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        Game.Click("HamburgerMenuIcon");
        Game.Run(0.5f);
        var settings = Find("SettingsMenu").GetComponent<SettingsScript>();

        // Sound and Effect are separate keys. Sound OFF leaves the music playing, while the music
        // button sets Effect OFF and stops it, and a second press starts it again.
        Game.Click("SoundButton");
        Assert.Equal("OFF", PlayerPrefs.GetString("Sound"));
        Assert.Same(settings.toggleButtonOff, settings.soundButton.sprite);
        var music = Find("AudioHolder").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Game.Click("MusicButton");
        Assert.Equal("OFF", PlayerPrefs.GetString("Effect"));
        Assert.False(music.isPlaying);
        Game.Click("MusicButton");
        Assert.True(music.isPlaying);

        // Offline, Rate opens the no-internet dialog and writes no Rated key. Online, it logs the
        // store link, stores Rated as true and removes the rate button.
        Game.Net(false);
        Game.Click("RateButton");
        Assert.NotNull(Find("NoInternetDialog"));
        Assert.False(PlayerPrefs.HasKey("Rated"));
        Game.Click("NoInternetOkButton");
        Game.Net(true);
        Game.Click("RateButton");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", Engine.Log);
        Assert.True(PlayerPrefsX.GetBool("Rated"));
        Assert.Null(Find("RateButton"));

        Game.Click("ShareButton");
        Assert.Contains("Android: ShareAppDefault(Try this jigsaw puzzle game!)", Engine.Log);
        Game.Click("MoreAppsButton");
        Assert.Contains("Android: MoreAppsAndroidStudio()", Engine.Log);
        Game.Click("PrivacyButton");
        Assert.Contains("OpenURL https://appmaker.example/privacy-policy/", Engine.Log);
        // After 0.5 s the credits screen is open and the menu's animationStatus is false, so the
        // menu counts as closed.
        Game.Click("CreditsButton");
        Game.Run(0.5f);
        Assert.NotNull(Find("CreditsScreen"));
        Assert.False(Find("HeaderCanvas").transform.GetChild(0).GetComponent<HamburgerMenu>().animationStatus);
    }

    [Fact]
    public void CreditsSplitLongStoredText()
    {
        Game.Setup(TestData.NewDir());
        // 15200 characters are stored. The first text shows the music credits followed by the
        // first 15000 characters, and the second text gets the last 200.
        string stored = new string('x', 15000) + new string('y', 200);
        PlayerPrefs.SetString("creditsText", stored);
        Game.Boot();
        Game.Click("HamburgerMenuIcon");
        Game.Run(0.5f);
        Game.Click("CreditsButton");
        Assert.Equal(Podesavanja.musicCredits + new string('x', 15000), Find("CreditsText").GetComponent<Text>().text);
        Assert.Equal(new string('y', 200), Find("CreditsText2").GetComponent<Text>().text);
        Assert.NotNull(Find("BackButton"));
        // The credits screen shows its own back button and hides the menu icon.
        Assert.Null(Find("HamburgerMenuIcon"));
    }

    [Fact]
    public void MenuIconSlidesTheMenuAndBackClosesItThenOffersQuit()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var header = Find("HeaderCanvas").transform.GetChild(0);
        var gallery = Find("Canvas").transform.GetChild(0);
        Game.Click("HamburgerMenuIcon");
        Game.Run(0.5f);
        // At the default screen size the open menu moves the header to x -950 and from y 1024 down
        // to 924. It also shifts the gallery to x -950, scales it to 0.9 and turns on gallery
        // child 2. Escape brings both back to x 0.
        Assert.Equal(new Vector3(-950f, 924f, 0f), header.localPosition);
        Assert.Equal(-950f, gallery.localPosition.x);
        Assert.Equal(0.9f, gallery.localScale.x, 3);
        Assert.True(gallery.GetChild(2).gameObject.activeSelf);

        Game.Key("escape");
        Game.Run(0.5f);
        Assert.Equal(new Vector3(0f, 1024f, 0f), header.localPosition);
        Assert.Equal(0f, gallery.localPosition.x);
        Assert.False(gallery.GetChild(2).gameObject.activeSelf);

        // The menu enabled while the start menu's canvas is off turns the canvas on.
        var canvas = Find("StartMenuChooseCanvas");
        // The canvas is turned off first. Turning the header off and on then runs its enable
        // handling, which must turn the canvas back on.
        canvas.SetActive(false);
        header.gameObject.SetActive(false);
        header.gameObject.SetActive(true);
        Assert.True(canvas.activeSelf);

        // Quit: no closes the dialog, yes quits.
        Game.Key("escape");
        // Application.Quit is logged only by the yes button.
        Game.Click("QuitNoButton");
        Assert.Null(Find("QuitDialog"));
        Assert.DoesNotContain("Application.Quit", Engine.Log);
        Game.Key("escape");
        Game.Click("QuitYesButton");
        Assert.Contains("Application.Quit", Engine.Log);
    }

    [Fact]
    public void MenuSlidesFartherOrShorterByAspectRatioBand()
    {
        // Screen size and the x that both the header and the gallery reach: 1080x2160 slides to
        // -800 and 1536x2048 to -1320, against -950 at the default size.
        foreach (var (w, h, x) in new[] { (1080, 2160, -800f), (1536, 2048, -1320f) })
        {
            Game.Setup(TestData.NewDir(), w, h);
            Game.Boot();
            Game.Click("HamburgerMenuIcon");
            Game.Run(0.5f);
            Assert.Equal(x, Find("HeaderCanvas").transform.GetChild(0).localPosition.x);
            Assert.Equal(x, Find("Canvas").transform.GetChild(0).localPosition.x);
        }
    }

    [Fact]
    public void BackClosesInPriorityOrderThenOffersQuit()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var menu = Find("HeaderCanvas").transform.GetChild(0).GetComponent<HamburgerMenu>();
        var gallery = Find("Canvas").transform.GetChild(0).gameObject;

        // An open menu closes first, even with credits and the start menu behind it; then both go at once.
        Game.Click("slika1");
        Game.Run(0.5f);
        Game.Click("HamburgerMenuIcon");
        Game.Run(0.5f);
        Assert.True(menu.animationStatus);
        menu._creditsScreen.SetActive(true);
        // The first escape only closes the menu, and credits stays. The second escape closes
        // credits and the start menu together, which leaves the gallery.
        Game.Key("escape");
        Game.Run(0.5f);
        Assert.False(menu.animationStatus);
        Assert.True(menu._creditsScreen.activeSelf);
        Game.Key("escape");
        Assert.False(menu._creditsScreen.activeSelf || menu._StartMenuHolderScreen.activeInHierarchy);
        Assert.True(gallery.activeSelf);
        Game.Click("slika2");
        Game.Run(0.5f);
        Assert.True(menu._StartMenuHolderScreen.activeInHierarchy);
        Game.Key("escape");
        Assert.False(menu._StartMenuHolderScreen.activeInHierarchy);

        // A hidden gallery comes back; then quit is offered.
        gallery.SetActive(false);
        // This escape brings back the inactive gallery without opening the quit dialog. Only the
        // next escape, with nothing left open, shows the dialog.
        Game.Key("escape");
        Assert.True(gallery.activeSelf);
        Assert.Null(Find("QuitDialog"));
        Game.Key("escape");
        Assert.NotNull(Find("QuitDialog"));
    }
}
