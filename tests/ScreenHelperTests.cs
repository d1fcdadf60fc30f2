using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 15 (screen helpers), 17 (phone picture).
public class ScreenHelperTests : GameTest
{
    static T Add<T>(string name, params Type[] more) where T : Component
    {
        var types = new Type[more.Length + 1];
        more.CopyTo(types, 0);
        types[more.Length] = typeof(T);
        return SceneKit.Make(name, null, types).GetComponent<T>();
    }

    [Fact]
    public void ScreenHelpersFollowTheScreen()
    {
        string dir = TestData.NewDir();
        Game.Setup(dir);
        Game.Boot();
        foreach (string f in new[] { "/Pictures", "/Thumbs", "/Licence" })
        {
            Assert.True(Directory.Exists(dir + Podesavanja.ime_foldera + f));
        }
        Assert.Equal(new Vector3(-2.8125f, -5f, -10f), Podesavanja.Donje_Levo_Cose);
        Assert.Equal(new Vector3(2.8125f, 5f, -10f), Podesavanja.Gornje_Desno_Cose);
        Assert.Equal(new Vector3(-2.8125f, 5f, 0f), Podesavanja.Gornje_Levo_Cose);

        var cam = Camera.main;
        Add<zalepiLevo>("PinLeft").GlavnaKameran = cam;
        Add<zalepiDesno>("PinRight").GlavnaKameran = cam;
        Add<zalepiLevoSideMenu>("PinMenu").GlavnaKameran = cam;
        Add<zalepiLevoSideMenuDugmice>("PinMenuButtons").GlavnaKameran = cam;
        var fit = Add<BoxColiderSizeFitter>("Fit", typeof(RectTransform), typeof(BoxCollider));
        var banner = Add<BoxColiderSizeFitterBanner>("Banner", typeof(RectTransform), typeof(BoxCollider));
        ((RectTransform)fit.transform).sizeDelta = new Vector2(300f, 80f);
        ((RectTransform)banner.transform).sizeDelta = new Vector2(300f, 80f);
        var loader = Add<RotateLoader>("Spinner");
        var fade = Add<RotateSceneLoader>("Fade", typeof(SpriteRenderer));
        var granica = Add<Granica>("Granica");
        granica.transform.position = new Vector3(1f, 2f, 3f);
        Game.Frame();
        Screen.SetResolution(1200, 1920, false);
        Game.Run(3f);

        Assert.Equal(-2.0125f, GameObject.Find("PinLeft").transform.position.x, 4);
        Assert.Equal(2.0125f, GameObject.Find("PinRight").transform.position.x, 4);
        Assert.Equal(-1.8125f, GameObject.Find("PinMenu").transform.position.x, 4);
        Assert.Equal(-2.6125f, GameObject.Find("PinMenuButtons").transform.position.x, 4);
        Assert.Equal(300f, fit.GetComponent<BoxCollider>().size.x);
        Assert.Equal(150f, banner.GetComponent<BoxCollider>().center.x);
        Assert.InRange(loader.transform.eulerAngles.z, 140f, 160f);
        float alpha = fade.GetComponent<SpriteRenderer>().color.a;
        Assert.InRange(alpha, 0.19f, 1f);
        Assert.Equal(new Vector3(1f, 2f, 3f), granica.transform.position);
        Assert.Equal(new Vector2(1200f, 1920f), Resize.ScreenSize);
    }

    [Fact]
    public void AspectRatioBandsSetTheGalleryLayout()
    {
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
            Game.Setup(TestData.NewDir(), b.w, b.h);
            Game.Boot();
            Assert.Equal(b.r, Podesavanja.myAspectRatio);
            Assert.Equal(b.scale, Podesavanja.puzzleScaleSize);
            Assert.Equal(b.spacing, LoaderSlicica.Loader.puzzleHolder.GetComponent<GridLayoutGroup>().spacing.x);
        }
    }

    [Fact]
    public void PhonePictureIsLoadedAndPlayed()
    {
        string dir = TestData.NewDir();
        string path = Path.Combine(dir, "phone.jpg");
        var tex = new Texture2D(1000, 500);
        File.WriteAllBytes(path, tex.EncodeToJPG());
        Game.Setup(dir);
        Game.Boot();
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
        Assert.Same(Postavi.teks, Puzzle.IMG);
    }
}
