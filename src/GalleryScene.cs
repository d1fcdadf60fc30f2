/*
 * Drives the puzzle gallery screen: each mouse press raycasts through mainCamera and passes the
 * hit object's name to ClickOn. ClickOn opens the back or hamburger menu, shows the unlock or
 * no-internet dialog for locked tiles, or selects a picture tile. The selection is kept both in
 * selectedImageIndex and as the "NazivSlike" string in PlayerPrefs, which later methods read to
 * build the image file path and find the next tile. Most screen state lives on the static
 * LoaderSlicica.Loader, which owns the downloading screen, header and puzzleHolder. OnEnable
 * handles returns from the game: a pending next game advances to the following tile, and a changed
 * piece count rechecks the current image.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class GalleryScene : MonoBehaviour
{

    public int broj = -1;
    public string imeObjekta = " ";
    RaycastHit hitInfo;
    public Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);


    public Vector3 mousePocPos;
    public Vector3 mouseZavPos;

    /// <summary>
    /// Holds the start and choose options for the selected picture; its active state also keeps
    /// WaitToDownloadImage and DownloadImageOn3G looping.
    /// </summary>
    public GameObject startMenuChooseScreen;
    public GameObject backButton;
    public GameObject hamburgerMenuButton;

    public HamburgerMenu hamburgerMenu;
    public int backChange = -1;
    public Camera mainCamera;
    string rez2dKamera = string.Empty;


    /// <summary>
    /// Static so other scripts can read it; set from the digits in the clicked tile's name.
    /// </summary>
    public static int selectedImageIndex;
    public GameObject unlockDialog;
    public GameObject noInternetDialog;
    /// <summary>
    /// Resolved in OnEnable from the object named "Localization" when unset.
    /// </summary>
    private xmlParser lokalizacija;

    /// <summary>
    /// Swapped by SetPlayButtonVisible and SetLoadingButtonVisible, so after either call exactly
    /// one of the two is active.
    /// </summary>
    public GameObject playButton;
    public GameObject loadingButton;

    /// <summary>
    /// Set when WaitToDownloadImage has loaded the file into PodesiScenu.instanca.IMG; while false
    /// that loop keeps polling.
    /// </summary>
    public static bool ucitanaSlika;

    // Use this for initialization
    void Start()
    {
        // With multi-touch off, only one touch is reported, so one press maps to one raycast.
        Input.multiTouchEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // A miss yields an empty name, which matches none of ClickOn's checks.
            string rez = RaycastFunct2DCamera(Input.mousePosition);
            if (rez2dKamera != null)
            {
                ClickOn(rez);
            }

        }
    }

    /// <summary>
    /// Casts from the current Input.mousePosition through mainCamera and returns the first hit's
    /// name, or an empty string on a miss.
    /// </summary>
    string RaycastFunct2DCamera(Vector3 tach)
    {

        RaycastHit hit;
        if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            return hit.transform.name;
        }

        return string.Empty;
    }


    public void ClickOn(string objectName)
    {
        Debug.Log("KLIKNUO NA : " + objectName);

        // The downloading overlay takes the click, so nothing beneath it opens.
        if (objectName == "DownloadingScreen")
        {
            Debug.Log("NE OTVARAJ NISTA");
            return;
        }

        if (objectName == "BackButton")
        {
            hamburgerMenu.ClickedOnBackButton();
            // Turns the WiFi button collider back on, after a picture click turned it off.
            LoaderSlicica.Loader.EnableColiderForWiFiButton(true);
        }
        else if (objectName == "HamburgerMenuIcon")
        {
            hamburgerMenu.ClickedOnHamburger();
        }
        else if (objectName == "ContinueButton")
        {
            // Offline, Continue hides the downloading screen and restores the header; online this
            // branch does nothing.
            if (!Podesavanja.IsOnline())
            {
                LoaderSlicica.Loader.downloadingScreen.SetActive(false);
                LoaderSlicica.Loader.Header.SetActive(true);
            }
        }
        else if (objectName == "QuitNoButton")
        {
            //NE RADI NISTA 
            return;
        }
        else if (objectName.Contains("Locked"))
        {
            if (Podesavanja.IsOnline())
            {
                // Takes the first run of digits in the name, so "Locked7" gives 7; a name with no
                // digits makes int.Parse throw.
                string srednji = Regex.Match(objectName, @"\d+").Value;
                selectedImageIndex = int.Parse(srednji);
                Debug.Log("KLIKNUTO NA ZAKLJUCANU SLIKU : " + srednji);
                if (unlockDialog == null)
                {
                    // Looked up by name only when the inspector field is unset.
                    unlockDialog = GameObject.Find("BuyPuzzlesCanvas");
                }
                unlockDialog.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                noInternetDialog.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else if (objectName.Contains("slika"))
        {
            // The WiFi collider stays off while a picture is chosen; BackButton turns it on again.
            LoaderSlicica.Loader.EnableColiderForWiFiButton(false);
            PreventivnoSakrijDijaloge();
            string index = Regex.Match(objectName, @"\d+").Value;
            selectedImageIndex = int.Parse(index);
            Debug.Log("KLIKNUTO NA SLIKU SA INDEXOM: " + index);

            // Indices 0 to 5 are written to disk from Resources by CreateImageInMemmory before the
            // status check.
            if (selectedImageIndex < 6)
            {
                CreateImageInMemmory(selectedImageIndex);
            }

            // Child 4 of the tile decides: only when it is inactive in the hierarchy is the name
            // saved and the large image status checked.
            bool takodjeJeOtkljucano = GameObject.Find(objectName).transform.GetChild(4).gameObject.activeInHierarchy;
            Debug.Log(takodjeJeOtkljucano);
            if (!takodjeJeOtkljucano)
            {
                PlayerPrefs.SetString("NazivSlike", index);
                LoaderSlicica.Loader.CheckLargeImageStatus(index);
            }
        }
    }

    /// <summary>
    /// Hides the unlock dialog's first child before a picture opens, finding BuyPuzzlesCanvas by
    /// name when the field is unset.
    /// </summary>
    void PreventivnoSakrijDijaloge()
    {
        if (unlockDialog == null)
        {
            unlockDialog = GameObject.Find("BuyPuzzlesCanvas");
        }
        unlockDialog.transform.GetChild(0).gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (lokalizacija == null)
        {
            lokalizacija = GameObject.Find("Localization").GetComponent<xmlParser>();
        }

        // Cleared here before CheckNexImageStatus runs, so each request advances the gallery once.
        if (PodesiScenu.nextGamePressed == true)
        {
            // Reopens the choose screen and, if its first child is active, hides that child's
            // first child.
            if (!startMenuChooseScreen.activeSelf)
            {
                startMenuChooseScreen.SetActive(true);
                if (startMenuChooseScreen.transform.GetChild(0).gameObject.activeSelf)
                {
                    startMenuChooseScreen.transform.GetChild(0).gameObject.SetActive(true);
                    if (startMenuChooseScreen.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
                    {
                        startMenuChooseScreen.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

                    }
                }
            }

            // Offline, the WiFiButton collider is enabled; if the object or collider is missing,
            // the exception is swallowed and the rest of OnEnable still runs.
            if (!Podesavanja.IsOnline())
            {
                try
                {
                    GameObject sinhronizujGaleriju = GameObject.Find("WiFiButton");
                    sinhronizujGaleriju.transform.GetComponent<BoxCollider>().enabled = true;
                }
                catch (Exception)
                {

                }
            }
            PodesiScenu.nextGamePressed = false;
            CheckNexImageStatus();
        }

        // After a piece-count change, the saved picture name goes through CheckLargeImageStatus
        // again and the flag is reset so this runs once.
        if (SettingsGamePageScript.clickedOnChangeNumberOfPieces == true)
        {
            string imeSlikeJava = PlayerPrefs.GetString("NazivSlike");
            UnityEngine.Debug.Log("UPAO OVDE: " + imeSlikeJava);
            SettingsGamePageScript.clickedOnChangeNumberOfPieces = false;
            LoaderSlicica.Loader.CheckLargeImageStatus(imeSlikeJava);
        }

        // The third child of the first Canvas child gets a Button only once, with no transition,
        // which opens the hamburger menu; the null check stops listeners from piling up on each
        // enable.
        GameObject CanvasSezonskaSlika = GameObject.Find("Canvas").transform.GetChild(0).GetChild(2).gameObject;
        if (CanvasSezonskaSlika.GetComponent<Button>() == null)
        {
            CanvasSezonskaSlika.AddComponent<Button>();
            CanvasSezonskaSlika.GetComponent<Button>().transition = Selectable.Transition.None;
            CanvasSezonskaSlika.GetComponent<Button>().onClick.AddListener(delegate
            {
                hamburgerMenu.ClickedOnHamburger();
            });
        }

    }

    /// <summary>
    /// Polls once per frame until LoaderSlicica reports its elements are built, then applies lock
    /// state through SetLockedImage.
    /// </summary>
    IEnumerator SetujZakljucane()
    {
        Debug.Log("POZVAO KOORUTINU SetujZakljucane: " + LoaderSlicica.zavrsenoKreiranjeElemenata);
        while (!LoaderSlicica.zavrsenoKreiranjeElemenata)
        {
            yield return null;
        }
        SetLockedImage();
    }


    /// <summary>
    /// Copies the bundled large image slika&lt;index&gt; from Resources into a new ARGB32 texture,
    /// encodes it to JPG and writes pic_&lt;index&gt;.jpg under the persistent data path. It then
    /// marks that puzzle downloaded in listOfPuzzles and through UpdatePlayerPrefsLargeImageStatus,
    /// so listOfPuzzles must hold an entry at imageIndex.
    /// </summary>
    private void CreateImageInMemmory(int imageIndex)
    {
        UnityEngine.Debug.Log("POZVAO CreateImageInMemmory");
        string filePath = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + imageIndex + ".jpg";
        Texture2D tex = Resources.Load<Texture2D>("PuzlleImages/LargeImages/slika" + imageIndex);
        Texture2D texNew = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
        texNew.SetPixels(
        0, // x
        0, // y
        tex.width, // block width
        tex.height, // block height
        tex.GetPixels(
            0, // x
            0, // y
            tex.width, // block width
            tex.height // block height
        )
        );
        texNew.Apply();
        byte[] bytes = texNew.EncodeToJPG();
        // Only the encoded bytes are needed from here, so the copy texture is freed at once.
        Destroy(texNew);
        File.WriteAllBytes(filePath, bytes);
        LoaderSlicica.listOfPuzzles[imageIndex]._largeImageDownloaded = true;
        LoaderSlicica.Loader.UpdatePlayerPrefsLargeImageStatus(imageIndex);
        UnityEngine.Debug.Log("NAPRAVIO SLIKU");
    }

    /// <summary>
    /// Advances the gallery to the tile after the one named in "NazivSlike". It finds the current
    /// tile under a fixed Canvas path, takes the next sibling, and when that is a picture stores
    /// its number as the new choice and reopens the choose screen for it.
    /// </summary>
    public void CheckNexImageStatus()
    {
        if (LoaderSlicica.Loader.downloadingScreen.activeInHierarchy)
        {
            LoaderSlicica.Loader.downloadingScreen.transform.GetChild(0).gameObject.SetActive(false);
            LoaderSlicica.Loader.Header.SetActive(true);
            LoaderSlicica.Loader.Header.transform.GetChild(3).gameObject.SetActive(true);

        }
        LoaderSlicica.Loader.puzzleHolder.SetActive(true);
        startMenuChooseScreen.SetActive(false);
        string imeObjektaSlike = "slika" + PlayerPrefs.GetString("NazivSlike");

        Debug.Log("++____________IME OBJEKTA: " + imeObjektaSlike);
        GameObject slikaProzor = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).Find(imeObjektaSlike).gameObject;
        int currentIndex = slikaProzor.transform.GetSiblingIndex();

        Debug.Log("<color=red>NEXT INDEX: </color>" + currentIndex);
        // After the last tile the gallery goes on from the first.
        GameObject nextBrotherNode = slikaProzor.transform.parent.GetChild((currentIndex + 1) % slikaProzor.transform.parent.childCount).gameObject;
        Debug.Log("<color=yellow>NEXT BROTHER NODE: </color>" + nextBrotherNode);
        try
        {
            // An ad holder next in line is skipped by jumping to three past the current tile,
            // without wrapping: current 4, ad at 5, gives 7. Past the end GetChild throws and the
            // catch only logs it.
            if (nextBrotherNode.name.Contains("nativeAdContentHolder"))
            {
                nextBrotherNode = slikaProzor.transform.parent.GetChild(currentIndex + 3).gameObject;
            }
            if (nextBrotherNode.name.Contains("slika"))
            {
                string nazivNove = Regex.Match(nextBrotherNode.name, @"\d+").Value;
                // Same bundled range as in ClickOn: pictures 0 to 5 are written from Resources
                // first.
                if (int.Parse(nazivNove) < 6)
                {
                    CreateImageInMemmory(int.Parse(nazivNove));
                }
                // Stored both in PlayerPrefs and in selectedImageIndex so the two reads agree.
                PlayerPrefs.SetString("NazivSlike", nazivNove);
                selectedImageIndex = int.Parse(nazivNove);
                startMenuChooseScreen.SetActive(true);
                LoaderSlicica.Loader.CheckLargeImageStatus(nazivNove);
                startMenuChooseScreen.transform.GetChild(0).gameObject.SetActive(true);
            }

        }
        catch (System.Exception e)
        {
            Debug.Log("<color=green></color>" + e);
        }
    }

    /// <summary>
    /// Shows the first child of holderForPuzzleHolder if it is hidden, then sets child 3 of each
    /// "slika" tile in puzzleHolder. Because unlockAll is set true first, the first branch runs and
    /// hides child 3 on every picture tile, online or offline.
    /// </summary>
    public void SetLockedImage()
    {
        LoaderSlicica.Loader.unlockAll = true;

        if (!LoaderSlicica.Loader.holderForPuzzleHolder.transform.GetChild(0).transform.gameObject.activeSelf)
        {
            LoaderSlicica.Loader.holderForPuzzleHolder.transform.GetChild(0).transform.gameObject.SetActive(true);
            LoaderSlicica.Loader.puzzleHolder.SetActive(false);            
        }

        Debug.Log("POZVAO SetLockedImage");
        for (int i = 0; i < LoaderSlicica.Loader.puzzleHolder.transform.childCount; i++)
        {
            if (Podesavanja.IsOnline())
            {
                if (LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).name.Contains("slika"))
                {
                    if (LoaderSlicica.Loader.unlockAll)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (!LoaderSlicica.Loader.unlockAll && i < 6)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (!LoaderSlicica.Loader.unlockAll && i >= 6)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).name.Contains("slika"))
                {
                    if (LoaderSlicica.Loader.unlockAll)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (!LoaderSlicica.Loader.unlockAll && i < 6)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (!LoaderSlicica.Loader.unlockAll && i >= 6)
                    {
                        LoaderSlicica.Loader.puzzleHolder.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
                    }
                }
            }
        }
        // With a next game pending, the saved name is one past selectedImageIndex, and the index
        // moves too: index 7 saves "8".
        if (PodesiScenu.nextGamePressed == false)
        {
            PlayerPrefs.SetString("NazivSlike", selectedImageIndex.ToString());
        }
        else
        {
            selectedImageIndex++;
            PlayerPrefs.SetString("NazivSlike", selectedImageIndex.ToString());
        }
        PlayerPrefs.Save();
        UnityEngine.Debug.Log("LoaderSlicica.homeButtonClicked: " + LoaderSlicica.homeButtonClicked);
        // A pending home click is used up here: the flag is cleared, the downloading screen hidden
        // and the WiFi collider turned back on.
        if (LoaderSlicica.homeButtonClicked == true)
        {
            LoaderSlicica.homeButtonClicked = false;
            LoaderSlicica.Loader.downloadingScreen.SetActive(false);
            LoaderSlicica.Loader.EnableColiderForWiFiButton(true);
        }
    }

    /// <summary>
    /// Gives sorting order br to each child whose name contains slika, and to the first child under
    /// its "Kupi" child when it has children. Any exception, such as a missing Kupi, is logged and
    /// ends the loop.
    /// </summary>
    public void MoveChild(GameObject go, int br, string slika)
    {
        try
        {
            foreach (Transform child in go.transform)
            {
                if (child.name.Contains(slika))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = br;
                    if (child.transform.childCount > 0)
                    {
                        child.transform.Find("Kupi").GetChild(0).GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = br;

                    }
                }
            }
        }
        catch
        {
            UnityEngine.Debug.Log("greska");
        }
    }

    /// <summary>
    /// Hides the renderers of matching children, and the Kupi sprite under them, when br is 0, and
    /// shows them for any other value; errors end the loop as in MoveChild.
    /// </summary>
    public void RenderChild(GameObject go, int br, string slika)
    {
        try
        {
            foreach (Transform child in go.transform)
            {
                if (child.name.Contains(slika))
                {
                    if (br == 0)
                    {
                        child.GetComponent<Renderer>().enabled = false;
                    }
                    else
                    {
                        child.GetComponent<Renderer>().enabled = true;
                    }
                    if (child.transform.childCount > 0)
                    {
                        if (br == 0)
                        {
                            child.transform.Find("Kupi").GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

                        }
                        else
                        {
                            child.transform.Find("Kupi").GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

                        }
                    }
                }
            }
        }
        catch
        {
            UnityEngine.Debug.Log("greska");
        }
    }

    /// <summary>
    /// Polls once a second for pic_&lt;n&gt;.jpg, n taken from "NazivSlike" with "1" as the
    /// default, while the choose screen is shown and nothing is loaded. Once the file exists, it is
    /// loaded into PodesiScenu.instanca.IMG and the play button replaces the loading button;
    /// setting ucitanaSlika ends the loop.
    /// </summary>
    IEnumerator WaitToDownloadImage()
    {
        bool galerija = true;
        while (!ucitanaSlika && startMenuChooseScreen.activeInHierarchy)
        {
            if (!File.Exists(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) + ".jpg"))
            {
                UnityEngine.Debug.Log("NIJE UCITANA SLIKA CEKAM JEDNU SEKUNDU");
                SetLoadingButtonVisible();
                yield return new WaitForSeconds(1f);
            }
            else
            {
                byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) + ".jpg");
                // LoadImage resizes the texture to the JPG's own size, so 1024 only sets the
                // starting size.
                Texture2D texture = new Texture2D(1024, 1024);
                texture.LoadImage(bytes);
                PodesiScenu.instanca.IMG = texture;
                ucitanaSlika = true;
                UnityEngine.Debug.Log("UCITANA SLIKA");
                // galerija is true, so the preview updates only on the gallery page when
                // introScene is false; & evaluates both sides.
                if (PodesiScenu.scene == "02. GalleryPage" & PodesiScenu.introScene != galerija)
                {
                    GameObject.Find("PrevewSlike").GetComponent<Renderer>().material.mainTexture = texture;
                }
                SetPlayButtonVisible();
            }

        }
    }

    private void SetPlayButtonVisible()
    {
        loadingButton.SetActive(false);
        playButton.SetActive(true);
    }

    private void SetLoadingButtonVisible()
    {
        playButton.SetActive(false);
        loadingButton.SetActive(true);
    }

    /// <summary>
    /// Repeats a WWW download of the large image until one succeeds or the choose screen closes,
    /// then writes it as pic_&lt;n&gt;.jpg. The link list is indexed by n minus 49, so picture 49
    /// uses linksForBigImages[0]. A failed request is retried at once without a delay.
    /// </summary>
    IEnumerator DownloadImageOn3G()
    {
        bool skinuta = false;
        while (startMenuChooseScreen.activeInHierarchy && !skinuta)
        {
            WWW www = new WWW(LoaderSlicica.Loader.linksForBigImages[int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) - 49]);
            // Yields each frame until the request finishes.
            while (!www.isDone)
            {
                yield return null;
            }
            if (www.error == null)
            {
                skinuta = true;
                File.WriteAllBytes(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) + ".jpg", www.bytes);

            }
            else
            {
                Debug.Log("GRESKA KOD SKIDANJA JEEEEEE" + www.error);
                Debug.Log("URL JE" + LoaderSlicica.Loader.linksForBigImages[int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) - 49]);
            }
        }
    }

    public static float brojOtkljucanih = 3;
}
