/*
 * Holds the game's shared settings as static fields and fills some of them at startup. Awake, run
 * by Unity when the object loads, reads three on/off flags from PlayerPrefs (storing a default on
 * first run), sets the frame-rate target and turns the screen corners into world points with the
 * main camera. SetAspectRatio sorts the screen by its height-to-width ratio and, only in the
 * gallery scene, writes layout sizes and positions for that screen class into static fields and
 * the gallery grid. CreateFoldersAndCheckForUpdate builds the folder tree under the persistent
 * data path and writes jsonVersion to a file when imaUpdate is set. Other code reads and writes
 * the static fields directly, so they keep their values for the whole session.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Podesavanja : MonoBehaviour {



    //opcije
    public static bool telefon = false;
    public static int varijanta_aspect_ratia = 1;
    /// <summary>
    /// Written as text into Credits.txt in the licence folder by CreateFoldersAndCheckForUpdate,
    /// but only when imaUpdate is true.
    /// </summary>
    public static int jsonVersion;

    //moji aspect ratio-i
    public enum AspecRatio { _9_16, _9_15, _10_16, _10_15, _3_4, _1_2 };
    /// <summary>
    /// Until SetAspectRatio runs this holds the enum's default, the first member _9_16.
    /// </summary>
    public static AspecRatio myAspectRatio;

    public const string FLURR_API_token = "YOUR_FLURRY_API_TOKEN";
    public const string flurry_id = "YOUR_FLURRY_API_KEY";

    /// <summary>
    /// Runs once when the object loads, so the flags and corner points are ready before other
    /// scripts read them in Start.
    /// </summary>
    void Awake()
    {
        //target frame rate - na 300 je odlicno
        Application.targetFrameRate = 300;
        //ucitavanja
        //ucitaj da li ima zvuk ili nema
        if (!PlayerPrefs.HasKey("sound_on"))
        {
            // On first run the key is written as 1, so sound starts on and later launches take the
            // else branch.
            PlayerPrefs.SetInt("sound_on", 1);
            sound_on = true;
        }
        else
        {
            // This branch runs only when the key exists, so the default argument 1 passed to
            // GetInt is never the value returned.
            if (PlayerPrefs.GetInt("sound_on", 1) == 1)
            {
                sound_on = true;
            }
            else
            {
                sound_on = false;
            }
        }
        //ucitaj da li su notification ukljucene ili ne
        if (!PlayerPrefs.HasKey("notifications_on"))
        {
            // Same pattern as sound: a missing key is stored as 1 and the flag starts on.
            PlayerPrefs.SetInt("notifications_on", 1);
            notifications_on = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("notifications_on", 1) == 1)
            {
                notifications_on = true;
            }
            else
            {
                notifications_on = false;
            }
        }
        //ucitaj da li su widgets ukljenuci ili ne
        if (!PlayerPrefs.HasKey("widget_on"))
        {
            // Unlike the other two flags, widget starts off: a missing key is stored as 0.
            PlayerPrefs.SetInt("widget_on", 0);
            widget_on = false;
        }
        else
        {
            // Reached only when the key exists, so the default 1 here does not decide the result;
            // a stored 0 gives false.
            if (PlayerPrefs.GetInt("widget_on", 1) == 1)
            {
                widget_on = true;
            }
            else
            {
                widget_on = false;
            }
        }
        //podesi da je telefon android ili iphone
        telefon = true;
        //parametri za levi donji ugao ekrana
        Vector3 LevoDonjiUgao = new Vector3(0f, 0f, 0f);
        //parametri za desni gornji ugao ekrana
        Vector3 DesniGornjiUgao = new Vector3(Screen.width, Screen.height, 0f);
        //levi donji
        Donje_Levo_Cose = Camera.main.ScreenToWorldPoint(LevoDonjiUgao);
        //desni gornji
        Gornje_Desno_Cose = Camera.main.ScreenToWorldPoint(DesniGornjiUgao);
        //levi gornji
        Gornje_Levo_Cose.x = Donje_Levo_Cose.x;
        // The top-left corner is built from the x of the bottom-left point and the y of the
        // top-right point; z is left at its field value, which starts as 0.
        Gornje_Levo_Cose.y = Gornje_Desno_Cose.y;
        //desni donji
        Donje_Desno_Cose.x = Gornje_Desno_Cose.x;
        // Bottom-right takes the right edge x and the bottom edge y, so all four corners exist
        // after only two ScreenToWorldPoint calls; Camera.main must return a camera here or the
        // earlier calls throw.
        Donje_Desno_Cose.y = Donje_Levo_Cose.y;
    }

    // funkcija koja proverava da li su napravljeni odgovarajući folderi
    public static void CreateFoldersAndCheckForUpdate()
    {
        //ako ne postoji folder sa imenom ime foldera da se napravi folder
        if (!Directory.Exists(Application.persistentDataPath + ime_foldera))
        {
            // The root folder is created first because the three subfolder paths below are built
            // on top of it.
            Directory.CreateDirectory(Application.persistentDataPath + ime_foldera);
        }
        //ako ne postoji folder slike da se napravi folder
        if (!Directory.Exists(Application.persistentDataPath + ime_foldera + ime_foldera_slike))
        {
            Directory.CreateDirectory(Application.persistentDataPath + ime_foldera + ime_foldera_slike);
        }
        //ako ne postoji folder thumbs da se napravi folder
        if (!Directory.Exists(Application.persistentDataPath + ime_foldera + ime_foldera_thumbs))
        {
            Directory.CreateDirectory(Application.persistentDataPath + ime_foldera + ime_foldera_thumbs);
        }
        //ako ne postoji folder licence da se napravi folder
        if (!Directory.Exists(Application.persistentDataPath + ime_foldera + ime_foldera_licence))
        {
            Directory.CreateDirectory(Application.persistentDataPath + ime_foldera + ime_foldera_licence);
        }


        if (imaUpdate)
        {
            // The licence folder was ensured just above, so this write has a directory to go into;
            // an existing Credits.txt is replaced.
            File.WriteAllText(Application.persistentDataPath + ime_foldera + ime_foldera_licence + "/Credits.txt", jsonVersion.ToString());
        }
        

    }

    //ovo se poziva u app init ili na pauzu

    public static void SetAspectRatio()
    {
        // Screen size in pixels at the time of the call, so calling again after a resize or
        // rotation can pick a different class.
        int sirina = Screen.width;
        int visina = Screen.height;

        // The cast stops integer division; for example 1920 / 1080 gives about 1.778. A width of 0
        // gives positive infinity, which falls into the first branch.
        float odnosVisinaSirina = (float)visina / sirina;

        //odnsovisinasirina 1,777779. To je 9/16

        if (odnosVisinaSirina >= 1.84f)
        {
            // Screens at least 1.84 times as tall as wide, for example 2160 / 1080 = 2.0, are
            // grouped as _1_2.
            myAspectRatio = AspecRatio._1_2;
        }
        else if (odnosVisinaSirina > 1.71f)
        {
            // Covers ratios above 1.71 and below 1.84, such as 1.778 for 1920 by 1080.
            myAspectRatio = AspecRatio._9_16;
        }
        else if (odnosVisinaSirina > 1.61f)
        {
            // Covers ratios above 1.61 up to 1.71; 1280 / 800 = 1.6 misses this and lands in
            // _10_16.
            myAspectRatio = AspecRatio._9_15;
        }
        else if (odnosVisinaSirina > 1.51f)
        {
            // Covers ratios above 1.51 up to 1.61.
            myAspectRatio = AspecRatio._10_16;
        }
        else if (odnosVisinaSirina > 1.41f)
        {
            // Covers ratios above 1.41 up to 1.51, such as 1.5 for 1620 by 1080.
            myAspectRatio = AspecRatio._10_15;
        }
        else
        {
            // Everything up to 1.41 lands here, such as 2048 / 1536 = 1.333, and so does any
            // landscape screen, whose ratio is below 1.
            myAspectRatio = AspecRatio._3_4;
        }

        //ako je trenutna scena 02. gallery page
        string activeSceneName = SceneManager.GetActiveScene().name;
        // Layout values are only written when the gallery scene is active; in other scenes the
        // call just sets myAspectRatio.
        if (activeSceneName == "02. GalleryPage")
        {

            
            // Each branch assigns only part of the layout fields; any field a branch skips keeps
            // its initializer value or whatever an earlier call wrote, for example adImageY is set
            // only in the _1_2 branch.
            if (myAspectRatio == AspecRatio._3_4)
            {
               
                //promeni left right top i bootom:

                LoaderSlicica.Loader.puzzleHolder.transform.GetComponent<GridLayoutGroup>().spacing = new Vector2(390f, 390f);
                //tekstovi

                puzzleScaleSize = 1.3f;

                //menjaj topImage
                TopImageWidth = 1486f;
                // Like the other fields below, this is only stored here; the gallery's UI code has
                // to read it after this call for it to take effect.
                TopImageHeight = 750f;

                GameLogoPosY = -70f;

                LogoTextPosY = -320f;
                LogoTextWidth = 1336f;
                LogoTextHeight = 150f;

                bodyTextPosY = -480f;
                bodyTextWidth = 1330f;
                bodyTextHeight = 120f;

                left = -160;
                top = 140;
                right = 960;
                bottom = -140;

                // The ad icon, info icon and install button sit near the left, top, right and
                // bottom values set just above, each a few units inside them.
                adIconX = -152;
                adIconY = 128;
                infoIconX = 952;
                infoIconY = 128;
                installButtonX = 952;
                installButtonY = -128;


                // adImageX, adHeaderSizeX, fontSizeForHeader and adContentSizeX are set in this
                // branch and not in the final else, so a later else-branch call keeps these
                // values.
                adImageX = -50;
                adImageSize = 350;
                adHeaderX = 632.5f;
                adHeaderY = 119f;
                adHeaderSizeX = 900f;

                fontSizeForHeader = 60;

                adContentX = 562f;

                adContentSizeX = 750f;
                fontSizeForContent = 40;


				// All four WiFi elements share one x value in every branch: 400 here, 250 for _1_2
				// and 280 otherwise.
				WiFiHeaderPositionX = 400f;
				WiFiIconPositionX = 400f;
				WiFiBodyPositionX = 400f;
				WiFiButtonPositionX = 400f;

            }
            else if (myAspectRatio == AspecRatio._1_2)
            {

                //postavi manji puzzle scale
                puzzleScaleSize = 0.8f;

                //promeni left right top i bootom:
                LoaderSlicica.Loader.puzzleHolder.transform.GetComponent<GridLayoutGroup>().spacing = new Vector2(130f, 130f);


                // The _1_2 class uses smaller widths than the 3:4 class (950 against 1486) and a
                // puzzle scale of 0.8.
                TopImageWidth = 950f;
                TopImageHeight = 500f;

                GameLogoPosY = 80f;

                LogoTextPosY = -170f;
                LogoTextWidth = 920f;
                LogoTextHeight = 175f;

                bodyTextPosY = -350f;
                bodyTextWidth = 920f;
                bodyTextHeight = 160f;

                // These four edges are a tighter set than the 3:4 ones.
                left = -35;
                top = 35;
                right = 725;
                bottom = -100;

                adIconX = -28;
                adIconY = 25;
                infoIconX = 717;
                infoIconY = 25;
                installButtonX = 717;
                installButtonY = -88;


                // Only this branch sets adImageY and adContentSizeY; the other branches leave them
                // as they were.
                adImageX = 50;
                adImageY = -50;
                adImageSize = 250;
                adHeaderX = 555f;
                adHeaderY = 100f;

                adContentX = 555f;
                // Overwrites the initializer value 155 with 175.
                adContentSizeY = 175f;
                fontSizeForContent = 36;

                WiFiHeaderPositionX = 250f;
                WiFiIconPositionX = 250f;
                WiFiBodyPositionX = 250f;
                WiFiButtonPositionX = 250f;
            }
            else //9:16
            {
                //promeni left right top i bootom:
                LoaderSlicica.Loader.puzzleHolder.transform.GetComponent<GridLayoutGroup>().constraintCount = 2;
                // The final else serves _9_16, _9_15, _10_16 and _10_15 alike, so those four
                // classes share one layout, and only this branch fixes the grid to a constraint
                // count of 2.
                LoaderSlicica.Loader.puzzleHolder.transform.GetComponent<GridLayoutGroup>().spacing = new Vector2(200f, 200f);
                //tekstovi
                puzzleScaleSize = 0.95f;

                // Values for the tall-phone group sit between the 3:4 and _1_2 values.
                TopImageWidth = 1090f;
                TopImageHeight = 550f;

                GameLogoPosY = 80f;

                LogoTextPosY = -170f;
                LogoTextWidth = 1090f;
                LogoTextHeight = 150f;

                bodyTextPosY = -350f;
                bodyTextWidth = 1090f;
                bodyTextHeight = 160f;

                // Edges for the shared tall-phone layout.
                left = -75;
                top = 60;
                right = 670;
                bottom = -60;

                adIconX = -68;
                adIconY = 50;
                infoIconX = 662;
                infoIconY = 50;
                installButtonX = 662;
                installButtonY = -50;


                // adImageX is not set here, so it keeps its last value, 0 if no other branch ran
                // before.
                adImageSize = 300;
                adHeaderX = 500f;
                adHeaderY = 129f;

                adContentX = 489f;
                // Only this branch resets adContentY; the other branches keep the initializer
                // value -40 or an earlier value.
                adContentY = 0;

                WiFiHeaderPositionX = 280f;
                WiFiIconPositionX = 280f;
                WiFiBodyPositionX = 280f;
                WiFiButtonPositionX = 280f;
            }
        }
    }

    //sharing promenljive koje zivotare za svaki session
    public static string shareImagePath = Application.persistentDataPath + ime_foldera + ime_foldera_licence + "/default_share_image.jpg";
    /// <summary>
    /// Starts empty for each session.
    /// </summary>
    public static string puzzlePrice = string.Empty;

    //ovo ide na podesavanja
    public static string requestUrl = "https://api-metrics.flurry.com/public/v1/data/appEvent/all/app/event?metrics=occurrences&sort=occurrences|desc&dateTime=2017-01-01/2018-04-04&filters=app|apiKey-in[YOUR_FLURRY_API_KEY]";

    //link za skidanje novog json-a
    public static string linkZaJson = "https://content.example/puzzles/photos.txt";

    //nizovi linkova za slike
    public static string[] urlMaleSlikeArray = new string[]{ "https://images.example/s256/1.jpg","https://images.example/s256/2.jpg","https://images.example/s256/3.jpg","https://images.example/s256/4.jpg","https://images.example/s256/5.jpg","https://images.example/s256/6.jpg" };
    /// <summary>
    /// Paired with urlMaleSlikeArray entry by entry: both hold six entries whose paths differ only
    /// in the size part.
    /// </summary>
    public static string[] urlVelikeSlikeArray = new string[]{"https://images.example/s512/1.jpg","https://images.example/s512/2.jpg","https://images.example/s512/3.jpg","https://images.example/s512/4.jpg","https://images.example/s512/5.jpg","https://images.example/s512/6.jpg"};

    //Promenljive Player Prefs
    public static bool sound_on = true;
    public static bool notifications_on = true;
    /// <summary>
    /// Field defaults match what Awake stores on first run, and Awake overwrites all three.
    /// </summary>
    public static bool widget_on = false;

    //lokalni player preff
    public static bool firstTimeInApp = true;
    public static bool rateDialogShown = false;

    //promenljive za skidanje assetstore-a
    public static int broj_skinutih_slika = 0;
    /// <summary>
    /// Download counters and completion flags that download code shares through these statics.
    /// </summary>
    public static int ukupan_broj_slika_za_download = 102;
    public static bool zavrseno_skidanje_malih_slicica = false;
    public static bool zavrseno_skidanjeVelikih = false;
    public static bool ima_net = false;

    //promenljive za dimenzije slagalica -lokalno
    public static int dimenzija_01 = 2;
    public static int dimenzija_02 = 3;
    public static int dimenzija_03 = 4;
    public static int dimenzija_04 = 5;
    public static int dimenzija_05 = 6;
    public static int dimenzija_06 = 8;
    public static int dimenzija_07 = 9;
    public static int dimenzija_08 = 10;



    //flagovi
    public static bool imaFacebook = false;
    public static bool imaTwitter = false;
    public static bool imaVK = false;
    public static bool imaVideo = false;
    public static float bannerHeight = 0f;
    public static float bannerHeightFacebook = 1800f;
    public static bool postojiPonuda = false;
    public static bool facebookBanner = false;
    public static bool adMobBanner = false;

    public static bool ucitanBaner = false;


    /// <summary>
    /// Gates the Credits.txt write in CreateFoldersAndCheckForUpdate.
    /// </summary>
    public static bool imaUpdate = false;

    //pejdzove
    public static bool kilknutoNaBack = false;

    //GalleryPage UI Elementi promenljive

    //UI Elementi hendling

    public static float TopImageWidth = 0f;
    public static float TopImageHeight = 0f;

    public static float GameLogoPosY = 0f;
    /// <summary>
    /// Width and height of the game logo are fixed here; SetAspectRatio changes only its y
    /// position.
    /// </summary>
    public static float GameLogoWidth = 221;
    public static float GameLogoHeight = 255.5f;

    public static float LogoTextPosY = 0f;
    public static float LogoTextWidth = 0f;
    public static float LogoTextHeight = 0f;

    public static float bodyTextPosY = 0f;
    public static float bodyTextWidth = 0f;
    public static float bodyTextHeight = 0f;

    public static int left = 0;
    public static int top = 0;
    public static int right = 0;
    public static int bottom = 0;

    //advertising parts
    public static int adIconX = 0;
    public static int adIconY = 0;
    public static int infoIconX = 0;
    public static int infoIconY = 0;
    public static int installButtonX = 0;
    public static int installButtonY = 0;

    //fields for facebook and admob
    public static int adImageX = 0;
    public static int adImageY = 0;
    public static int adImageSize = 0;
    public static float adHeaderX = 0;
    public static float adHeaderY = 0;
    /// <summary>
    /// Default used in every screen class except 3:4, which sets 900.
    /// </summary>
    public static float adHeaderSizeX = 620f;
    public static float adHeaderSizeY = 116f;

    /// <summary>
    /// Overwritten only by the 3:4 branch of SetAspectRatio, to 60.
    /// </summary>
    public static int fontSizeForHeader = 42;

    public static float adContentX = 0;
    public static float adContentY = -40f;

    /// <summary>
    /// 3:4 sets 750; other classes keep 600.
    /// </summary>
    public static float adContentSizeX = 600f;
    public static float adContentSizeY = 155f;

    /// <summary>
    /// Changed to 40 for 3:4 and 36 for _1_2; the tall-phone layout keeps 34.
    /// </summary>
    public static int fontSizeForContent = 34;

    //wifi notification youtube


    public static float WiFiHeaderPositionX = 0f;
    public static float WiFiIconPositionX = 0f;
    public static float WiFiBodyPositionX = 0f;
    public static float WiFiButtonPositionX = 0f;

    //credits
    public static string musicCredits = "\n\n" + "Music:\n"
     + "Meditation Impromptu 01\n"
    + "by Kevin MacLeod\n"
    + "(http://incompetech.com/)\n"
    + "CC Attribution 3.0 Unported \n"
    + "(https://creativecommons.org/licenses/by/3.0/)\n\n";

    //imena foldera i fajlova
    public const string ime_foldera = "/Puzzles";
    /// <summary>
    /// Unlike ime_foldera and ime_foldera_licence these two are plain static strings, so code can
    /// change them at runtime.
    /// </summary>
    public static string ime_foldera_thumbs = "/Thumbs";
    public static string ime_foldera_slike = "/Pictures";
    public const string ime_foldera_licence = "/Licence";

    //Podesavanja za linkove
    public static string AwesomeJigsawPuzzlesLink = "com.awesomejigsawpuzzles.logicpuzzles";
    /// <summary>
    /// Plain strings that are only stored here.
    /// </summary>
    public static string FreeJigsawPuzzlesLink = "com.freejiigsawpuzzles.puzzlegames";
    public static string RealJigsawPuzzlesLink = "com.realjigsawpuzzles.puzzlegames";
    public static string JigsawPuzzlesMagicLink = "com.jigsawpuzzlesmagic.puzzlegames";

    //ovo se promenjva na osnovu resolucije ekrana na telefonu
    public static float puzzleScaleSize = 0f;




    //kod koji proverava da li je telefon prikljucen na internet ili ne
    public static bool IsOnline()
    {
        // Counts the device as online when it reports either mobile data or a local network;
        // NotReachable gives false.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// All four stay at the origin until Awake fills them from the main camera, so code must not
    /// read them earlier.
    /// </summary>
    public static Vector3 Donje_Levo_Cose = new Vector3(0, 0, 0);
    public static Vector3 Gornje_Desno_Cose = new Vector3(0, 0, 0);
    public static Vector3 Gornje_Levo_Cose = new Vector3(0, 0, 0);
    public static Vector3 Donje_Desno_Cose = new Vector3(0, 0, 0);


}
