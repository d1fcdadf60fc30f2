/*
 * Plays puzzles through Play and checks how a picture is cut into pieces, how the tray is ordered,
 * how dropped pieces snap, how a game is saved and resumed, and how the tray scrolls.
 * Puzzle.dictionary maps each loose piece's name to its board target. An entry is removed once its
 * piece locks, so an empty dictionary means the puzzle is solved. Each tray slot is a parent
 * object under piecesHolder that holds one piece, and returning or resuming a piece is checked
 * through that parent. Most moves use Game.Drag with world coordinates. The pointer test drives
 * Input and Game.Frame directly.
 */
using System.Collections.Generic;
using System.Linq;
using PuzzleData;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Playing a puzzle, save and resume, the tray release and the tray container slider.
public class PuzzleTests : GameTest
{
    static Transform Piece(string name)
    {
        return GameObject.Find(name).transform;
    }

    /// <summary>
    /// Drags a piece straight to its stored target, which locks it and removes its entry from the
    /// dictionary.
    /// </summary>
    static void Place(Puzzle puzzle, string name)
    {
        Vector3 target = puzzle.dictionary[name];
        Game.Drag(name, target.x, target.y);
    }

    [Fact]
    public void PiecesGoFromTheTrayToTheirPlacesAndASolveReachesTheShareScreen()
    {
        // Level 3 on picture 1 gives 4 columns and 16 pieces, a 4 by 4 board.
        Puzzle puzzle = Play("slika1", 3, "RoundButton");
        Assert.Equal(4, Puzzle.brojKomX);
        Assert.Equal(16, puzzle.dictionary.Count);

        // Tray order: the four corners, the other border pieces, then the rest.
        List<string> tray = puzzle.piecesHolder.transform.Cast<Transform>().Select(t => t.GetChild(0).name).ToList();
        Assert.Equal(16, tray.Count);
        Assert.True(tray.Take(4).All(puzzle.ivica.Contains));
        Assert.True(tray.Skip(4).Take(8).All(n => puzzle.saStrane.Contains(n) && !puzzle.ivica.Contains(n)));
        Assert.True(tray.Skip(12).All(n => !puzzle.saStrane.Contains(n)));

        // Round pieces: flat on the border, and each inner side the opposite of its neighbour's.
        CombineSides[] s = Enumerable.Range(0, 16).Select(i => Puzzle.AllPuzzlePieces[i].komadic.GetComponent<CombineSides>()).ToArray();
        for (int i = 0; i < 16; i++)
        {
            int x = i % 4, y = i / 4;
            Assert.Equal(y == 0, s[i].StrGore == Strana.ravno);
            Assert.Equal(x == 3, s[i].StrDesno == Strana.ravno);
            if (x > 0) Assert.True(s[i].StrLevo != Strana.ravno && s[i].StrLevo != s[i - 1].StrDesno);
            if (y > 0) Assert.True(s[i].StrGore != s[i - 4].StrDole);
        }

        // A drop far from its place sends the piece back to its place in the tray.
        string name = tray[5];
        Transform par = Piece(name).parent;
        Vector3 inTray = par.position;
        Vector3 target = puzzle.dictionary[name];
        Game.Drag(name, target.x + 1.5f, target.y);
        Assert.Equal(puzzle.piecesHolder.transform, par.parent);
        Assert.Equal(5, par.GetSiblingIndex());
        Assert.Equal(inTray, par.position);
        Assert.Equal(puzzle.scaleSizeForHolder, par.localScale.x);
        Assert.True(puzzle.dictionary.ContainsKey(name) && Piece(name).GetComponent<BoxCollider>().enabled);

        // Within 0.5 it snaps and locks.
        Game.Drag(name, target.x + 0.3f, target.y - 0.3f);
        Assert.Equal(new Vector3(target.x, target.y, 0f), Piece(name).position);
        Assert.False(Piece(name).GetComponent<BoxCollider>().enabled || puzzle.dictionary.ContainsKey(name));
        Assert.True(Piece(name).GetComponent<AudioSource>().isPlaying);

        // Placing the rest empties the dictionary and starts the win sound. 2 s later, both
        // logging calls record the solve with the selected index, and the share scene is active.
        foreach (string n in puzzle.dictionary.Keys.ToList())
        {
            Place(puzzle, n);
        }
        Assert.Empty(puzzle.dictionary);
        Assert.True(puzzle.winSound.isPlaying);
        Game.Run(2f);
        Assert.Contains("Android: LogFlurryEventAndroidStudio(Solved puzzle" + GalleryScene.selectedImageIndex + ")", Engine.Log);
        Assert.Contains("Android: LogEventUsingFirebaseAndroidStudio(Solved puzzle" + GalleryScene.selectedImageIndex + ")", Engine.Log);
        Assert.Equal("04. ShareScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StraightPiecesOfAPortraitPictureGetMoreRowsThanColumns()
    {
        Puzzle puzzle = Play("slika5", 2, "StraightButton");
        // Level 2 is Podesavanja.dimenzija_02 columns; rows follow the 512x768 picture: ceil(3 * 1.5).
        Assert.Equal(Podesavanja.dimenzija_02, Puzzle.brojKomX);
        // With 3 columns, 3 x 1.5 = 4.5 rounds up to 5 rows, so there are 15 pieces.
        Assert.Equal(5, Puzzle.brojKomY);
        Assert.Equal(15, puzzle.dictionary.Count);
        // In straight mode every side of every piece is flat, and redniBroj equals the piece's
        // index in AllPuzzlePieces.
        for (int i = 0; i < 15; i++)
        {
            GameObject piece = Puzzle.AllPuzzlePieces[i].komadic;
            CombineSides s = piece.GetComponent<CombineSides>();
            Assert.True(new[] { s.StrGore, s.StrDole, s.StrLevo, s.StrDesno }.All(x => x == Strana.ravno));
            Assert.Equal(i, piece.GetComponent<PuzzlePiece>().redniBroj);
        }

        // The in-game settings' Gallery button: back to the gallery, the saved game dropped.
        Game.Click("SaveButton");
        Game.Click("MenuButton");
        Game.Click("GameGalleryButton");
        Game.Run(3f);
        Assert.Equal("02. GalleryPage", SceneManager.GetActiveScene().name);
        Assert.Equal("No", PlayerPrefs.GetString("LoadGame"));
    }

    [Fact]
    public void ASavedGameResumesWithItsPlacedAndLoosePieces()
    {
        Puzzle puzzle = Play("slika1", 1, "StraightButton");
        // The asserts below show that the loose piece's slot is named par_003.
        string placed = "pp_r000_x00_y00", loose = "pp_r003_x01_y01";
        Vector3 target = puzzle.dictionary[placed];
        // Saved once while it is still loose: the next save must not keep that position.
        Game.Click("SaveButton");
        Place(puzzle, placed);
        Vector3 looseAt = Piece(loose).position;
        // RESENE is set by hand before the second save. It is checked afterwards, together with
        // Mode and PuzzleLEvel from Play, to show that saving leaves them unchanged.
        PlayerPrefs.SetString("RESENE", "slika2");
        Game.Click("SaveButton");
        // A loose piece is saved under its name plus X, and its slot under the slot name followed
        // by the piece name. The placed piece has no position key, even though it was still loose
        // at the first save.
        Assert.Equal(looseAt.x, PlayerPrefs.GetFloat(loose + "X"));
        Assert.False(PlayerPrefs.HasKey(placed + "X"));
        Assert.Equal(loose, PlayerPrefs.GetString("par_003" + loose));
        Assert.True(PlayerPrefs.GetString("RESENE") == "slika2" && PlayerPrefs.GetString("Mode") == "ravne" && PlayerPrefs.GetInt("PuzzleLEvel") == 1);

        // Quit, a new start, the same picture, Play.
        puzzle = Play("slika1", 1, "StraightButton", Application.persistentDataPath);
        // The placed piece comes back at its target with z 1.6, locked and outside any tray slot.
        // The loose piece returns to its saved position in slot par_003 under piecesHolder.
        Assert.True(Vector3.Distance(new Vector3(target.x, target.y, 1.6f), Piece(placed).position) < 1e-4f);
        Assert.False(Piece(placed).GetComponent<BoxCollider>().enabled || puzzle.dictionary.ContainsKey(placed));
        Assert.Null(Piece(placed).parent.parent);
        Assert.True(Vector3.Distance(looseAt, Piece(loose).position) < 1e-4f);
        Assert.Equal("par_003", Piece(loose).parent.name);
        Assert.Equal(puzzle.piecesHolder.transform, Piece(loose).parent.parent);
    }

    [Fact]
    public void APieceLeavingTheTrayTakesItsBoardSize()
    {
        Puzzle puzzle = Play("slika1", 1, "RoundButton");
        Transform piece = puzzle.piecesHolder.transform.GetChild(0).GetChild(0);
        Camera cam = Camera.main;
        // madeMove is cleared first, so the later assert shows that this drag set it.
        Puzzle.madeMove = false;
        Input.mousePosition = cam.WorldToScreenPoint(piece.position);
        Input.PressMouse();
        Game.Frame();
        float z = piece.position.z;
        Vector3 pointer = piece.position;
        // The pointer climbs 0.1 per frame for at most 100 frames, until the piece's Rigidbody is
        // gone.
        for (int i = 0; i < 100 && piece.GetComponent<Rigidbody>() != null; i++)
        {
            pointer += new Vector3(0f, 0.1f, 0f);
            Input.mousePosition = cam.WorldToScreenPoint(pointer);
            Game.Frame();
        }
        // Rigidbody gone, scale back to the board's, 100 back, and moved in by half its size from the left edge.
        Assert.Null(piece.GetComponent<Rigidbody>());
        // The pointer is nearer the screen's left edge than half the piece width. The piece is
        // therefore placed at the pointer plus half its width on both x and y.
        Assert.True(piece.localScale.x == puzzle.Sx && piece.localScale.y == puzzle.Sy);
        Assert.Equal(z + 100f, piece.position.z, 3);
        float half = piece.GetComponent<Renderer>().bounds.size.x / 2;
        Assert.True(cam.ViewportToWorldPoint(Vector3.zero).x + half > pointer.x);
        Assert.Equal(pointer.x + half, piece.position.x, 3);
        Assert.Equal(pointer.y + half, piece.position.y, 3);
        Assert.True(Puzzle.madeMove);
        // Once the mouse is released there, the piece goes back under a tray slot.
        Input.ReleaseMouse();
        Game.Frame();
        Assert.Equal(puzzle.piecesHolder.transform, piece.parent.parent);
    }

    [Fact]
    public void DraggingTheTrayContainerMovesItWithinItsBoundsAndTheSliderInProportion()
    {
        Puzzle puzzle = Play("slika1", 1, "RoundButton");
        Transform kontejner = GameObject.Find("Kontejner").transform, slider = GameObject.Find("ImgSlider").transform;
        Transform piece = puzzle.piecesHolder.transform.GetChild(0).GetChild(0);
        float x = piece.position.x;
        // Dragging the container to x 0 moves the first piece 2 to the left and puts the slider at
        // 0. Moving the container from 0 to -1 moves the slider from 0 to 1.25.
        Game.Drag("Kontejner", 0f, -3.85f);
        Assert.Equal(0f, kontejner.position.x, 3);
        Assert.Equal(x - 2f, piece.position.x, 3);
        Assert.Equal(0f, slider.position.x, 3);
        Game.Drag("Kontejner", -1f, -3.85f);
        Assert.Equal(-1f, kontejner.position.x, 3);
        Assert.Equal(1.25f, slider.position.x, 3);
        // Drags past either end stop at granica_desno or granica_levo, and the slider then sits at
        // the matching scroll end.
        Game.Drag("Kontejner", -3f, -3.85f);
        Assert.Equal(puzzle.granica_desno, kontejner.position.x);
        Assert.Equal(puzzle.krajnjaPozZaSkrol, slider.position.x);
        // The tray's trigger moves along, so the piece is still in the tray.
        Assert.NotNull(piece.GetComponent<Rigidbody>());
        Game.Drag("Kontejner", 3f, -3.85f);
        Assert.Equal(puzzle.granica_levo, kontejner.position.x);
        Assert.Equal(puzzle.pocetnaPozZaSkrol, slider.position.x);
    }
}
