/*
 * Builds the gallery scene from code every time it loads. A camera gets Podesavanja and
 * GalleryScene, and the loader canvas from KeptCanvas is reused or made. The header, start menu,
 * credits, dialogs, settings menu and screen helpers follow, each wired into controller fields.
 * Label texts get their English text at once, but their (transform, XML index) pairs are collected
 * in a list and registered with the Localization parser only at the end. Controllers reach
 * children by index and later blocks read fields set by earlier ones, so creation order matters.
 * Objects are switched off only after their children exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// "02. GalleryPage": the kept gallery canvas with its loader, the header with the hamburger menu,
// the start menu, credits, dialogs, settings menu, localization and the scene controllers.
// Canvases are scaled so that their units (the scripts' layout numbers) fit the camera's view.
public static class GalleryPageScene
{
    /// <summary>
    /// Uniform scale of every canvas Canvas() makes: 1080 canvas units become 1080 × 0.0044 ≈ 4.75
    /// world units, and the header's y of 1024 puts it about 4.5 world units above its canvas
    /// origin.
    /// </summary>
    const float K = 0.0044f;

    public static void Build()
    {
        var cam = SplashPageScene.MakeCamera();
        cam.AddComponent<Podesavanja>();
        // gallery.mainCamera is also the camera the edge-pinning helpers further down receive.
        var gallery = cam.AddComponent<GalleryScene>();
        gallery.mainCamera = cam.GetComponent<Camera>();
        SplashPageScene.Kept(false);
        // Filled by Label, PiecesButton and SettingsButton in build order, and read once at the
        // end of Build.
        var texts = new List<KeyValuePair<Transform, int>>();

        // When a "Canvas" object already exists, its loader is returned rather than rebuilt, so
        // its tiles carry over between visits. Only loader.Header is replaced with this build's
        // header.
        LoaderSlicica loader = KeptCanvas();

        // Header: 0 title, 1 menu icon, 2 background, 3 back button (raycast taps).
        var header = Make("Header", Canvas("HeaderCanvas"), typeof(RectTransform), typeof(HamburgerMenu), typeof(Animator));
        header.transform.localPosition = new Vector3(0f, 1024f, 0f);
        texts.Add(Label("HeaderTitle", header, 0));
        // The title label must be made before the icon, because the icon has to be the header's
        // child 1, which gallery.hamburgerMenuButton fetches by index further down.
        SceneKit.Tap(Make("HamburgerMenuIcon", header.transform, typeof(RectTransform)), 150f, 150f).transform.localPosition = new Vector3(-500f, 0f, 0f);
        Make("HeaderBackground", header.transform, typeof(RectTransform), typeof(Image));
        var back = SceneKit.Tap(Make("BackButton", header.transform, typeof(RectTransform)), 150f, 150f).gameObject;
        back.transform.localPosition = new Vector3(-300f, 0f, 0f);
        // Starts inactive, so GameObject.Find and therefore a scripted click cannot reach it until
        // something activates it.
        back.SetActive(false);
        var menu = header.GetComponent<HamburgerMenu>();
        loader.Header = header;

        // Start menu: the controller's object (GalleryScene.startMenuChooseScreen), its child 0 the
        // screen (HamburgerMenu._StartMenuHolderScreen).
        var choose = Make("StartMenuChoose", Canvas("StartMenuChooseCanvas"), typeof(RectTransform), typeof(StartMenuChooseController), typeof(Animator));
        var start = choose.GetComponent<StartMenuChooseController>();
        // The screen is choose's first child, the child 0 that the hamburger menu holds as
        // _StartMenuHolderScreen.
        var screen = Make("StartMenuScreen", choose.transform, typeof(RectTransform));
        texts.Add(Label("StartMenuTitle", screen, 34));
        start.selectedImage = Make("SelectedImage", screen.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var panel = Make("Panel", screen.transform, typeof(RectTransform));
        start.maskLayout = Make("MaskLayout", panel.transform, typeof(SpriteRenderer));
        start._slider = Make("Slider", panel.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // Whole numbers from 1 to 8 give eight slider positions, as many as the sprites Masks()
        // makes for each of roundMasks and straightMasks.
        start._slider.wholeNumbers = true;
        start._slider.minValue = 1;
        start._slider.maxValue = 8;
        start.puzzleNumberOnKnobText = Make("Knob", start._slider.transform, typeof(TextMesh)).GetComponent<TextMesh>();
        var textHolder = Make("TextHolder", panel.transform, typeof(RectTransform));
        start.AlwaysPlayText = Make("AlwaysPlayText", textHolder.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        // Each pieces button gets child 0 Icon and child 1 Label; XML indices 36 and 37 pick their
        // texts.
        start.roundPuzzleEndsButton = PiecesButton("RoundButton", screen, start.ClickedOnJigsawPieces, 36, texts);
        start.straightPuzzleEndsButton = PiecesButton("StraightButton", screen, start.ClickedOnSquarePieces, 37, texts);
        // This is a UI Button, so a click command invokes ClickedOnPlay directly instead of
        // raycasting.
        gallery.playButton = SceneKit.Button("PlayButton", screen.transform, start.ClickedOnPlay).gameObject;
        texts.Add(Label("PlayLabel", gallery.playButton, 19));
        var remember = Make("RememberChoice", screen.transform, typeof(RectTransform));
        var checkBox = SceneKit.Button("CheckBox", remember.transform, start.ClickedOnCheckMark).gameObject;
        // The tick mark starts hidden under CheckBox.
        Make("Checkmark", checkBox.transform, typeof(RectTransform), typeof(Image)).SetActive(false);
        texts.Add(Label("RememberLabel", remember, 35));
        start.SavedText = Make("SavedText", remember.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        start.SavedText.gameObject.SetActive(false);
        Make("MenuOverlay", screen.transform, typeof(RectTransform), typeof(Image)).SetActive(false);
        gallery.loadingButton = Make("LoadingButton", screen.transform, typeof(RectTransform), typeof(Image));
        texts.Add(Label("LoadingLabel", gallery.loadingButton, 1));
        gallery.loadingButton.SetActive(false);
        texts.Add(Label("StartMenuBackLabel", SceneKit.Button("StartMenuBackButton", screen.transform, start.BackButtonClick).gameObject, 20));
        start.roundMasks = Masks();
        start.straightMasks = Masks();
        // Reads the ScrollRect on the kept canvas's scroll view, so KeptCanvas must have run
        // before this line; PodesiScenu gets the same ScrollRect later.
        start._scrollRect = loader.holderForPuzzleHolder.GetComponent<ScrollRect>();
        start._galleryScene = gallery;
        // Deactivated only now, after all children exist, so both the inner screen and its
        // controller object start hidden.
        screen.SetActive(false);
        choose.SetActive(false);

        var creditsCanvas = Canvas("CreditsCanvas");
        var credits = Make("CreditsScreen", creditsCanvas, typeof(RectTransform), typeof(Credits)).GetComponent<Credits>();
        credits._galleryScene = gallery;
        credits.creditsContetn = Make("CreditsText", credits.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        credits.pomCreditsContetn = Make("CreditsText2", credits.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        credits.gameObject.SetActive(false);
        // The start menu, hamburger menu and PodesiScenu get the inner CreditsScreen object, while
        // the settings menu gets CreditsCanvas instead.
        start.creditsScreen = credits.gameObject;

        // Dialogs: each holder's child 0 is the dialog.
        var buyCanvas = Canvas("BuyPuzzlesCanvas");
        var buy = Make("BuyDialog", buyCanvas, typeof(RectTransform), typeof(Image), typeof(BuyDialog)).GetComponent<BuyDialog>();
        texts.Add(Label("BuyTitle", buy.gameObject, 40));
        buy.price = Make("Price", buy.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        // The unlock and restore buttons call Komunikacija._instance first, so that instance must
        // exist when they are clicked; an exception there reaches Execute's catch.
        texts.Add(Label("UnlockLabel", SceneKit.Button("UnlockButton", buy.transform, () => { Komunikacija._instance.BuyApp(); buy.OkUnlockPuzzle(); }).gameObject, 14));
        texts.Add(Label("RestoreLabel", SceneKit.Button("RestoreButton", buy.transform, () => { Komunikacija._instance.RestorePurchase(); buy.RestorePurchase(); }).gameObject, 16));
        SceneKit.Button("CloseBuyButton", buy.transform, buy.HideDialog);
        buy.gameObject.SetActive(false);

        // The quit buttons are raycast by PodesiScenu, in front of the tiles.
        var quitCanvas = Canvas("QuitDialogCanvas");
        var quit = Make("QuitDialog", quitCanvas, typeof(RectTransform), typeof(QuitDialog));
        // At scale K, the local z of -1000 is -4.4 in world z.
        quit.transform.localPosition = new Vector3(0f, 0f, -1000f);
        texts.Add(Label("QuitQuestion", quit, 11));
        // Made with a 100 × 150 collider; its rect is widened to 300 × 150 further down, where
        // BoxColiderSizeFitter is added.
        var yes = SceneKit.Tap(Make("QuitYesButton", quit.transform, typeof(RectTransform)), 100f, 150f).gameObject;
        yes.transform.localPosition = new Vector3(-200f, 0f, 0f);
        texts.Add(Label("YesLabel", yes, 12));
        var no = SceneKit.Tap(Make("QuitNoButton", quit.transform, typeof(RectTransform)), 300f, 150f).gameObject;
        no.transform.localPosition = new Vector3(200f, 0f, 0f);
        texts.Add(Label("NoLabel", no, 13));
        quit.SetActive(false);

        var rateCanvas = Canvas("RateDialogCanvas");
        var rate = Make("RateDialog", rateCanvas, typeof(RectTransform), typeof(Image));
        texts.Add(Label("RateQuestion", rate, 45));
        // Both buttons hide the inner RateDialog object, not RateDialogCanvas.
        texts.Add(Label("RateLabel", SceneKit.Button("RateButton", rate.transform, () => { Komunikacija._instance.Rate(); rate.SetActive(false); }).gameObject, 6));
        texts.Add(Label("CancelLabel", SceneKit.Button("CancelButton", rate.transform, () => rate.SetActive(false)).gameObject, 46));
        rate.SetActive(false);

        var netCanvas = Canvas("NoInternetCanvas");
        var net = Make("NoInternetDialog", netCanvas, typeof(RectTransform), typeof(Image));
        texts.Add(Label("NoInternetText", net, 17));
        texts.Add(Label("OkLabel", SceneKit.Button("NoInternetOkButton", net.transform, () => net.SetActive(false)).gameObject, 44));
        net.SetActive(false);
        // The gallery and the loader receive the canvas, while the OK button hides only the inner
        // dialog.
        gallery.noInternetDialog = netCanvas.gameObject;
        loader.noInternetDialog = netCanvas.gameObject;

        // The controller gets all four dialog canvases, each holding its dialog as child 0.
        var dialogs = SceneKit.Make("DialogController", null, typeof(DialogController)).GetComponent<DialogController>();
        dialogs.BuyDialog = buyCanvas;
        dialogs.QuitDialog = quitCanvas;
        dialogs.RateDialog = rateCanvas;
        dialogs.InternetDialog = netCanvas;

        // Settings menu: 0/2 and 0/3 are game-only, 0/8 the rate button.
        var settings = SceneKit.Make("SettingsMenu", null, typeof(RectTransform), typeof(SettingsScript)).GetComponent<SettingsScript>();
        var sp = Make("SettingsPanel", settings.transform, typeof(RectTransform));
        // This sequence fixes the panel's children: title 0, Sound 1, Gallery 2, ChangePieces 3,
        // Music 4, Share 5, MoreApps 6, Privacy 7, Rate 8, Credits 9. Moving any of these lines
        // shifts those indices.
        texts.Add(Label("SettingsTitle", sp, 3));
        settings.soundButton = SettingsButton("SoundButton", sp, settings.SetSoundEffects, 4, texts).GetComponent<Image>();
        // With a null listener, SceneKit.Button adds no onClick handler to these two buttons.
        SettingsButton("GalleryButton", sp, null, 2, texts);
        SettingsButton("ChangePiecesButton", sp, null, 27, texts);
        settings.musicButton = SettingsButton("MusicButton", sp, settings.SetMusicEffects, 5, texts).GetComponent<Image>();
        SettingsButton("ShareButton", sp, settings.ShareApplication, 7, texts);
        SettingsButton("MoreAppsButton", sp, settings.CallMoreApps, 8, texts);
        SettingsButton("PrivacyButton", sp, settings.PrivacyPolicy, 9, texts);
        SettingsButton("RateButton", sp, settings.Rate, 6, texts);
        SettingsButton("CreditsButton", sp, settings.ShowCredits, 10, texts);
        // The eight dividers come after the buttons as the panel's children 10 to 17 and are
        // handed one by one to the hamburger menu below.
        var dividers = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            dividers[i] = Make("Divider" + i, sp.transform, typeof(RectTransform), typeof(Image));
        }
        settings.toggleButtonOn = new Sprite();
        settings.toggleButtonOff = new Sprite();
        settings.hamburgerMenu = menu;
        settings.creditsScreen = creditsCanvas.gameObject;

        menu._creditsScreen = credits.gameObject;
        menu._StartMenuHolderScreen = screen;
        menu.divider0 = dividers[0];
        menu.divider1 = dividers[1];
        menu.divider2 = dividers[2];
        menu.divider3 = dividers[3];
        menu.divider4 = dividers[4];
        menu.divider5 = dividers[5];
        menu.divider6 = dividers[6];
        menu.divider7 = dividers[7];

        gallery.startMenuChooseScreen = choose;
        gallery.backButton = back;
        gallery.hamburgerMenuButton = header.transform.GetChild(1).gameObject;
        gallery.hamburgerMenu = menu;
        gallery.unlockDialog = buyCanvas.gameObject;

        var podesi = SceneKit.Make("SetSettings", null, typeof(PodesiScenu)).GetComponent<PodesiScenu>();
        podesi.startController = start;
        podesi.creditsScreen = credits.gameObject;
        podesi.settingsScreen = settings.gameObject;
        // PodesiScenu gets the quit canvas, not the QuitDialog inside it.
        podesi.quitDialog = quitCanvas.gameObject;
        podesi._scrollRect = start._scrollRect;

        // Opens the network settings; its collider is what EnableColiderForWiFiButton switches.
        var wifi = SceneKit.Button("WiFiButton", null, () => Komunikacija._instance.GoToSettings()).gameObject;
        // WiFiButton has no parent, so its 0.6 × 0.6 collider and its position (2.2, 4.5) are in
        // world units, not scaled by K.
        SceneKit.Tap(wifi, 0.6f, 0.6f);
        wifi.transform.position = new Vector3(2.2f, 4.5f, 0f);

        // Screen helpers: the menu icon and WiFiButton pinned to the left and right screen edges, the
        // settings menu and its buttons' holder to the left edge, the quit buttons' colliders fitted
        // to their rects (Yes's collider drawn narrower; No's pivot on its left edge, for the banner
        // fitter), the loading spinner.
        gallery.hamburgerMenuButton.AddComponent<zalepiLevo>().GlavnaKameran = gallery.mainCamera;
        wifi.AddComponent<zalepiDesno>().GlavnaKameran = gallery.mainCamera;
        settings.gameObject.AddComponent<zalepiLevoSideMenu>().GlavnaKameran = gallery.mainCamera;
        sp.AddComponent<zalepiLevoSideMenuDugmice>().GlavnaKameran = gallery.mainCamera;
        ((RectTransform)yes.transform).sizeDelta = new Vector2(300f, 150f);
        yes.AddComponent<BoxColiderSizeFitter>();
        var noRect = (RectTransform)no.transform;
        noRect.sizeDelta = new Vector2(300f, 150f);
        noRect.pivot = new Vector2(0f, 0.5f);
        // With its pivot on the left edge, No spans local x 50 to 350. Yes, centred at -200 and
        // 300 wide, spans -350 to -50, so the two sit symmetrically about 0 with a 100-unit gap.
        noRect.localPosition = new Vector3(50f, 0f, 0f);
        no.AddComponent<BoxColiderSizeFitterBanner>();
        gallery.loadingButton.AddComponent<RotateLoader>();

        var preview = SceneKit.Make("PrevewSlike", null, typeof(MeshRenderer), typeof(Postavi));
        // The preview object sits at world z 5.
        preview.transform.position = new Vector3(0f, 0f, 5f);

        var lok = SceneKit.Make("Localization", null, typeof(xmlParser), typeof(NotificationController)).GetComponent<xmlParser>();
        lok.RoundFont = new Font();
        lok.SharpFont = new Font();
        lok.RoundFontMaterijal = new Material();
        lok.SharpFontFontMat = new Material();
        // A fresh list is made on each build. Each entry's description is its text object's name,
        // and names can repeat: both pieces buttons' labels are named Label.
        lok.texts = new xmlParser.TextElementList();
        foreach (var t in texts)
        {
            lok.texts.Add(new xmlParser.Texts { description = t.Key.name, textTransform = t.Key, xmlIndex = t.Value });
        }
        // The start menu and the settings menu share this one parser.
        start._xmlParser = lok;
        settings.localization = lok;
    }

    // "Canvas" with the loader, made once and kept: 0 gallery screen (0/0 menu overlay, 0/1 scroll
    // view, 0/1/0/0 the tiles' grid, 0/2 blocker), 1 downloading screen, 2 first screen native ad.
    static LoaderSlicica KeptCanvas()
    {
        // An existing "Canvas" ends the build here, and its LoaderSlicica is returned as it is.
        GameObject kept = GameObject.Find("Canvas");
        if (kept != null)
        {
            return kept.GetComponent<LoaderSlicica>();
        }
        var canvas = Canvas("Canvas");
        var loader = canvas.gameObject.AddComponent<LoaderSlicica>();
        var galleryScreen = Make("GalleryScreen", canvas, typeof(RectTransform), typeof(Animator));
        Make("MenuOverlay", galleryScreen.transform, typeof(RectTransform), typeof(Image)).SetActive(false);
        var scroll = Make("ScrollView", galleryScreen.transform, typeof(RectTransform), typeof(ScrollRect));
        var viewport = Make("Viewport", scroll.transform, typeof(RectTransform));
        var content = Make("Content", viewport.transform, typeof(RectTransform), typeof(GridLayoutGroup));
        // With 120-unit cells and 200-unit spacing, tiles are 320 units apart, about 1.41 world
        // units at scale K, in two fixed columns.
        content.transform.localPosition = new Vector3(-220f, 810f, 0f);
        var grid = content.GetComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(120f, 120f);
        grid.spacing = new Vector2(200f, 200f);
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 2;
        // The scroll view scrolls this Content. The loader keeps both: puzzleHolder for the tiles,
        // holderForPuzzleHolder for the ScrollRect.
        scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
        Make("Blocker", galleryScreen.transform, typeof(RectTransform), typeof(Image)).SetActive(false);

        var downloading = Make("DownloadingScreen", canvas, typeof(RectTransform), typeof(Image));
        // The 2000 × 2000 collider is about 8.8 world units a side at scale K. It sits at local z
        // -100, and its continue button sits 10 units further along z.
        SceneKit.Tap(downloading, 2000f, 2000f);
        downloading.transform.localPosition = new Vector3(0f, 0f, -100f);
        Make("DownloadingPanel", downloading.transform, typeof(RectTransform), typeof(Text));
        SceneKit.Tap(Make("ContinueButton", downloading.transform, typeof(RectTransform)), 300f, 150f).transform.localPosition = new Vector3(0f, -300f, -10f);
        downloading.SetActive(false);

        var native = Make("NativeFullScreenFirst", canvas, typeof(RectTransform));
        var overlay = Make("NativeOverlayFirst", native.transform, typeof(RectTransform), typeof(Image));
        // Install opens the ad through Komunikacija and then continues; TapToContinueFirst only
        // continues.
        SceneKit.Button("InstallButtonFirst", overlay.transform, () => { Komunikacija._instance.OpenNativeAdInterstitial(); loader.Continue(); });
        SceneKit.Button("TapToContinueFirst", overlay.transform, loader.Continue);
        // Only the overlay is hidden; NativeFullScreenFirst itself stays active.
        overlay.SetActive(false);

        loader.puzzleHolder = content;
        loader.holderForPuzzleHolder = scroll;
        loader.downloadingScreen = downloading;
        loader.NativeFullScreenObject = native;
        return loader;
    }

    /// <summary>
    /// Each canvas is a root object scaled uniformly by K, so layout numbers under it are canvas
    /// units.
    /// </summary>
    static Transform Canvas(string name)
    {
        var go = SceneKit.Make(name, null, typeof(RectTransform), typeof(Canvas));
        go.transform.localScale = new Vector3(K, K, K);
        return go.transform;
    }

    /// <summary>
    /// The two overloads let builders pass either a Transform or a GameObject as parent; both
    /// forward to SceneKit.Make.
    /// </summary>
    static GameObject Make(string name, Transform parent, params System.Type[] components)
    {
        return SceneKit.Make(name, parent, components);
    }

    static GameObject Make(string name, GameObject parent, params System.Type[] components)
    {
        return SceneKit.Make(name, parent.transform, components);
    }

    /// <summary>
    /// The Text is made now with its English text; only its registration with the parser waits for
    /// the end of Build.
    /// </summary>
    static KeyValuePair<Transform, int> Label(string name, GameObject parent, int xmlIndex)
    {
        var t = SceneKit.EnglishText(name, parent.transform, xmlIndex);
        return new KeyValuePair<Transform, int>(t, xmlIndex);
    }

    // Round/straight pieces button: child 0 icon, child 1 label.
    static GameObject PiecesButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, int xmlIndex, List<KeyValuePair<Transform, int>> texts)
    {
        var b = SceneKit.Button(name, parent.transform, onClick).gameObject;
        Make("Icon", b.transform, typeof(RectTransform), typeof(Image));
        texts.Add(Label("Label", b, xmlIndex));
        return b;
    }

    static GameObject SettingsButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, int xmlIndex, List<KeyValuePair<Transform, int>> texts)
    {
        var b = SceneKit.Button(name, parent.transform, onClick).gameObject;
        // The label is named after the button with Button replaced by Label, so SoundButton's
        // label is SoundLabel.
        texts.Add(Label(name.Replace("Button", "Label"), b, xmlIndex));
        return b;
    }

    /// <summary>
    /// Each call returns eight new sprites, so the round and straight mask arrays are separate.
    /// </summary>
    static Sprite[] Masks()
    {
        var masks = new Sprite[8];
        for (int i = 0; i < masks.Length; i++)
        {
            masks[i] = new Sprite();
        }
        return masks;
    }
}
