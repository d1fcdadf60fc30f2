/*
 * Adds the HUD and the in-game settings panel to a scene GamePageScene has already built. It looks
 * up SetSettings, empty_LevelControl and Localization by name and binds buttons to their methods.
 * Unlike the gallery, each label is registered with the parser as it is made, through
 * SceneKit.Text. Controllers reach children by index, so the creation order below sets those
 * indices.
 */
using UnityEngine;
using UnityEngine.UI;

// The HUD part of "03. GamePage" (GamePageScene calls it at its end): HudCanvas with the HUD
// buttons, the ScreenController with the preview's way back, and the in-game settings panel.
public static class GamePageHud
{
    public static void Build()
    {
        // GameObject.Find gives null for a missing object, so these lookups throw unless the three
        // objects already exist, as they do when GamePageScene calls this at its end.
        var podesi = GameObject.Find("SetSettings").GetComponent<PodesiScenu>();
        var puzzle = GameObject.Find("empty_LevelControl").GetComponent<Puzzle>();
        var lok = GameObject.Find("Localization").GetComponent<xmlParser>();

        // The in-game settings panel: child 1/0/0 holds its buttons, child 7 of them the rate button.
        var panel = SceneKit.Make("SettingsGamePage", null, typeof(RectTransform), typeof(SettingsGamePageScript));
        var settings = panel.GetComponent<SettingsGamePageScript>();
        settings.localization = lok;
        // The header is child 0, which makes the nested SettingsBody/SettingsScroll/SettingsList
        // path child 1/0/0.
        SceneKit.Text("SettingsHeader", panel.transform, lok, 3);
        var list = SceneKit.Make("SettingsList", SceneKit.Make("SettingsScroll", SceneKit.Make("SettingsBody", panel.transform, typeof(RectTransform)).transform, typeof(RectTransform)).transform, typeof(RectTransform)).transform;
        // Button order sets the indices in the list: Sound 0, Music 1, Preview 2, ChangePieces 3,
        // Privacy 4, Share 5, MoreApps 6, Rate 7, Gallery 8.
        settings.soundButton = Labeled(lok, SceneKit.Button("GameSoundButton", list, settings.SetSoundEffects), 4).GetComponent<Image>();
        settings.musicButton = Labeled(lok, SceneKit.Button("GameMusicButton", list, settings.SetMusicEffects), 5).GetComponent<Image>();
        Labeled(lok, SceneKit.Button("SettingsPreviewButton", list, settings.ClickedOnPreviewButton), 24);
        var change = Labeled(lok, SceneKit.Button("ChangePiecesButton", list, settings.ClickedOnChangeNumberOfPieces), 27);
        // Sits under ChangePiecesButton, after its Label.
        settings.numberOfPieces = SceneKit.Make("NumberOfPieces", change.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        Labeled(lok, SceneKit.Button("GamePrivacyButton", list, settings.ClickedOnPrivacyPolicyButton), 9);
        Labeled(lok, SceneKit.Button("GameShareButton", list, settings.ClickedOnShareApp), 7);
        Labeled(lok, SceneKit.Button("GameMoreAppsButton", list, settings.ClickedOnMoreApps), 8);
        Labeled(lok, SceneKit.Button("GameRateButton", list, settings.ClickedOnRate), 6);
        Labeled(lok, SceneKit.Button("GameGalleryButton", list, podesi.RunNewScene), 2);
        settings.toggleButtonOn = new Sprite();
        settings.toggleButtonOff = new Sprite();
        settings.noInternetDialog = SceneKit.Make("NoInternetDialogGame", null, typeof(RectTransform));
        var noNet = SceneKit.Make("NoInternetPopup", settings.noInternetDialog.transform, typeof(RectTransform), typeof(Image));
        SceneKit.Text("NoInternetText", noNet.transform, lok, 17);
        // The OK button hides only the popup; NoInternetDialogGame itself stays active.
        Labeled(lok, SceneKit.Button("GameNoInternetOkButton", noNet.transform, () => noNet.SetActive(false)), 44);
        noNet.SetActive(false);

        // ScreenController; its child is the full-screen way back from the preview.
        var sc = SceneKit.Make("ScreenController", null, typeof(ScreenController));
        var screen = sc.GetComponent<ScreenController>();
        // Shares its handler with SettingsPreviewButton and starts hidden.
        screen.previewBackButton = SceneKit.Button("PreviewBackButton", sc.transform, settings.ClickedOnPreviewButton).gameObject;
        screen.previewBackButton.SetActive(false);

        // HudCanvas: child 0 the menu with the four buttons the preview hides, child 1 the HUD bar.
        var hud = SceneKit.Make("HudCanvas", null, typeof(RectTransform), typeof(Canvas));
        // HudMenu is HudCanvas's child 0 and HudBar its child 1.
        var menu = SceneKit.Make("HudMenu", hud.transform, typeof(RectTransform), typeof(HamburgerMenuGamePlay)).GetComponent<HamburgerMenuGamePlay>();
        menu.settingsPanel = panel;
        Labeled(lok, SceneKit.Button("MenuButton", menu.transform, menu.ClickedOnHamburger), 52);
        Labeled(lok, SceneKit.Button("HintButton", menu.transform, puzzle.SetHelp), 21);
        Labeled(lok, SceneKit.Button("PreviewButton", menu.transform, screen.ClickedOnPreview), 24);
        Labeled(lok, SceneKit.Button("BackgroundButton", menu.transform, podesi.KlinutoNaBackground), 25);
        var bar = SceneKit.Make("HudBar", hud.transform, typeof(RectTransform)).transform;
        screen.cornersButton = Labeled(lok, SceneKit.Button("CornersButton", bar, screen.ClickedOnCornersButton), 22).gameObject;
        screen.edgesButton = Labeled(lok, SceneKit.Button("EdgesButton", bar, screen.ClickedOnEdgesButton), 23).gameObject;
        Labeled(lok, SceneKit.Button("ResetButton", bar, podesi.KliknutoNaReset), 26);
        Labeled(lok, SceneKit.Button("SaveButton", bar, podesi.SaveGame), 15);

        // Hidden only after all its buttons exist, so none of them can be found or clicked until
        // the panel is shown.
        panel.SetActive(false);
    }

    /// <summary>
    /// Every label is named Label, so the parser's descriptions repeat; entries differ only by
    /// transform and XML index.
    /// </summary>
    static Button Labeled(xmlParser lok, Button b, int xmlIndex)
    {
        SceneKit.Text("Label", b.transform, lok, xmlIndex);
        return b;
    }
}
