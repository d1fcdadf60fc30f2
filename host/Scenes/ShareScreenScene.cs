/*
 * Builds the share screen's object tree in code: a camera, a localization parser with an empty
 * text list, a PodesiScenu object, and a GalleryPhotoContainer whose fields are filled with the
 * objects it drives. Each button is wired to a handler on that container or to Komunikacija, and
 * each caption is given a text index along with lok. The native ad overlay and the rate dialog are
 * built completely and then deactivated, so they start hidden until something turns them on.
 */
using UnityEngine;
using UnityEngine.UI;

// "04. ShareScreen": the solved picture with its buttons, the native ad overlay and the rate dialog.
public static class ShareScreenScene
{
    public static void Build()
    {
        SplashPageScene.MakeCamera();
        // The parser is made first because every SceneKit.Text and Labeled call below is passed
        // it.
        var lok = SceneKit.Make("Localization", null, typeof(xmlParser)).GetComponent<xmlParser>();
        lok.texts = new xmlParser.TextElementList();
        SceneKit.Make("SetSettings", null, typeof(PodesiScenu));

        var kont = SceneKit.Make("GalleryPhotoContainer", null, typeof(RectTransform), typeof(GalleryPhotoContainer));
        var gpc = kont.GetComponent<GalleryPhotoContainer>();
        var panel = SceneKit.Make("Panel", kont.transform, typeof(RectTransform));
        var content = SceneKit.Make("Content", panel.transform, typeof(RectTransform));
        gpc.YellowBackground = SceneKit.Make("YellowBackground", content.transform, typeof(RectTransform), typeof(Image));
        gpc.gallerySetPhoto = SceneKit.Make("Photo", content.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Labeled(lok, SceneKit.Button("HomeButton", content.transform, gpc.ClickedOnHomeOptionButton), 30);
        Labeled(lok, SceneKit.Button("PlayAgainButton", content.transform, gpc.ClickedOnPlayAgainButton), 29);
        Labeled(lok, SceneKit.Button("ShareButton", content.transform, gpc.ClickedOnShareButton), 7);
        SceneKit.Text("Header", kont.transform, lok, 38);
        Labeled(lok, SceneKit.Button("WallpaperButton", kont.transform, gpc.ClickedOnSetAsWallpaperButton), 31);
        var next = SceneKit.Make("NextHolder", kont.transform, typeof(RectTransform));
        SceneKit.Make("NextShadow", next.transform, typeof(RectTransform), typeof(Image));
        // NextButton is stored before the next two lines, which put its sprite and label under its
        // transform.
        gpc.NextButton = SceneKit.Button("NextButton", next.transform, gpc.ClickedOnNextGameButton).gameObject;
        SceneKit.Make("Sprite", gpc.NextButton.transform, typeof(RectTransform), typeof(Image));
        SceneKit.Text("Label", gpc.NextButton.transform, lok, 28);

        gpc.NativeFullScreenObject = SceneKit.Make("NativeFullScreen", null, typeof(RectTransform));
        var overlay = SceneKit.Make("NativeOverlay", gpc.NativeFullScreenObject.transform, typeof(RectTransform), typeof(Image));
        // Komunikacija._instance is read when the button is pressed, not at build time, and the ad
        // call runs before the container's own handler.
        SceneKit.Text("InstallLabel", SceneKit.Button("InstallButton", overlay.transform, () => { Komunikacija._instance.OpenNativeAdInterstitial(); gpc.ClickedOnInstall(); }).transform, lok, 33);
        SceneKit.Text("TapToContinueLabel", SceneKit.Button("TapToContinueButton", overlay.transform, gpc.ClickedOnTapToContinue).transform, lok, 32);
        // Only the overlay is hidden, while its NativeFullScreen parent stays active.
        overlay.SetActive(false);

        gpc.RateDialog = SceneKit.Make("RateDialog", null, typeof(RectTransform), typeof(Image));
        var rate = gpc.RateDialog;
        SceneKit.Text("RateQuestion", rate.transform, lok, 45);
        // Both dialog buttons close the dialog through the captured rate reference, and the rate
        // button calls Komunikacija first.
        SceneKit.Text("RateLabel", SceneKit.Button("RateButton", rate.transform, () => { Komunikacija._instance.Rate(); rate.SetActive(false); }).transform, lok, 6);
        SceneKit.Text("CancelLabel", SceneKit.Button("CancelButton", rate.transform, () => rate.SetActive(false)).transform, lok, 46);
        rate.SetActive(false);
    }

    // A share screen button: child 0 its icon (pressed-state tint), child 1 its label.
    static void Labeled(xmlParser lok, Button b, int xmlIndex)
    {
        // The icon is made before the label, and that order fixes their child indices.
        SceneKit.Make("Icon", b.transform, typeof(RectTransform), typeof(Image));
        SceneKit.Text("Label", b.transform, lok, xmlIndex);
    }
}
