using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Gallery loader, kept across scenes with its canvas "Canvas" (0 gallery screen, 0/1 scroll view,
/// 0/1/0/0 puzzleHolder with the tiles "slika&lt;N&gt;", 0/2 blocker). It makes a tile per picture,
/// keeps each picture's finished and downloaded state, and opens the start menu for a picture.
/// </summary>
public class LoaderSlicica : MonoBehaviour
{
    /// <summary>
    /// State of one picture; listOfPuzzles is indexed by the picture's number.
    /// </summary>
    public class Slicica
    {
        public bool _puzzleFinished;
        public bool _largeImageDownloaded;
    }

    public static LoaderSlicica Loader;
    public static List<Slicica> listOfPuzzles = new List<Slicica>();
    public static bool homeButtonClicked = false;
    public static bool zavrsenoKreiranjeElemenata = false;

    public GameObject puzzleHolder;
    public GameObject holderForPuzzleHolder;
    public GameObject Header;
    public GameObject downloadingScreen;
    public GameObject noInternetDialog;
    public GameObject NativeFullScreenObject;
    public Sprite _selectedPuzzleSprite;
    public string[] linksForBigImages;
    public bool unlockAll;

    // slika1..slika5 are bundled; the downloadable pictures are numbered from 49.
    private const int brojUgradjenih = 5;
    private const int prvaSkinuta = 49;

    void Awake()
    {
        // Set on load, before the OnEnable of the objects after it and every Start, which use the loader.
        Loader = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Podesavanja.CreateFoldersAndCheckForUpdate();
        Podesavanja.SetAspectRatio();
        Progress.PodesiResene();

        linksForBigImages = Podesavanja.urlVelikeSlikeArray;
        unlockAll = PlayerPrefsX.GetBool("GamePurchased");

        // Read back what SaveAllToPlayerPrefs wrote; numbers without a picture keep an empty entry.
        listOfPuzzles = new List<Slicica>();
        for (int i = 0; i < prvaSkinuta + linksForBigImages.Length; i++)
        {
            Slicica slicica = new Slicica();
            slicica._puzzleFinished = PlayerPrefsX.GetBool("PuzzleFinished" + i);
            slicica._largeImageDownloaded = PlayerPrefsX.GetBool("LargeImageDownloaded" + i);
            listOfPuzzles.Add(slicica);
        }

        foreach (int broj in BrojeviSlika())
        {
            NapraviSlicicu(broj);
        }
        SetFinishedPuzzles();

        zavrsenoKreiranjeElemenata = true;
        Camera.main.GetComponent<GalleryScene>().StartCoroutine("SetujZakljucane");
        StartCoroutine("SkiniSlicice");
    }

    /// <summary>
    /// Downloads the small pictures missing from Thumbs, with the downloading screen over the gallery.
    /// Offline the requests fail and the screen stays until its ContinueButton.
    /// </summary>
    IEnumerator SkiniSlicice()
    {
        foreach (Transform slika in puzzleHolder.transform)
        {
            int broj = int.Parse(slika.name.Substring("slika".Length));
            if (broj >= prvaSkinuta && !File.Exists(PutanjaSlicice(broj)))
            {
                downloadingScreen.SetActive(true);
                Header.SetActive(false);
                WWW www = new WWW(Podesavanja.urlMaleSlikeArray[broj - prvaSkinuta]);
                yield return www;
                if (www.error == null)
                {
                    File.WriteAllBytes(PutanjaSlicice(broj), www.bytes);
                    PostaviSlicicu(slika.gameObject, www.texture);
                }
            }
        }
        if (downloadingScreen.activeSelf && Podesavanja.IsOnline())
        {
            downloadingScreen.SetActive(false);
            Header.SetActive(true);
        }
    }

    string PutanjaSlicice(int broj)
    {
        return Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_thumbs + "/pic_" + broj + ".jpg";
    }

    void PostaviSlicicu(GameObject slika, Texture2D tekstura)
    {
        slika.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(tekstura, new Rect(0, 0, tekstura.width, tekstura.height), new Vector2(0.5f, 0.5f));
    }

    List<int> BrojeviSlika()
    {
        List<int> brojevi = new List<int>();
        for (int i = 1; i <= brojUgradjenih; i++)
        {
            brojevi.Add(i);
        }
        for (int i = 0; i < linksForBigImages.Length; i++)
        {
            brojevi.Add(prvaSkinuta + i);
        }
        return brojevi;
    }

    /// <summary>
    /// Tile children: 0 picture, 1 frame, 2 solved mark, 3 lock "Locked&lt;N&gt;" (its collider in
    /// front of the tile's), 4 the mark that makes a tap do nothing. As in SetLockedImage, the first
    /// six tiles are free.
    /// </summary>
    void NapraviSlicicu(int broj)
    {
        Vector2 velicina = puzzleHolder.GetComponent<GridLayoutGroup>().cellSize;
        bool zakljucana = !unlockAll && puzzleHolder.transform.childCount >= 6;

        GameObject slika = Dete(puzzleHolder, "slika" + broj);
        slika.AddComponent<BoxCollider>().size = new Vector3(velicina.x, velicina.y, 1f);
        Dete(slika, "Slicica").AddComponent<Image>();
        if (broj <= brojUgradjenih)
        {
            PostaviSlicicu(slika, Resources.Load<Texture2D>("PuzlleImages/LargeImages/slika" + broj));
        }
        else if (File.Exists(PutanjaSlicice(broj)))
        {
            PostaviSlicicu(slika, GalleryPhotoContainer.LoadJPG(PutanjaSlicice(broj)));
        }
        Dete(slika, "Okvir");
        Dete(slika, "Reseno").SetActive(false);
        GameObject katanac = Dete(slika, "Locked" + broj);
        katanac.transform.localPosition = new Vector3(0f, 0f, -10f);
        katanac.AddComponent<BoxCollider>().size = new Vector3(velicina.x, velicina.y, 1f);
        katanac.SetActive(zakljucana);
        Dete(slika, "Otkljucano").SetActive(false);
    }

    GameObject Dete(GameObject roditelj, string ime)
    {
        GameObject dete = new GameObject(ime);
        dete.transform.SetParent(roditelj.transform, false);
        return dete;
    }

    /// <summary>
    /// The picture is on disk: the start menu opens with Play. It is not: the start menu opens with
    /// its loading button while GalleryScene downloads it and waits for the file.
    /// </summary>
    public void CheckLargeImageStatus(string broj)
    {
        int indeks = int.Parse(broj);
        string putanja = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + indeks + ".jpg";
        GalleryScene galerija = Camera.main.GetComponent<GalleryScene>();
        bool postoji = File.Exists(putanja);

        _selectedPuzzleSprite = null;
        if (postoji)
        {
            Texture2D tekstura = GalleryPhotoContainer.LoadJPG(putanja);
            _selectedPuzzleSprite = Sprite.Create(tekstura, new Rect(0, 0, tekstura.width, tekstura.height), new Vector2(0.5f, 0.5f));
            listOfPuzzles[indeks]._largeImageDownloaded = true;
            UpdatePlayerPrefsLargeImageStatus(indeks);
        }

        puzzleHolder.SetActive(false);
        galerija.startMenuChooseScreen.SetActive(true);
        galerija.startMenuChooseScreen.GetComponent<StartMenuChooseController>().InitializeStartmenuScreen();
        galerija.playButton.SetActive(postoji);
        galerija.loadingButton.SetActive(!postoji);

        if (!postoji)
        {
            GalleryScene.ucitanaSlika = false;
            galerija.StartCoroutine("DownloadImageOn3G");
            galerija.StartCoroutine("WaitToDownloadImage");
        }
    }

    public void EnableColiderForWiFiButton(bool status)
    {
        GameObject.Find("WiFiButton").GetComponent<BoxCollider>().enabled = status;
    }

    public void SaveAllToPlayerPrefs()
    {
        for (int i = 0; i < listOfPuzzles.Count; i++)
        {
            PlayerPrefsX.SetBool("PuzzleFinished" + i, listOfPuzzles[i]._puzzleFinished);
            PlayerPrefsX.SetBool("LargeImageDownloaded" + i, listOfPuzzles[i]._largeImageDownloaded);
        }
        PlayerPrefs.Save();
    }

    public void SetFinishedPuzzles()
    {
        foreach (Transform slika in puzzleHolder.transform)
        {
            int broj = int.Parse(slika.name.Substring("slika".Length));
            slika.GetChild(2).gameObject.SetActive(listOfPuzzles[broj]._puzzleFinished || Progress.SlikaResena(broj.ToString()));
        }
    }

    public void UpdatePlayerPrefsLargeImageStatus(int broj)
    {
        PlayerPrefsX.SetBool("LargeImageDownloaded" + broj, listOfPuzzles[broj]._largeImageDownloaded);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Called after the activity reports the purchase (Komunikacija keeps "GamePurchased").
    /// </summary>
    public void UnlockAllPuzzles(bool status)
    {
        unlockAll = status;
        if (status)
        {
            foreach (Transform slika in puzzleHolder.transform)
            {
                slika.GetChild(3).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The activity reports Wi-Fi again: the no-internet dialog closes.
    /// </summary>
    public void CheckIfIsConnected()
    {
        if (Podesavanja.IsOnline())
        {
            noInternetDialog.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The native ad overlay on the first screen.
    /// </summary>
    public void ShowNativeInterstitial()
    {
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// After the ad the overlay closes and the gallery goes on.
    /// </summary>
    public void Continue()
    {
        NativeFullScreenObject.transform.GetChild(0).gameObject.SetActive(false);
    }
}
