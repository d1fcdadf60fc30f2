/*
 * Checks the xmlParser on the Localization object: the text, font and scale it gives each listed
 * element, and how it responds to a language change sent as a PodesiJezik message to Komunikacija.
 * The new language shows only after the parser starts again, through a scene load or by turning
 * its object off and on, and not when the message arrives. Element finds an entry by its
 * description in the parser's texts array.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Localization.
public class LocalizationTests : GameTest
{
    // "ألغاز الصور" shaped and reversed for a left-to-right renderer.
    const string ArabicTitle = "\uFEAD\uFEEE\uFEBC\uFEDF\uFE8D \uFEAF\uFE8E\uFED0\uFEDF\uFE83";

    static xmlParser Lok()
    {
        return GameObject.Find("Localization").GetComponent<xmlParser>();
    }

    static Transform Element(string description)
    {
        xmlParser lok = Lok();
        for (int i = 0; i < lok.texts.Length; i++)
        {
            if (lok.texts[i].description == description)
            {
                return lok.texts[i].textTransform;
            }
        }
        // An unknown description throws an ArgumentException that carries the description, so a
        // renamed entry fails the test at once instead of giving null.
        throw new System.ArgumentException(description);
    }

    static string Shown(string description)
    {
        return Element(description).GetComponent<Text>().text;
    }

    [Fact]
    public void GalleryShowsTextsScalesFontsOfTheLanguageTheActivitySets()
    {
        // A device whose decimal separator is a comma reads the files' scales alike.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so scales such as 0.8 must come out the
        // same under it. The saved culture is put back at the end of the test.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Game.Setup(TestData.NewDir());
        Game.Boot();
        xmlParser lok = Lok();
        Assert.Equal("Jigsaw Puzzles", Shown("HeaderTitle"));
        Assert.Equal("More apps", Shown("MoreAppsLabel"));
        Assert.Equal(1f, Element("MoreAppsLabel").localScale.x);
        Assert.Equal(0.8f, Element("ChangePiecesLabel").localScale.y);
        Assert.Equal(54, lok.languageId);
        // Indexes of the texts that must use SharpFont. Every other entry must use RoundFont.
        int[] sharp = { 0, 11, 12, 17, 18, 19, 22 };
        for (int i = 0; i < lok.texts.Length; i++)
        {
            Assert.Same(System.Array.IndexOf(sharp, i) >= 0 ? lok.SharpFont : lok.RoundFont, lok.texts[i].textTransform.GetComponent<Text>().font);
        }
        // Lookups by number: entry 42 is the round-pieces play text with a {0} slot, and entry 27
        // has a scale of 0.8.
        Assert.Equal("Play with {0} round pieces", lok.VratiMiTekst(42));
        Assert.Equal(0.8f, lok.VratiVelicinu(27));

        // The message alone leaves the English title in place. Loading the gallery again and
        // waiting 1 s applies the Arabic texts, scales and languageId.
        Game.Send("Komunikacija", "PodesiJezik", "Arabic");
        Assert.Equal("Jigsaw Puzzles", Shown("HeaderTitle"));
        SceneManager.LoadScene("02. GalleryPage");
        Game.Run(1f);
        lok = Lok();
        Assert.Equal(ArabicTitle, Shown("HeaderTitle"));
        Assert.Equal(0.9f, Element("MoreAppsLabel").localScale.z);
        Assert.Equal(0.9f, lok.VratiVelicinu(8));
        Assert.Equal(60, lok.languageId);
        // Shaped, yet the start menu still finds the placeholder it replaces with the count.
        string round = lok.VratiMiTekst(42);
        Assert.StartsWith("\uFE93", round);
        Assert.Contains(" {number} ", round);
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void SplashRoundFontReenableReloadsAndLanguageWithoutFileLeavesTexts()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        GameObject lok = Lok().gameObject;
        // An element that keeps its own text does not stop the ones after it.
        Lok().texts[1].lokalizuj = false;
        // Turning the object off and on makes the parser apply the language set in between. The
        // title and later scales still change even though entry 1 is skipped.
        lok.SetActive(false);
        Game.Send("Komunikacija", "PodesiJezik", "Arabic");
        lok.SetActive(true);
        Assert.Equal(ArabicTitle, Shown("HeaderTitle"));
        Assert.Equal(0.9f, Element("MoreAppsLabel").localScale.z);

        Game.Send("Komunikacija", "PodesiJezik", "English");
        // Two frames after the splash scene loads, its Title shows the English text in RoundFont.
        SceneManager.LoadScene("01. SplashPage");
        Game.Frame();
        Game.Frame();
        Assert.Equal("Jigsaw Puzzles", Shown("Title"));
        Assert.Same(Lok().RoundFont, Element("Title").GetComponent<Text>().font);

        // After French is requested, the reloaded gallery keeps the English title, a scale of 0.8
        // for entry 27, the English share text and a round play text of 16 pieces.
        Game.Send("Komunikacija", "PodesiJezik", "French");
        SceneManager.LoadScene("02. GalleryPage");
        Game.Run(1f);
        Assert.Equal("Jigsaw Puzzles", Shown("HeaderTitle"));
        Assert.Equal(0.8f, Lok().VratiVelicinu(27));
        Game.Click("ShareButton");
        Assert.Contains("Android: ShareAppDefault(Try this jigsaw puzzle game!)", Engine.Log);
        Game.Click("slika1");
        Assert.Equal("Play with 16 round pieces", GameObject.Find("StartMenuChoose").GetComponent<StartMenuChooseController>().AlwaysPlayText.text);
    }
}
