using UnityEngine;
using UnityEngine.UI;

// "03. GamePage": the puzzle (empty_LevelControl with Puzzle and PomerajSlajder, the piece prefab),
// the board objects, the tray container (PuzzleHolderCanvas child 0) carrying the tray and its
// trigger, its slider, the scene controller and localization; GamePageHud adds the HUD.
// World layout (camera size 5.5): the board around (0, 1.5) above, the tray below y -2.2.
public static class GamePageScene
{
    public static void Build()
    {
        var cam = SplashPageScene.MakeCamera();
        cam.GetComponent<Camera>().orthographicSize = 5.5f;
        cam.AddComponent<Podesavanja>();
        SplashPageScene.Kept(false);

        var lok = SceneKit.Make("Localization", null, typeof(xmlParser)).GetComponent<xmlParser>();
        lok.texts = new xmlParser.TextElementList();
        SceneKit.Make("SetSettings", null, typeof(PodesiScenu)).GetComponent<PodesiScenu>().ChangeScene = "02. GalleryPage";

        // Background, the board's area (Puzzle scales it per aspect ratio), its frame, the faded picture.
        var pozadina1 = SceneKit.Make("pozadina1", null, typeof(MeshRenderer));
        pozadina1.transform.position = new Vector3(0f, 0f, 5f);
        pozadina1.transform.localScale = new Vector3(6.2f, 11f, 1f);
        var pozadina2 = SceneKit.Make("pozadina2");
        pozadina2.transform.position = new Vector3(0f, 0.9f, 0f);
        var frame = SceneKit.Make("Frame");
        frame.transform.position = new Vector3(0f, 1.5f, 0f);
        frame.AddComponent<Granica>();
        var ispod = SceneKit.Make("slika_ispod", null, typeof(MeshRenderer));

        // The tray container (PomerajSlajder moves it) carries the tray and its trigger; it is hit
        // behind the pieces and in front of the trigger.
        var holderCanvas = SceneKit.Make("PuzzleHolderCanvas", null, typeof(RectTransform), typeof(Canvas));
        var kontejner = SceneKit.Make("Kontejner", holderCanvas.transform);
        kontejner.transform.position = new Vector3(2f, -3.85f, -1.45f);
        SceneKit.Tap(kontejner, 12f, 3.3f);

        // The tray: its width (sizeDelta.x) holds the rows of pieces (PuzzlePieceData), scaled to
        // fit below the board; pieces sit at z -1.
        var holder = SceneKit.Make("PiecesHolder", kontejner.transform, typeof(RectTransform), typeof(ScrollRect));
        holder.transform.position = new Vector3(-2.8f, -2.55f, -1f);
        holder.transform.localScale = new Vector3(0.003f, 0.003f, 1f);
        holder.GetComponent<RectTransform>().sizeDelta = new Vector2(1900f, 1000f);
        var scroll = holder.GetComponent<ScrollRect>();
        scroll.content = holder.GetComponent<RectTransform>();
        scroll.vertical = false;

        // The tray's trigger: its front face at the pieces' centres, so a piece is hit before it.
        var tray = SceneKit.Make("PuzzleTray", kontejner.transform, typeof(PovecajKomponentu));
        tray.transform.position = new Vector3(0f, -3.85f, 4f);
        var trigger = tray.AddComponent<BoxCollider>();
        trigger.size = new Vector3(6.4f, 3.3f, 10f);
        trigger.isTrigger = true;

        // The container's slider, moved in proportion (PomerajSlajder).
        var slider = SceneKit.Make("ImgSlider", null, typeof(SpriteRenderer));
        slider.transform.position = new Vector3(-2.5f, -5.3f, 0f);

        var canvas = SceneKit.Make("LoadingCanvas", null, typeof(RectTransform), typeof(Canvas));
        var loading = SceneKit.Make("LoadingText", canvas.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        var winSound = SceneKit.Make("WinSound", null, typeof(AudioSource)).GetComponent<AudioSource>();
        winSound.clip = new AudioClip();

        // The piece prefab: 16 units a cell (Puzzle.razmak), 1.6 deep at the piece's scale.
        var piece = SceneKit.Make("Komadic", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource), typeof(CombineSides), typeof(PuzzlePiece));
        piece.tag = "PuzzlePiece";
        piece.GetComponent<MeshRenderer>().meshSize = new Vector3(16f, 16f, 1f);
        piece.GetComponent<BoxCollider>().size = new Vector3(16f, 16f, 16f);
        piece.GetComponent<Rigidbody>().useGravity = false;
        piece.GetComponent<AudioSource>().clip = new AudioClip();
        Engine.MakePrefab(piece);

        var level = SceneKit.Make("empty_LevelControl", null, typeof(Puzzle), typeof(PomerajSlajder));
        var puzzle = level.GetComponent<Puzzle>();
        puzzle.komadic = piece;
        puzzle.razmak = 16;
        puzzle.winSound = winSound;
        puzzle.skrolZaPuzle = scroll;
        puzzle.slika_pozadina = ispod;
        puzzle.pozadina1 = pozadina1;
        puzzle.pozadina2 = pozadina2;
        puzzle.Frame = frame;
        puzzle.piecesHolder = holder;
        puzzle.loadingText = loading;
        puzzle._xmlParser = lok;
        puzzle.granica_levo = 2f;
        puzzle.granica_desno = -2f;
        puzzle.opsegVazenja = 4f;
        puzzle.pocetnaPozZaSkrol = -2.5f;
        puzzle.krajnjaPozZaSkrol = 2.5f;
        puzzle.velicinaLinije = 5f;

        GamePageHud.Build();
    }
}
