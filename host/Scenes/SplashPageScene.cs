using UnityEngine;
using UnityEngine.UI;

// "01. SplashPage": the objects kept for the whole run (the activity bridge, the music, the resize
// and piece trackers), the camera, the title text and a spinner.
public static class SplashPageScene
{
    public static void Build()
    {
        MakeCamera();
        Kept(true);

        var lok = SceneKit.Make("Localization", null, typeof(xmlParser)).GetComponent<xmlParser>();
        lok.RoundFont = new Font();
        lok.RoundFontMaterijal = new Material();
        lok.texts = new xmlParser.TextElementList();
        SceneKit.Text("Title", null, lok, 0);

        SceneKit.Make("SceneLoader", null, typeof(SpriteRenderer), typeof(RotateSceneLoader));
    }

    public static GameObject MakeCamera()
    {
        var cam = SceneKit.Make("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    // Made once, in the first scene that needs them; they keep themselves (DontDestroyOnLoad).
    // The gallery needs only the bridge and the music (trackers false).
    public static void Kept(bool trackers)
    {
        if (GameObject.Find("Komunikacija") == null)
        {
            SceneKit.Make("Komunikacija", null, typeof(Komunikacija));
        }
        if (GameObject.Find("AudioHolder") == null)
        {
            var audio = SceneKit.Make("AudioHolder", null, typeof(AudioSource), typeof(AudioScript)).GetComponent<AudioScript>();
            audio.backgroundMusic = new AudioClip();
            audio.efekti = new[] { new AudioClip(), new AudioClip() };
        }
        if (trackers && GameObject.Find("Resize") == null)
        {
            SceneKit.Make("Resize", null, typeof(Resize));
        }
        if (trackers && GameObject.Find("BrojKomada") == null)
        {
            SceneKit.Make("BrojKomada", null, typeof(BrojKomada));
        }
    }
}
