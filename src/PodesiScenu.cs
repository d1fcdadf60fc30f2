/*
 * Drives the gallery and game scenes of a picture puzzle: it records the active scene, loads the
 * sound and effect settings from PlayerPrefs, starts background music, and turns Escape presses
 * and mouse clicks on 3D colliders into menu actions. Awake runs before OnEnable and Start, and
 * both of those read the static scene name that Awake stores. Button handlers change scene, cycle
 * the background, set a wallpaper or move on to the next picture. SaveGame first clears the
 * previous save through BrisiSve, then writes each piece's position and each parent's children to
 * PlayerPrefs and sets LoadGame to "Yes". RunNewScene sets LoadGame to "No".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using System.IO;
using ArabicSupport;
using UnityEngine.UI;
using System;

public class PodesiScenu : MonoBehaviour {

    /// <summary>
    /// Set to true only by KliknutoNaNextButton, and nothing here clears it.
    /// </summary>
    public static bool nextGamePressed = false;
    /// <summary>
    /// Static handle to the instance whose Awake ran last.
    /// </summary>
    public static PodesiScenu instanca;
    public bool bDown = false;
    private bool bSound;
    public bool mEffect;

    public Texture IMG;
    /// <summary>
    /// Set to true again on every Start.
    /// </summary>
    public static bool introScene = true;
    public bool EOpen = false;

    /// <summary>
    /// Name of the active scene. Awake stores it once, and OnEnable and Start compare it against
    /// the gallery and game page names.
    /// </summary>
    public static string scene;
    public bool exitTime = false;
    private GameObject audioObj;
    public AudioScript audioSrc;
    /// <summary>
    /// Postavi sets this after it puts a loaded picture on its object. RunNewScene clears it when
    /// the target is the gallery page.
    /// </summary>
    public static bool SetPhoneImage = false;
    private string imeObjekta = " ";
    /// <summary>
    /// Target scene for RunNewScene. KliknutoNaReset sets it to the game page unless exitTime is
    /// true.
    /// </summary>
    public string ChangeScene = " ";
    /// <summary>
    /// Current background number, kept in the range 1 to 10 by KlinutoNaBackground.
    /// </summary>
    public int brojTeksture = 1;
    /// <summary>
    /// Pointer position at press, compared with the release position in ClickOff to tell a tap from
    /// a drag.
    /// </summary>
    public Vector3 mousePocPos;
    public Vector3 mouseZavPos;
    /// <summary>
    /// When either help flag is set, SaveGame first makes hidden pieces visible and clickable again
    /// so that their positions are saved, then clears both flags.
    /// </summary>
    public bool edgesActive = false;
    public bool cornersActive = false;
    public Komunikacija communication;
    public StartMenuChooseController startController;
    public GameObject creditsScreen;
    public GameObject settingsScreen;
    public GameObject quitDialog;

    private string rez2dKamera = string.Empty;

    /// <summary>
    /// Looked up and cached on the first Escape press in the gallery page.
    /// </summary>
    public ScrollRect _scrollRect;

    void Awake()
    {
        // Awake runs before OnEnable and Start, which both branch on this name.
        scene = SceneManager.GetActiveScene().name;
        instanca = this;
        
        // Records which page was opened last under the Scena key, one of the keys BrisiSve keeps.
        if (scene == "02. GalleryPage")
        {
            PlayerPrefs.SetString("Scena", "Home");
        }
        if (scene == "03. GamePage")
        {
            PlayerPrefs.SetString("Scena", "Game");
        }
    }

    // Use this for initialization
    void Start ()
    {
        exitTime = false;
        if (PlayerPrefs.GetInt("Podesavanja",0) == 0)
        {
            bDown = false;
            if (bDown) PlayerPrefs.SetInt("Podesavanja", 1);
        }

        if (scene == "03. GamePage")
        {
            EOpen = true;
        }

        // Finds the AudioHolder object and plays background music only when its AudioSource is not
        // already playing, so a track that is playing is not restarted. bSound was already read
        // from PlayerPrefs in OnEnable, which runs before Start.
        if (audioObj == null)
        {

            audioObj = GameObject.Find("AudioHolder");
            audioSrc = audioObj.GetComponent<AudioScript>();
            if (!audioSrc.GetComponent<AudioSource>().isPlaying)
            {
                audioSrc.PlayBackGroundMusic(bSound);
            }

        }

        introScene = true;

    }

    void OnEnable() {

        // KliknutoNaSetAsWallpaper needs this Komunikacija reference.
        if (communication == null)
        {
            communication = GameObject.Find("Komunikacija").GetComponent<Komunikacija>();
        }

        // Sound and Effect are stored as strings. A missing key is written as "ON" and saved at
        // once, so the first run defaults to on. Any stored value other than "ON" means off.
        if (PlayerPrefs.HasKey("Sound")) {
            bSound = PlayerPrefs.GetString("Sound") == "ON";
        } else {
            PlayerPrefs.SetString("Sound", "ON");
            PlayerPrefs.Save();
            bSound = true;
        }

        if (PlayerPrefs.HasKey("Effect")) {
            mEffect = PlayerPrefs.GetString("Effect") == "ON";
        } else {
            PlayerPrefs.SetString("Effect", "ON");
            PlayerPrefs.Save();
            mEffect = true;
        }

        // In the gallery page this shows the first child of the puzzle holder container. It shows
        // the puzzle holder itself only while the start menu chooser is inactive, and it turns on
        // the WiFi button's collider.
        if (scene == "02. GalleryPage") {
            creditsScreen = GameObject.Find("CreditsCanvas").transform.GetChild(0).gameObject;
            if (creditsScreen != null)
            {
                Debug.Log("nije null");
            }
            else {
                Debug.Log("jeste null");
            }

            LoaderSlicica.Loader.holderForPuzzleHolder.transform.GetChild(0).gameObject.SetActive(true);
            if (!startController.gameObject.activeInHierarchy)
            {
                LoaderSlicica.Loader.puzzleHolder.SetActive(true);
            }
            LoaderSlicica.Loader.EnableColiderForWiFiButton(true);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // GetKeyUp fires once, when Escape is released. Unity also reports the Android back key as
        // Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Reads the scene name fresh. This local hides the static field of the same name.
            string scene = SceneManager.GetActiveScene().name;
            if (scene == "02. GalleryPage") {

                Debug.Log("!!!!!!!!!!!!!!!!!");

                HamburgerMenu tmpHamburgerMenu= GameObject.Find("HeaderCanvas").transform.GetChild(0).GetComponent<HamburgerMenu>();
                if (tmpHamburgerMenu != null) {
                    tmpHamburgerMenu.ClickedOnBackButton();
                }

                if (_scrollRect == null)
                {
                    // Fixed child path: Canvas, then its first child, then that child's second
                    // child.
                    _scrollRect = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<ScrollRect>();
                }

                // Scrolling is turned on again after every Escape press in the gallery.
                _scrollRect.enabled = true;


            }
            else if (scene == "03. GamePage") {
                HamburgerMenuGamePlay tmpHamburgerMenu = GameObject.Find("HudCanvas").transform.GetChild(0).GetComponent<HamburgerMenuGamePlay>();
                if (tmpHamburgerMenu != null)
                {
                    tmpHamburgerMenu.ClickedOnBackButton();
                }
            }
        }

        // Both the press and the release are raycast. ClickOn sees the object under the pointer at
        // press and ClickOff sees the object at release, and the two can differ.
        if (Input.GetMouseButtonDown(0))
        {
            string clickedObject = RaycastFunct2DCamera(Input.mousePosition);
            if (rez2dKamera != null) {
                ClickOn(clickedObject);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            string clickedObject = RaycastFunct2DCamera(Input.mousePosition);
            ClickOff(clickedObject);
        }
    }

    /// <summary>
    /// Casts a ray from the main camera through the screen point, up to 30 units. It returns the
    /// name of the first collider hit, or an empty string when nothing is hit, and an empty string
    /// matches none of the names ClickOn and ClickOff test.
    /// </summary>
    private string RaycastFunct2DCamera(Vector3 tach)
    {

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(tach + Vector3.forward * 90.71f);

        if (Physics.Raycast(ray, out hit, 30.0f))
        {
            return hit.transform.name;
        }
        return string.Empty;
    }


    /// <summary>
    /// Stores the press position for ClickOff, then dispatches on the exact object name. The info
    /// button hides the puzzle holder and the settings screen. The quit dialog's yes and no buttons
    /// are forwarded to the QuitDialog on the first child of quitDialog.
    /// </summary>
    private void ClickOn(string objectName)
    {
        imeObjekta = " ";
        mousePocPos = Input.mousePosition;
        imeObjekta = objectName;

        if (imeObjekta == "infoButton")
        {
            LoaderSlicica.Loader.puzzleHolder.SetActive(false);
            settingsScreen.SetActive(false);
        }

        if (imeObjekta == "QuitYesButton") {
            QuitDialog tmpQuitDialog = quitDialog.transform.GetChild(0).GetComponent<QuitDialog>();
            tmpQuitDialog.ClickedOnYesButton();
        }

        if (imeObjekta == "QuitNoButton")
        {
            QuitDialog tmpQuitDialog = quitDialog.transform.GetChild(0).GetComponent<QuitDialog>();
            tmpQuitDialog.ClickedOnNoButton();
        }
    }

    void ClickOff(string objectName)
    {
        mouseZavPos = Input.mousePosition;
        if (objectName.Contains("slice"))
        {
            // The index is whatever follows the first five characters, so the name must be "slice"
            // followed only by digits. For example, "slice12" gives 12, which is saved as
            // PuzzleLEvel, while any other text in that position makes int.Parse throw.
            int sliceIndex = int.Parse(objectName.Remove(0, 5));
            Debug.Log(sliceIndex);
            PlayerPrefs.SetInt("PuzzleLEvel", sliceIndex);
            Debug.Log("Slice");

            audioSrc.PlaySoundEfect(mEffect, 0);
        }
        // Counts as a tap only when the pointer moved less than 2 pixels vertically between press
        // and release. A press at y 300 with a release at 301.5 plays the sound, while a release
        // at 310 does not.
        if (objectName.Contains("level") && Mathf.Abs(mousePocPos.y - mouseZavPos.y) < 2)
        {
            Debug.Log("Ovde ne radi!");
            audioSrc.PlaySoundEfect(mEffect,0);
        }
    }

    public void RunNewScene()
    {
        if (ChangeScene == "02. GalleryPage" && SetPhoneImage) {
            SetPhoneImage = false;
        }

        // SaveGame sets LoadGame to "Yes", and every scene change made here sets it to "No" first.
        PlayerPrefs.SetString("LoadGame", "No");
        SceneManager.LoadScene(ChangeScene);
    }

    public void SaveGame()
    {
        // Clearing first removes the piece positions of the previous save, so a piece that is not
        // written below leaves no stale entry.
        BrisiSve();

        // The help modes hide pieces. Restoring them here is needed because the save loop below
        // skips any piece whose renderer or collider is off.
        if (edgesActive || cornersActive)
        {
            Debug.Log("Aktivan je help");
            for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; i++)
            {
                if (!GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled)
                {
                    GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled = true;
                    GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<BoxCollider>().enabled = true;
                }
            }
            edgesActive = false;
            cornersActive = false;
        }

        // Keys are the object name plus an axis letter: a parent named "grupa1" at (1.5, 2, 0) is
        // stored as "grupa1X" 1.5, "grupa1Y" 2 and "grupa1Z" 0. Pieces use the same scheme, so
        // parent and piece names must differ or their keys overwrite each other.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePieceParent").Length; i++)
        {
            PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.name + "X", GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.position.x);
            PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.name + "Y", GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.position.y);
            PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.name + "Z", GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.position.z);
        }

        for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; i++)
        {
            // Only pieces whose collider and renderer are both enabled are saved.
            if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<BoxCollider>().enabled && GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled)
            {
                PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.name + "X", GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.position.x);
                PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.name + "Y", GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.position.y);
                PlayerPrefs.SetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.name + "Z", GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.position.z);
            }
        }

        // Each child of a parent is recorded under the parent name plus the child name, with the
        // child name as the value. For parent "grupa1" with child "p7", the key is "grupa1p7".
        // BrisiSve deletes keys of this form.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePieceParent").Length; i++)
        {
            if (GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.childCount > 0)
            {
                for (int j = 0; j < GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.childCount; j++)
                {
                    string povezano = GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.GetChild(j).name;
                    PlayerPrefs.SetString(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].name + povezano, povezano);
                }
            }
        }
        // Save is called only after every key above has been set, so the whole save is flushed
        // together.
        PlayerPrefs.SetString("LoadGame", "Yes");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes the saved game of the pieces in the scene and keeps a fixed set of settings; a key
    /// still at its sentinel (empty string or -1) is not written back.
    /// </summary>
    public void BrisiSve()
    {
        // Strings start empty and ints start at -1, so the write-back below can tell that a key
        // was absent. A key that was present but held exactly that value is also not written back.
        string loadGame = string.Empty;
        string Scena = string.Empty;
        string Staza = string.Empty;
        string Mode = string.Empty;
        string NazivSlike = string.Empty;
        string OTVORENE = string.Empty;
        string RESENE = string.Empty;
        int AB_testing = -1;
        int sound_on = -1;
        int notifications_on = -1;
        int widget_on = -1;
        int SongNum = -1;
        int Podesavanja = -1;
        int PuzzleLEvel = -1;
        int FacebookLiked = -1;
        int TwitterLiked = -1;
        int VKLiked = -1;


        if (PlayerPrefs.HasKey("LoadGame"))
        {
            loadGame = PlayerPrefs.GetString("LoadGame");
        }
        if (PlayerPrefs.HasKey("Scena"))
        {
            Scena = PlayerPrefs.GetString("Scena");
        }
        if (PlayerPrefs.HasKey("Staza"))
        {
            Staza = PlayerPrefs.GetString("Staza");
        }
        if (PlayerPrefs.HasKey("Mode"))
        {
            Mode = PlayerPrefs.GetString("Mode");
        }
        if (PlayerPrefs.HasKey("NazivSlike"))
        {
            NazivSlike = PlayerPrefs.GetString("NazivSlike");
        }
        if (PlayerPrefs.HasKey("OTVORENE"))
        {
            OTVORENE = PlayerPrefs.GetString("OTVORENE");
        }
        if (PlayerPrefs.HasKey("RESENE"))
        {
            RESENE = PlayerPrefs.GetString("RESENE");
        }
        if (PlayerPrefs.HasKey("AB_testing"))
        {
            AB_testing = PlayerPrefs.GetInt("AB_testing");
        }
        if (PlayerPrefs.HasKey("sound_on"))
        {
            sound_on = PlayerPrefs.GetInt("sound_on");
        }
        if (PlayerPrefs.HasKey("notifications_on"))
        {
            notifications_on = PlayerPrefs.GetInt("notifications_on");
        }
        if (PlayerPrefs.HasKey("widget_on"))
        {
            widget_on = PlayerPrefs.GetInt("widget_on");
        }
        if (PlayerPrefs.HasKey("SongNum"))
        {
            SongNum = PlayerPrefs.GetInt("SongNum");
        }
        if (PlayerPrefs.HasKey("Podesavanja"))
        {
            Podesavanja = PlayerPrefs.GetInt("Podesavanja");
        }
        if (PlayerPrefs.HasKey("PuzzleLEvel"))
        {
            PuzzleLEvel = PlayerPrefs.GetInt("PuzzleLEvel");
        }
        if (PlayerPrefs.HasKey("FacebookLiked"))
        {
            FacebookLiked = PlayerPrefs.GetInt("FacebookLiked");
        }
        if (PlayerPrefs.HasKey("TwitterLiked"))
        {
            TwitterLiked = PlayerPrefs.GetInt("TwitterLiked");
        }
        if (PlayerPrefs.HasKey("VKLiked"))
        {
            VKLiked = PlayerPrefs.GetInt("VKLiked");
        }


        // The saved game of the pieces in the scene is deleted: their positions and their pairing
        // keys. The settings read above are written back below; any other key is left as it was.
        GameObject[] roditelji = GameObject.FindGameObjectsWithTag("PuzzlePieceParent");
        // For every piece this deletes its three position keys and every parent-plus-piece pairing
        // key. With 3 parents and 40 pieces, that is 40 × (3 + 3) = 240 deletions. Only active
        // objects are found, so the keys of pieces that are not in the scene are kept. The
        // position keys of parents are not deleted, and SaveGame overwrites them.
        foreach (GameObject komad in GameObject.FindGameObjectsWithTag("PuzzlePiece"))
        {
            PlayerPrefs.DeleteKey(komad.name + "X");
            PlayerPrefs.DeleteKey(komad.name + "Y");
            PlayerPrefs.DeleteKey(komad.name + "Z");
            foreach (GameObject roditelj in roditelji)
            {
                PlayerPrefs.DeleteKey(roditelj.name + komad.name);
            }
        }
        PlayerPrefs.Save();
        if (!loadGame.Equals(string.Empty))
        {
            PlayerPrefs.SetString("LoadGame", loadGame);
        }
        if (!Scena.Equals(string.Empty))
        {
            PlayerPrefs.SetString("Scena", Scena);
        }
        if (!Staza.Equals(string.Empty))
        {
            PlayerPrefs.SetString("Staza", Staza);
        }
        if (!Mode.Equals(string.Empty))
        {
            PlayerPrefs.SetString("Mode", Mode);
        }
        if (!NazivSlike.Equals(string.Empty))
        {
            PlayerPrefs.SetString("NazivSlike", NazivSlike);
        }
        if (!OTVORENE.Equals(string.Empty))
        {
            PlayerPrefs.SetString("OTVORENE", OTVORENE);
        }
        if (!RESENE.Equals(string.Empty))
        {
            PlayerPrefs.SetString("RESENE", RESENE);
        }
        if (!AB_testing.Equals(-1))
        {
            PlayerPrefs.SetInt("AB_testing", AB_testing);
        }
        if (!sound_on.Equals(-1))
        {
            PlayerPrefs.SetInt("sound_on", sound_on);
        }
        if (!notifications_on.Equals(-1))
        {
            PlayerPrefs.SetInt("notifications_on", notifications_on);
        }
        if (!widget_on.Equals(-1))
        {
            PlayerPrefs.SetInt("widget_on", widget_on);
        }
        if (!SongNum.Equals(-1))
        {
            PlayerPrefs.SetInt("SongNum", SongNum);
        }
        if (!Podesavanja.Equals(-1))
        {
            PlayerPrefs.SetInt("Podesavanja", Podesavanja);
        }
        if (!PuzzleLEvel.Equals(-1))
        {
            PlayerPrefs.SetInt("PuzzleLEvel", PuzzleLEvel);
        }
        if (!FacebookLiked.Equals(-1))
        {
            PlayerPrefs.SetInt("FacebookLiked", FacebookLiked);
        }
        if (!TwitterLiked.Equals(-1))
        {
            PlayerPrefs.SetInt("TwitterLiked", TwitterLiked);
        }
        if (!VKLiked.Equals(-1))
        {
            PlayerPrefs.SetInt("VKLiked", VKLiked);
        }
        PlayerPrefs.Save();
    }

    public void KliknutoNaReset()
    {
        // With exitTime false, a reset reloads the game page. Otherwise the current ChangeScene
        // target is used.
        if (!exitTime)
        {
            ChangeScene = "03. GamePage";
        }
        audioSrc.PlaySoundEfect(mEffect, 0);
        RunNewScene();
    }

    public void KlinutoNaBackground() {
        audioSrc.PlaySoundEfect(mEffect, 0);

        // Cycles from 1 to 10: from 10 the count becomes 11 and then wraps to 1.
        brojTeksture++;
        if(brojTeksture > 10) {
            brojTeksture = 1;
        }

        Debug.Log("broj pozadine: " + brojTeksture);
        // Loads Resources/Pozadine/<number> as a texture onto the material of the object named
        // pozadina1.
        GameObject.Find("pozadina1").GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("Pozadine" + "/" + brojTeksture.ToString());
    }


    public void KliknutoNaSetAsWallpaper()
    {
        audioSrc.PlaySoundEfect(mEffect, 0);



        // The path is persistentDataPath, then the two folder names from Podesavanja, then
        // "/pic_<selectedImageIndex>.jpg". The wallpaper call is made only when that file exists,
        // and nextFunction is cleared in either case.
        if (File.Exists(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/" + "pic_" + GalleryScene.selectedImageIndex + ".jpg"))
        {
            string filePath = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/" + "pic_" + GalleryScene.selectedImageIndex + ".jpg";
            communication.SetAsWallpaperUnity(filePath);

        }
        else
        {
            Debug.Log("SET AS WALLPAPER : Image NOT FOUND!");
        }

        GalleryPhotoContainer.nextFunction = string.Empty;
    }

    public void KliknutoNaNextButton()
    {
        Debug.Log("========== POZVAO REKLAME POSLE NEXT ==========");
        nextGamePressed = true;

        audioSrc.PlaySoundEfect(mEffect, 0);

        // NazivSlike holds the current picture number as text, and int.Parse throws if it is
        // missing or not numeric.
        string lastGameScene = PlayerPrefs.GetString("NazivSlike");

        int nextTmpGameScene = int.Parse(lastGameScene);
        Debug.Log("slika" + nextTmpGameScene.ToString());
        // Wraps to picture 1 only when the stored number is greater than the puzzle count. With 10
        // puzzles, "10" stays 10 and "11" becomes 1.
        if (nextTmpGameScene > LoaderSlicica.listOfPuzzles.Count) {
            nextTmpGameScene = 1;
        }

        PlayerPrefs.SetString("NazivSlike", nextTmpGameScene.ToString());
        PlayerPrefs.Save();

        // The gallery item is looked up by the stored number, not the wrapped one, so "slika11" is
        // searched even after the wrap to 1.
        string tmpGameScene = "slika"+ lastGameScene;
        Transform slika = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).Find(tmpGameScene);
        Debug.Log("IME ZAVRSENE PUZLE: " + slika.name);

        
        // Activates the third child of that gallery item.
        slika.GetChild(2).gameObject.SetActive(true);

        // The gallery's CheckNexImageStatus sets it again to the picture it opens next.
        GalleryScene.selectedImageIndex = nextTmpGameScene + 1;

        GalleryPhotoContainer.nextFunction = string.Empty;
        SceneManager.LoadScene("02. GalleryPage");
    }

    public void UnlockVideo() {
        // Defaults to picture "1" when NazivSlike is missing.
        KupovinaSlika.OtvoriSliku(PlayerPrefs.GetString("NazivSlike", "1"));
    }
}
