/*
 * Exercises small components one at a time, most of them built by hand with SceneKit.Make after a
 * normal boot: the Arabic text fixers for TextMesh and GUIText, the row of cubes Dodaj builds and
 * its dragging, the sorting-order and visibility changes Provera makes to tiles under a
 * PuzzleListContent object, the buy dialog's scroll lock, and the order in which DialogController
 * closes dialogs on the back key. Each test calls TestData.NewDir first, so static state from
 * earlier tests is reset.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The small components (BuyDialog, DialogController, Dodaj, Provera, the Arabic text ones).
public class SmallComponentsTests : GameTest
{
    // "كتاب" shaped (kaf initial, teh medial, alef final, beh isolated) and reversed.
    const string Kitab = "\uFE8F\uFE8E\uFE98\uFEDB";

    [Fact]
    public void ArabicTextComponentsShowShapedText()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // With hinduNumbers and tashkeel left as they are, the digits come out replaced and placed
        // before the shaped word; the GuiText case below turns both off.
        var mesh = SceneKit.Make("Text3d", null, typeof(TextMesh), typeof(Fix3dTextCS));
        mesh.GetComponent<Fix3dTextCS>().text = "كتاب 12";
        var gui = SceneKit.Make("GuiText", null, typeof(GUIText), typeof(FixGUITextCS));
        gui.GetComponent<FixGUITextCS>().text = "بَيْت 3";
        // With tashkeel off the vowel marks are dropped, and with hinduNumbers off the digit 3
        // stays as typed.
        gui.GetComponent<FixGUITextCS>().tashkeel = false;
        gui.GetComponent<FixGUITextCS>().hinduNumbers = false;
        var example = SceneKit.Make("Example", null, typeof(GUIText), typeof(SetArabicTextExample));
        example.GetComponent<SetArabicTextExample>().text = "لَا";
        // One frame lets each component write its shaped text into the renderer's text field.
        Game.Frame();
        Assert.Equal("\u0661\u0662 " + Kitab, mesh.GetComponent<TextMesh>().text);
        Assert.Equal("3 \uFE96\uFEF4\uFE91", gui.GetComponent<GUIText>().text);
        // The example prints the raw text above its shaped form, which here is a single character.
        Assert.Equal("This sentence (wrong display):\nلَا\n\nWill appear correctly as:\n\uFEFB", example.GetComponent<GUIText>().text);
    }

    [Fact]
    public void DodajRowAndDrag()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        plane.name = "Plane";
        plane.transform.position = new Vector3(0f, -3f, -8f);
        var kont = SceneKit.Make("Contejner", null, typeof(Dodaj));
        SceneKit.Tap(kont, 12f, 0.5f);
        kont.transform.position = new Vector3(0f, -3f, -9f);
        // After one frame Dodaj has built five cubes, Obj0 to Obj4, as children spaced 2 apart
        // from x -4.5.
        Game.Frame();
        Assert.Equal(5, kont.transform.childCount);
        Assert.Equal(-4.5f, GameObject.Find("Obj0").transform.position.x, 4);
        Assert.Equal(3.5f, GameObject.Find("Obj4").transform.position.x, 4);

        // Dragging a cube detaches it from the container and leaves it at the drop point, checked
        // to two decimals.
        Game.Drag("Obj2", 1f, 1f);
        var cube = GameObject.Find("Obj2").transform;
        Assert.Null(cube.parent);
        Assert.Equal(1f, cube.position.x, 2);
        Assert.Equal(1f, cube.position.y, 2);

        // Dragging the container moves its remaining children with it. Obj3 goes from 1.5 to -0.5,
        // the same -2 shift, and four children are left.
        Game.Drag("Contejner", -2f, -3f);
        Assert.Equal(-2f, kont.transform.position.x, 2);
        Assert.Equal(-0.5f, GameObject.Find("Obj3").transform.position.x, 2);
        Assert.Equal(4, kont.transform.childCount);
    }

    [Fact]
    public void ProveraTogglesLayersOfTheListedPictures()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // The list object's name ends in GalleryScene.broj, which is how Provera locates the tiles
        // under it.
        var list = SceneKit.Make("PuzzleListContent" + Camera.main.GetComponent<GalleryScene>().broj);
        var a = SceneKit.Make("slikaA1", list.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var b = SceneKit.Make("slikaB1", list.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var kupi = SceneKit.Make("Kupi", b.transform);
        var kupiSprite = SceneKit.Make("KupiSprite", kupi.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var provera = SceneKit.Make("Provera", null, typeof(Provera)).GetComponent<Provera>();

        // changeLayerA sets the sorting order of the slikaA tile. changeLayerB sets that of the
        // slikaB tile and of the sprite under its Kupi child.
        provera.changeLayerA(4);
        provera.changeLayerB(7);
        Assert.Equal(4, a.sortingOrder);
        Assert.Equal(7, b.sortingOrder);
        Assert.Equal(7, kupiSprite.sortingOrder);
        // RenderLayerB(0) hides the B tile and its Kupi sprite and leaves A visible;
        // RenderLayerB(1) shows them again.
        provera.RenderLayerB(0);
        Assert.False(b.enabled);
        Assert.False(kupiSprite.enabled);
        Assert.True(a.enabled);
        provera.RenderLayerB(1);
        Assert.True(b.enabled && kupiSprite.enabled);
    }

    [Fact]
    public void BuyDialogLocksScrollingWhileOpen()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        // ReturnPrice delivers the price string, which shows up unchanged in the dialog's Price
        // text.
        Game.Send("Komunikacija", "ReturnPrice", "0,99");
        // Child 1 of the canvas's first child is the gallery's scroll view.
        var scroll = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<ScrollRect>();
        // Each of the three buttons must close the dialog and re-enable scrolling, so the dialog
        // is reopened on every pass.
        foreach (string close in new[] { "UnlockButton", "RestoreButton", "CloseBuyButton" })
        {
            // SetLockedImage opens every tile at start: lock one again.
            GameObject.Find("slika49").transform.GetChild(3).gameObject.SetActive(true);
            Game.Click("Locked49");
            Assert.Equal("0,99", GameObject.Find("Price").GetComponent<Text>().text);
            Assert.False(scroll.enabled);
            Game.Click(close);
            Assert.Null(GameObject.Find("BuyDialog"));
            Assert.True(scroll.enabled);
        }
    }

    [Fact]
    public void BackClosesDialogsInDialogControllerOrder()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var d = GameObject.Find("DialogController").GetComponent<DialogController>();
        // With all four dialogs open, GetCurrentActiveDialog reports the last holder in this order
        // first.
        Transform[] holders = { d.RateDialog, d.QuitDialog, d.InternetDialog, d.BuyDialog };
        foreach (var h in holders)
        {
            h.GetChild(0).gameObject.SetActive(true);
        }
        // Walking backwards, each escape closes the dialog reported as active and the one before
        // it becomes current, until none is left.
        for (int i = holders.Length - 1; i >= 0; i--)
        {
            Assert.Same(holders[i].GetChild(0).gameObject, d.GetCurrentActiveDialog());
            Game.Key("escape");
            Assert.False(holders[i].GetChild(0).gameObject.activeSelf);
        }
        Assert.Null(d.GetCurrentActiveDialog());
    }
}
