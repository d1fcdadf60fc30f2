using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game helpers and the in-game settings panel, opened by its button or back.
public class HudTests : GameTest
{
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    // Names of the pieces a player can see and pick up.
    static string[] Visible()
    {
        return GameObject.FindGameObjectsWithTag("PuzzlePiece")
            .Where(p => p.GetComponent<MeshRenderer>().enabled && p.GetComponent<BoxCollider>().enabled)
            .Select(p => p.name).OrderBy(n => n).ToArray();
    }

    static void Place(Puzzle puzzle, string name)
    {
        Vector3 target = puzzle.dictionary[name];
        Game.Drag(name, target.x, target.y);
        Assert.False(puzzle.dictionary.ContainsKey(name));
    }

    [Fact]
    public void HintCornersEdgesPreviewBackgroundAndReset()
    {
        // A portrait picture: 4 columns, 6 rows, 16 border pieces.
        Puzzle puzzle = Play("slika5", 3, "RoundButton");
        PodesiScenu scena = PodesiScenu.instanca;

        // Hint: a copy of the first tray piece at its place for 1 s.
        string first = puzzle.piecesHolder.transform.GetChild(0).GetChild(0).name;
        Game.Click("HintButton");
        GameObject copy = GameObject.Find(first + "(Clone)");
        Assert.Equal(puzzle.dictionary[first].x, copy.transform.position.x, 3);
        Assert.Equal(puzzle.dictionary[first].y, copy.transform.position.y, 3);
        Game.Run(1.1f);
        Assert.False(Shown(first + "(Clone)"));

        // Edges, then corners: only those loose pieces can be seen; a placed one stays shown.
        string c0 = puzzle.ivica[0];
        Place(puzzle, c0);
        Game.Click("EdgesButton");
        Assert.Equal(puzzle.saStrane.Where(n => n != c0).OrderBy(n => n), Visible());
        Game.Click("CornersButton");
        Assert.True(scena.cornersActive && !scena.edgesActive);
        Assert.Equal(puzzle.ivica.Where(n => n != c0).OrderBy(n => n), Visible());
        Assert.True(GameObject.Find(c0).GetComponent<MeshRenderer>().enabled);

        // The four corners placed: corners off, edges mode on, every piece back.
        foreach (string c in puzzle.ivica.Skip(1).ToList())
        {
            Place(puzzle, c);
        }
        Assert.True(scena.edgesActive && !scena.cornersActive);
        Assert.False(Shown("CornersButton"));
        Assert.Equal(20, Visible().Length);
        // One tap on Edges: only the loose edge pieces.
        Game.Click("EdgesButton");
        Assert.Equal(puzzle.saStrane.Except(puzzle.ivica).OrderBy(n => n), Visible());
        // The rest of the border placed: the edges button goes too, not before.
        foreach (string s in puzzle.saStrane.Except(puzzle.ivica).ToList())
        {
            Assert.True(scena.edgesActive && Shown("EdgesButton"));
            Place(puzzle, s);
        }
        Assert.False(Shown("EdgesButton"));
        Assert.Equal(8, Visible().Length);

        // Preview: the picture at full opacity, HUD and tray hidden; back brings them again.
        Material ispod = GameObject.Find("slika_ispod").GetComponent<Renderer>().material;
        Game.Click("PreviewButton");
        Assert.Equal(1f, ispod.color.a);
        Assert.False(Shown("HudBar") || Shown("HintButton") || Shown("PiecesHolder"));
        Game.Click("pozadina1");
        Game.Click("PreviewBackButton");
        Assert.Equal(0.3f, ispod.color.a, 3);
        Assert.True(Shown("HudBar") && Shown("MenuButton") && Shown("HintButton") && Shown("PiecesHolder"));
        Assert.False(Shown("PreviewBackButton") || Shown("SettingsGamePage"));

        // Background: 2..10, then 1 again.
        Renderer pozadina = GameObject.Find("pozadina1").GetComponent<Renderer>();
        Game.Click("BackgroundButton");
        Assert.Same(Resources.Load("Pozadine/2"), pozadina.material.mainTexture);
        for (int i = 0; i < 9; i++)
        {
            Game.Click("BackgroundButton");
        }
        Assert.Same(Resources.Load("Pozadine/1"), pozadina.material.mainTexture);

        // Reset: the game again, from the start.
        Game.Click("ResetButton");
        Game.Run(3f);
        Assert.Equal(2, Engine.Log.Count(l => l == "Scene loaded: 03. GamePage"));
        Assert.Equal("No", PlayerPrefs.GetString("LoadGame"));
        Assert.Equal(24, GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().dictionary.Count);
        Assert.True(Shown("CornersButton") && Shown("EdgesButton"));
    }

    [Fact]
    public void InGameSettingsPanelOpensByMenuOrBackTogglesRatesSharesAndChangesPieces()
    {
        Play("slika1", 3, "StraightButton");
        Game.Key("escape");
        Assert.True(Shown("SettingsGamePage"));
        Game.Key("escape");
        Assert.False(Shown("SettingsGamePage"));
        Game.Click("MenuButton");
        var settings = GameObject.Find("SettingsGamePage").GetComponent<SettingsGamePageScript>();
        var music = GameObject.Find("AudioHolder").GetComponent<AudioSource>();
        Assert.Equal(PlayerPrefs.GetString("NumberOfPieces"), settings.numberOfPieces.text);

        Game.Click("GameSoundButton");
        Assert.Equal("OFF", PlayerPrefs.GetString("Sound"));
        Assert.Same(settings.toggleButtonOff, settings.soundButton.sprite);
        Game.Click("GameMusicButton");
        Assert.Equal("OFF", PlayerPrefs.GetString("Effect"));
        Assert.False(music.isPlaying);
        Game.Click("GameMusicButton");
        Assert.True(music.isPlaying);
        Assert.Same(settings.toggleButtonOn, settings.musicButton.sprite);

        Game.Net(false);
        Game.Click("GameRateButton");
        Assert.True(Shown("NoInternetPopup"));
        Assert.False(PlayerPrefs.HasKey("Rated"));
        Game.Click("GameNoInternetOkButton");
        Assert.False(Shown("NoInternetPopup"));
        Game.Net(true);
        Game.Click("GameRateButton");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", Engine.Log);
        Assert.True(PlayerPrefsX.GetBool("Rated"));
        Assert.False(Shown("GameRateButton"));

        Game.Click("GameShareButton");
        Assert.Contains("Android: ShareAppDefault(Try this jigsaw puzzle game!)", Engine.Log);
        Game.Click("GameMoreAppsButton");
        Assert.Contains("Android: MoreAppsAndroidStudio()", Engine.Log);
        Game.Click("GamePrivacyButton");
        Assert.Contains("OpenURL https://appmaker.example/privacy-policy/", Engine.Log);

        // Change number of pieces (straight mode): the gallery with the start menu open again.
        Game.Click("ChangePiecesButton");
        Game.Run(3f);
        Assert.Equal("02. GalleryPage", SceneManager.GetActiveScene().name);
        Assert.True(Shown("StartMenuScreen") && Shown("PlayButton"));
    }
}
