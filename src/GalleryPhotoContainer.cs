/*
 * Drives the screen shown after a puzzle is finished. On enable it loads the finished picture,
 * marks that puzzle finished through LoaderSlicica, and sizes the background and next button for
 * the current aspect ratio. Button handlers either load another scene or go through an
 * interstitial ad. The static nextFunction records whether the wallpaper action or the next puzzle
 * was requested, so the native interstitial's Install and Tap to continue handlers can resume that
 * action. A static click counter feeds CheckRateStatus, which may show a rate dialog instead of
 * the ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class GalleryPhotoContainer : MonoBehaviour
{

    public Image gallerySetPhoto;

    public GameObject YellowBackground;
    public GameObject NextButton;
    public GameObject NativeFullScreenObject;
    public GameObject RateDialog;

    /// <summary>
    /// Static, so the value survives scene loads and can be read by ClickedOnInstall and
    /// ClickedOnTapToContinue after the ad.
    /// </summary>
    public static string nextFunction = string.Empty;

    /// <summary>
    /// Counts next-game clicks for the whole app session, since it is static and nothing here
    /// resets it.
    /// </summary>
    private static int numberOfSessionInGameplay = 0;

    private void OnEnable()
    {
        UcitajSliku();

        float width = 0;
        // The height stays 1495 for every aspect ratio; only the widths and the button sizes
        // change. For example, _1_2 gives a 900 x 1495 background, a 925 x 160 sprite part and a
        // 430 x 160 text part.
        float height = 1495;

        float playButtonWidthSpritePart = 0;
        float playButtonHeightSpritePart = 0;
        float playButtonWidthTextPart = 0;
        float playButtonHeightTextPart = 0;
        float playButtonPosYTextPart = 0;

        if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
        {
            width = 900f;

            playButtonHeightSpritePart = 160f;        //za 9:18            
            playButtonWidthSpritePart = 925f;
            playButtonPosYTextPart = 124f;
            playButtonWidthTextPart = 430f;
            playButtonHeightTextPart = 160f;
        }
        else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
        {
            width = 1400f;                    

            playButtonHeightSpritePart = 180f;
            playButtonWidthSpritePart = 1500f;
            playButtonPosYTextPart = 124f;
            playButtonWidthTextPart = 700f;
            playButtonHeightTextPart = 180f;
        }
        else
            {
            width = 1048f;

            playButtonHeightSpritePart = 180f;                 //za 9:16
            playButtonWidthSpritePart = 1100f;
            playButtonPosYTextPart = 124f;
            playButtonWidthTextPart = 500f;
            playButtonHeightTextPart = 180f;
        }

        YellowBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        NextButton.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(playButtonWidthSpritePart, playButtonHeightSpritePart);
        NextButton.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(playButtonWidthTextPart, playButtonHeightTextPart);

        // Child 1 of NextButton is its text part; every branch lifts it to y = 124.
        NextButton.transform.GetChild(1).localPosition = new Vector3(0, playButtonPosYTextPart, 0);            //provereno update lokalnih pozicija
    }

    void UcitajSliku()
    {
        Sprite slicicaIzBlob = new Sprite();

        // The picture index comes from the PlayerPrefs key "NazivSlike" as a string, with "1" as
        // the default; int.Parse throws if the string is not numeric.
        int nazivIzStorage = int.Parse(PlayerPrefs.GetString("NazivSlike", "1"));

        // Indices below 6 load the bundled texture from Resources, and higher indices load a
        // downloaded JPG under persistentDataPath. If neither applies, the empty sprite created
        // above is kept.
        if (nazivIzStorage < 6)        //Building Images
        {
            Texture2D pomTextura = Resources.Load("PuzlleImages/LargeImages/" + "slika" + nazivIzStorage) as Texture2D;            
            // The sprite takes a 512 x 512 region starting at the texture's lower-left corner,
            // with its pivot in the centre.
            slicicaIzBlob = Sprite.Create(pomTextura, new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f));

        }
        else if (File.Exists(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/" + "pic_" + nazivIzStorage + ".jpg"))         //downloaded images
        {
            Debug.Log("POSTOJI SLIKA SA INDEKSOM: " + nazivIzStorage);

            string path = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/" + "pic_" + nazivIzStorage + ".jpg";
            Texture2D pomTextura = LoadJPG(path);
            slicicaIzBlob = Sprite.Create(pomTextura, new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f));
        }

        //Puzzle Save Point - zbog progress bara!!!
        LoaderSlicica.listOfPuzzles[nazivIzStorage]._puzzleFinished = true;
        // Saves the finished flag set above before SetFinishedPuzzles runs below.
        LoaderSlicica.Loader.SaveAllToPlayerPrefs();

        gallerySetPhoto.sprite = slicicaIzBlob;

        LoaderSlicica.Loader.SetFinishedPuzzles();

        Debug.Log("UCITAO SLIKU");
    }

    public static Texture2D LoadJPG(string filePath)                                   //UCitava sliku sa PersistentDataPath-a
    {
        Texture2D texture = null;

        // Returns null when the file does not exist.
        if (System.IO.File.Exists(filePath))
        {
            byte[] data = System.IO.File.ReadAllBytes(filePath);
            // The 2 x 2 size is only a starting size; LoadImage replaces it with the dimensions of
            // the decoded image.
            texture = new Texture2D(2, 2);          //Moguce da bude promenu velicine teksture na disku      
            texture.LoadImage(data);
        }
        return texture;
    }

    public void ClickedOnSetAsWallpaperButton()
    {
        Debug.Log("IMA REKALME: " + Komunikacija._instance.hasAds);

        Transform clickedButton = this.gameObject.transform.GetChild(2);
        // The coroutine is started by name, so this string must match ShowButtonPressedState
        // exactly.
        StartCoroutine("ShowButtonPressedState", clickedButton);

        nextFunction = "setAsWallpaper";

        // Online, the wallpaper action is left to the ad flow, and nextFunction tells the native
        // interstitial handlers what to resume. Offline, it runs straight away.
        if (Podesavanja.IsOnline())
        {
            Komunikacija._instance.ShowInterstitialAd("set_as_wallpaper", 
                "SetAsWallpaper",
                "zadnjiEkran");
        }
        else
        {
            PodesiScenu.instanca.KliknutoNaSetAsWallpaper();
        }
    }

    public void ClickedOnShareButton()
    {
        Transform clickedButton = this.gameObject.transform.GetChild(0).GetChild(0).GetChild(4);
        StartCoroutine("ShowButtonPressedState", clickedButton);

        int nazivIzStorage = int.Parse(PlayerPrefs.GetString("NazivSlike", "1"));
        // Builds the same pic_<index>.jpg path under persistentDataPath that UcitajSliku uses for
        // downloaded images.
        string path = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/" + "pic_" + nazivIzStorage + ".jpg";
        Komunikacija._instance.ShareImage(path);
    }

    public void ClickedOnHomeOptionButton()
    {

        // The static flags and the puzzle holder are set before LoadScene replaces the current
        // scene.
        LoaderSlicica.homeButtonClicked = true;
        PodesiScenu.nextGamePressed = false;

        Transform clickedButton = this.gameObject.transform.GetChild(0).GetChild(0).GetChild(2);
        StartCoroutine("ShowButtonPressedState", clickedButton);

        LoaderSlicica.Loader.holderForPuzzleHolder.transform.GetChild(0).gameObject.SetActive(true);

        LoaderSlicica.Loader.puzzleHolder.SetActive(true);

        SceneManager.LoadScene("02. GalleryPage");
    }

    public void ClickedOnPlayAgainButton()
    {
        Transform clickedButton = this.gameObject.transform.GetChild(0).GetChild(0).GetChild(3);
        StartCoroutine("ShowButtonPressedState", clickedButton);

        PodesiScenu.instanca.audioSrc.PlaySoundEfect(PodesiScenu.instanca.mEffect, 0);

        SceneManager.LoadScene("03. GamePage");
    }

    public void ClickedOnNextGameButton()
    {
        Transform clickedButton = this.gameObject.transform.GetChild(3).GetChild(1);

        // Increments the static counter before passing it, so the first click passes 1, the second
        // passes 2, and so on.
        bool showCommercial = CheckRateStatus(++numberOfSessionInGameplay);
        Debug.Log("POZOVI REKLAME showCommercial: " + showCommercial);

        // If CheckRateStatus opened the rate dialog instead, nothing more happens on this click.
        if (showCommercial)
        {
            if (Podesavanja.IsOnline())
            {
                nextFunction = "nextPuzzle";
                Komunikacija._instance.ShowInterstitialAd("play_next_puzzle", 
                    "NextGame",
                    "zadnjiEkran");
            }
            else
            {
                PodesiScenu.instanca.KliknutoNaNextButton();                        //obradi situaciju kada je offline
            }          
        }
    }

    /// Efekat tamnjenja dugmica sa koorutinom    
    private IEnumerator ShowButtonPressedState(Transform clickedGameObject)
    {
        // Darkens the Image on the first child to 75% grey for half a second, then sets it back to
        // full white.
        float colorValue = 0.75f;
        clickedGameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(colorValue, colorValue, colorValue, 1);

        yield return new WaitForSeconds(.5f);
        colorValue = 1f;

        clickedGameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(colorValue, colorValue, colorValue, 1);
    }


    #region Native interstitial 

    public void ShowNativeInterstitial()
    {
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void ClickedOnInstall()
    {
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(false);

        if (nextFunction == "setAsWallpaper")
        {
            PodesiScenu.instanca.KliknutoNaSetAsWallpaper();
        }
        else if (nextFunction == "nextPuzzle")
        {
            PodesiScenu.instanca.KliknutoNaNextButton();
        }
    }


    public void ClickedOnTapToContinue()
    {
        // Unlike ClickedOnInstall, this also reports the interstitial as closed before resuming
        // the stored action.
        Komunikacija._instance.InterstitialClosed(string.Empty);     //Dodatni event za test mrezu - event: interstitial closed
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(false);

        if (nextFunction == "setAsWallpaper")
        {
            PodesiScenu.instanca.KliknutoNaSetAsWallpaper();
        }
        else if (nextFunction == "nextPuzzle")
        {
            PodesiScenu.instanca.KliknutoNaNextButton();
        }
    }

    public void HideNativeLastScreen()
    {
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(false);
    }


    #endregion



    private bool CheckRateStatus(int numberOfSessionInGameplay)
    {
        // Starts by assuming the ad should show; only the rate-dialog branch changes it to false.
        bool showCommercial = true;

        bool savedStatus = false;
        if (PlayerPrefs.HasKey("Rated"))
        {
            savedStatus = PlayerPrefsX.GetBool("Rated");
        }

        // Reloads the saved shown flag into Podesavanja.rateDialogShown, so it persists across app
        // restarts.
        if (PlayerPrefs.HasKey("RatedDialogShown"))
        {
            Podesavanja.rateDialogShown = PlayerPrefsX.GetBool("RatedDialogShown");
        }


        if (savedStatus == false && Podesavanja.IsOnline())
        {
            // For example, with no saved rating and while online, the 2nd click opens the rate
            // dialog if it was never shown and returns false. The 1st and 3rd clicks, and later
            // even clicks, return true.
            if (numberOfSessionInGameplay % 2 == 0)
            {
                if (!Podesavanja.rateDialogShown)
                {
                    showCommercial = false;
                    Komunikacija._instance.LogOnFirebase("Rate_Google_Play_dijalog");

                    RateDialog.SetActive(true);
                    Podesavanja.rateDialogShown = true;
                    // Saves the flag, so the dialog appears at most once unless the saved key is
                    // cleared.
                    PlayerPrefsX.SetBool("RatedDialogShown", true);
                }
            }
        }

        return showCommercial;
    }

}
