/*
 * Builds and runs one jigsaw round in a Unity scene. It picks the level's column count and the
 * round's image, derives the row count from the image's shape, and creates one piece per grid
 * cell, each under its own parent in the tray piecesHolder. Each piece's four sides are chosen so
 * neighbours interlock, and a four-letter code of those sides selects its cell in an 8 by 8 decal
 * atlas. The name-to-target map dictionary is the shared record of unplaced pieces.
 * ProveriPozicijuKomada and LoadGame remove entries from it, and once it is empty after PosAreSet
 * is set, Update starts the win coroutine, which writes PlayerPrefs and loads the share scene.
 * Start must run Init before PopuniMapuKomadica and must build the grid before LoadGame or the
 * tray ordering; the help pulse and the parents' move then advance frame by frame from Update
 * through flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using PuzzleData;

/// <summary>
/// OnEnable sizes the board before Start builds on it. Other code can reach the static fields
/// (AllPuzzlePieces, brojKomX, IMG, madeMove) without an instance.
/// </summary>
public class Puzzle : MonoBehaviour
{

    /// <summary>
    /// Maps a row-major index (row * brojKomX + column) to the data of every piece on the current
    /// board. It is filled in RasporediElemente and read for neighbour lookups. Being static it
    /// outlives a scene, so Init clears it before each build; otherwise the Add calls would throw
    /// on duplicate keys.
    /// </summary>
    public static Dictionary<int, PuzzlePieceData> AllPuzzlePieces = new Dictionary<int, PuzzlePieceData>();

    //  Broj komadica po X-osi. Broj komadica po Y-osi se odredjuje tako da slika bude idealna idecimalni broj mozda je da se vadi iz broja komadica po X-osi. 
    public static int brojKomX = 4, brojKomY = 0, ukupanBrKom = 0;
    /// <summary>
    /// When true, RasporediElemente places slika_pozadina over the grid and sizes it to scaleX *
    /// brojKomX * razmak by scaleY * brojKomY * razmak.
    /// </summary>
    public bool bPomocSlika = true;
    /// <summary>
    /// Distance between neighbouring piece centres, in units of the piece scale. With razmak 2 and
    /// scaleX 0.07, columns sit 0.14 apart.
    /// </summary>
    public int razmak = 2;

    //  Promenljive za komadice sa nultu uzlazak i spustanje komadica.
    [SerializeField] public static float maxVisinaKomadica = -1.2f, minVisinaKomadica = -0.9f, pocetnaVisinaKomadica = -1.1f, KorakPomeranja = 0.001f;

    // opsegPomerajaX i opsegPomerajaY su promenljive koji odredjuju do kad mogu da se pomere komadici.
    public static float opsegPomerajaX = 0.0f, opsegPomerajaY = 0.0f;

    public static bool madeMove = false;

    /// <summary>
    /// offsetBack is the offset from the pointer's world point to Kontejner, taken at press time.
    /// Adding it while dragging keeps the grab point under the pointer instead of snapping the
    /// container's origin to it.
    /// </summary>
    public Vector3   offsetBack = new Vector3(0.0f, 0.0f, 0.0f),
                     offsetPart = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Re-enabled in ProveriPozicijuKomada after each correct placement.
    /// </summary>
    public ScrollRect skrolZaPuzle;

    /// <summary>
    /// Names of the tray parents seen by CountChildren, which removes and re-adds each one on every
    /// call.
    /// </summary>
    private List<string> list = new List<string>();

    public static int grupaZadnja;

    public GameObject komadic;
    public AudioSource winSound;

    /// <summary>
    /// Side shapes of the piece being built, shared across iterations of the loop in
    /// RasporediElemente. They are passed on to DodajSlovo, KreirajKomadic and PuzzlePieceData.
    /// </summary>
    private PuzzleData.Strana StrGore;
    private PuzzleData.Strana StrDole;
    private PuzzleData.Strana StrLevo;
    private PuzzleData.Strana StrDesno;
    public bool bPomoc;

    // skalePiece i posPiece promenljive u koju dodajemo trenutne Scale i Position kako bi znali koje one bile kako bi se posle vratile u sabindzija.
    private Vector3 skalePiece, skalePiece2;
    private Vector3 posPiece, posPiece2;
    private GameObject rbPom1, rbPom2;
    /// <summary>
    /// Maps a four-letter side code (top, right, bottom, left) to an atlas cell (column, row).
    /// Created in Init and filled in PopuniMapuKomadica.
    /// </summary>
    private Dictionary<string, Vector2> mapaKomadica; 
    private Vector3 poc_poz, kraj_poz;
    private float scaleX, scaleY;

    /// <summary>
    /// pozadina2's scale, set in OnEnable, bounds the board, and its position is the grid centre.
    /// slika_pozadina is sized to the grid when bPomocSlika is set.
    /// </summary>
    public GameObject slika_pozadina, pozadina1, pozadina2;
    /// <summary>
    /// Image of the current round, set in Start from one of three sources. Its width and height
    /// decide brojKomY and the piece scale, so it must be non-null before RasporediElemente runs.
    /// </summary>
    public static Texture IMG;
    public bool modeSet = false;

    //tacke za scrool
    private RaycastHit hitInfo;
    /// <summary>
    /// Name of the collider under the pointer at press time, or a single space when nothing was
    /// hit. It is reset to a space on release and at the end of ProveriPozicijuKomada.
    /// </summary>
    public  string clickedOn;

    /// <summary>
    /// True while a press that began on Kontejner is held. Each frame, pomeramo then takes the
    /// pointer's world point plus offsetBack.
    /// </summary>
    public bool pomeraj = false;

    public Vector3 pomeramo, mousePocPos, mouseZavPos;

    private float vel;

    private Transform rod;

    /// <summary>
    /// Tray scroll values computed by CountChildren and NewRange. prva_raz and zadnja_raz are the
    /// world x of the first and last tray parent, granica_levo and granica_desno the bounds derived
    /// from them, and opsegVazenja their span. Sx and Sy hold the scale of the last piece built.
    /// </summary>
    public float  prva_raz, zadnja_raz, granica_levo, 
                  granica_desno, Sx, Sy, opsegVazenja,
                  pocetnaPozZaSkrol, velicinaLinije,
                  krajnjaPozZaSkrol;

    public int brojCh;

    private Camera cam;
    private float CamHeight, CamWidth;

    /// <summary>
    /// Maps a piece name to its target position (its built position raised by 0.6 on y) for every
    /// piece not yet placed. Entries leave only through ProveriPozicijuKomada and LoadGame. When
    /// the map is empty while PosAreSet is true, Update starts AnimcijaKraj.
    /// </summary>
    public Dictionary<string, Vector3> dictionary        = new Dictionary<string,Vector3>();
    /// <summary>
    /// Names of the four corner pieces, used by the tray ordering and the corner count.
    /// </summary>
    public  List<string>  ivica = new List<string>();
    /// <summary>
    /// Names of all border pieces, corners included, shuffled by Randomize after the grid is built.
    /// It sets the tray order and the border count in ProveriPozicijuKomada.
    /// </summary>
    public List<string> saStrane = new List<string>();

    /// <summary>
    /// PosAreSet is set only after the grid and dictionary exist, so an empty dictionary before
    /// building cannot end the round. AnimcijaKraj clears it again.
    /// </summary>
    public bool take, PosAreSet = false;
    private Vector3 pomTrans;
    private int iLevel;
    /// <summary>
    /// Set on pointer release in Update: imeDela is the released piece, value its target and pom1
    /// its current position, both with z 0. ProveriPozicijuKomada compares them.
    /// </summary>
    private string imeDela;
    Vector3 value, pom1;
    public GameObject Frame;
    /// <summary>
    /// Uniform scale given to every tray parent. It is chosen per level in Init and also saved to
    /// PlayerPrefs under ScaleSizeForHolder.
    /// </summary>
    public float scaleSizeForHolder;
    /// <summary>
    /// Tray parents in display order: corners first, then the other border pieces, then the rest.
    /// Built by PromesajKomadiceGoreDole.
    /// </summary>
    public List<GameObject> sviElementi = new List<GameObject>();
    public Dictionary<string, Vector3> vratiDictionary()
    {
        return dictionary;
    }

    /// <summary>
    /// Seconds elapsed in the PomocAnim sequence; reset to 0 when the sequence ends after 1.5 s.
    /// </summary>
    private float tPomoc = 0.0f;

    public xmlParser _xmlParser;

   
    /// <summary>
    /// Tray holding one par_ parent per piece. Its child order is the order in which pieces appear.
    /// </summary>
    public GameObject piecesHolder;
    public Text loadingText;
    /// <summary>
    /// While bAnimRazmestanje is true, Update runs AnimacijaPomeranjaKomadica, which advances
    /// fVreme and clears the flag after 1.1 s. SetHelp refuses a hint meanwhile.
    /// </summary>
    private bool bAnimRazmestanje = false;
    private float fVreme = 0.0f;
    
    public bool bKraj = false;

    /// <summary>
    /// cornerCounter and sideCounter count corner and border placements. ProveriPozicijuKomada
    /// compares them with 4 and with the border count to end the corner and edge filters.
    /// </summary>
    private int cornerCounter;
    private int sideCounter;

    /// <summary>
    /// Picks the board and frame scale from the device aspect class. OnEnable runs before Start, so
    /// pozadina2's scale is already in place when RasporediElemente derives the piece size from it.
    /// Its x/y ratios are about 0.655, 0.733 and 0.692 in the three branches.
    /// </summary>
    private void OnEnable()
    {

        if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
        {
            pozadina2.transform.localScale = new Vector2(3.8f, 5.8f);
            Frame.transform.localScale = new Vector3(0.455f, 0.455f, 0.455f);

        }

        else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
        {
            pozadina2.transform.localScale = new Vector2(5.5f, 7.5f);
            Frame.transform.localScale = new Vector3(0.656f, 0.656f, 0.656f);
        }

        else
        {
            pozadina2.transform.localScale = new Vector2(4.5f, 6.5f);
            Frame.transform.localScale = new Vector3(0.537f, 0.537f, 0.537f);
        }

       
    }

    /// <summary>
    /// Saved image id as text. Start parses it unless a phone image is used, and AnimcijaKraj
    /// always parses it, so NazivSlike must hold digits or int.Parse throws FormatException.
    /// </summary>
    string nazSl = " ";

    void Start()
    {

        Input.multiTouchEnabled = false;
        // Init must run first: it sets brojKomX and creates mapaKomadica, which PopuniMapuKomadica
        // then fills. Calling PopuniMapuKomadica twice on the same map would throw on duplicate
        // keys.
        Init();
        PopuniMapuKomadica();
        // The reference image under the board is tinted white at 30% alpha; IMG is assigned to it
        // further down.
        GameObject.Find("slika_ispod").GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
        nazSl = PlayerPrefs.GetString("NazivSlike", "1" );
        Debug.Log(nazSl);
        // Image source: a phone image comes from Postavi.teks; otherwise the id decides. Ids above
        // 48 read pic_<id>.jpg from the persistent data folder, ids below 6 load slika<id> from
        // Resources, and ids 6 to 48 read the same file pattern through LoadJPG. Example: id 3
        // loads PuzlleImages/LargeImages/slika3.
        if (PodesiScenu.SetPhoneImage == false)
        {
            if (int.Parse(nazSl) > 48)
            {
                Debug.Log("NAZIV SLIKE JE VECE OD 48");
                byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) + ".jpg");
                // LoadImage replaces the 512 by 512 starting size with the file's own dimensions,
                // and those later decide brojKomY.
                Texture2D tex = new Texture2D(512, 512);
                tex.LoadImage(fileData);

                IMG = tex;
                Debug.Log(IMG.name);
                
            }
            //Ucitavanje slike iz gallery
            else
            {
                int i = int.Parse(nazSl);

                if (i < 6)
                {
                    string slika = "slika" + i;

                    IMG = (Texture)Resources.Load("PuzlleImages/LargeImages/" + slika);
                    Debug.Log("NAZIV SLIKE: " + nazSl);
                }
                else
                {
                    string path = Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + nazSl + ".jpg";

                    IMG = LoadJPG(path);
                }
                
                
            }
        }
        else
        {
            IMG = Postavi.teks;
        }


        // Runs after Init, so this decides modeSet. Only the saved value ravne gives flat sides; a
        // missing Mode key falls back to oble and gives false.
        if (PlayerPrefs.GetString("Mode", "oble") == "ravne")
        {
            modeSet = true;
        }
        else
        {
            modeSet = false;
        }

        GameObject.Find("slika_ispod").GetComponent<Renderer>().material.SetTexture("_MainTex", IMG);

        // Rows follow the image shape, rounded up. With 4 columns, a 512 by 768 image gives
        // ceil(6.0) = 6 rows and a 512 by 700 image gives ceil(5.47) = 6, so ukupanBrKom is 24.
        brojKomY = Mathf.CeilToInt(brojKomX * (float)IMG.height / IMG.width);

        ukupanBrKom = brojKomX * brojKomY;

        // Builds the pieces, parents, dictionary and lists that LoadGame and the tray ordering
        // both work on. PosAreSet is set only after it, so the empty-dictionary check in Update
        // cannot fire early.
        RasporediElemente(brojKomX, brojKomY);
        madeMove = true;
        PosAreSet = true;
        // A saved game restores groups and positions from PlayerPrefs; otherwise the tray is
        // ordered and the parents are animated.
        if (PlayerPrefs.GetString("LoadGame", "No") == "Yes")
        {
            LoadGame();
        }
        else
        {
            PromesajKomadiceGoreDole();
        }
    }
    //  INICIJALIZACIJA VARIJABLI LEVELA PUZLA
    private void Init()
    {
        // Reads the level and mode from PlayerPrefs and picks the column count and tray scale. A
        // missing PuzzleLEvel key reads as 0 and takes the default case: 4 columns and scale 75.
        // Afterwards it recreates mapaKomadica and clears the static AllPuzzlePieces for the new
        // build.
        try
        {
            iLevel = PlayerPrefs.GetInt("PuzzleLEvel");

            string veze = PlayerPrefs.GetString("Mode");

            if(veze == "oble")
            {
                modeSet = false;
            }
            else
            {
                modeSet = true;
            }

            // Levels 1 to 8 each take a column count from Podesavanja and a tray scale rising from
            // 40 to 150.
            switch (iLevel)
            {
                case 1:
                    brojKomX = Podesavanja.dimenzija_01;
                    scaleSizeForHolder = 40;
                    break;
                case 2:
                    brojKomX = Podesavanja.dimenzija_02;
                    scaleSizeForHolder = 55;
                    break;
                case 3:
                    brojKomX = Podesavanja.dimenzija_03;
                    scaleSizeForHolder = 75;
                    break;
                case 4:
                    brojKomX = Podesavanja.dimenzija_04;
                    scaleSizeForHolder = 90;
                    break;
                case 5:
                    brojKomX = Podesavanja.dimenzija_05;
                    scaleSizeForHolder = 105;
                    break;
                case 6:
                    brojKomX = Podesavanja.dimenzija_06;
                    scaleSizeForHolder = 120;
                    break;
                case 7:
                    brojKomX = Podesavanja.dimenzija_07;
                    scaleSizeForHolder = 135;
                    break;
                case 8:
                    brojKomX = Podesavanja.dimenzija_08;
                    scaleSizeForHolder = 150;
                    break;
                default:
                    brojKomX = 4;
                    scaleSizeForHolder = 75;
                    break;
            }

        }
        catch
        {
            // If anything above throws, only the column count falls back to 4; scaleSizeForHolder
            // keeps whatever value it had.
            brojKomX = 4;
        }

        mapaKomadica = new Dictionary<string, Vector2>();
        AllPuzzlePieces.Clear();
    }

    private void Update()
    {
        // Each frame, the help pulse and the parents' move advance while their flags are set, then
        // the win check runs, and pointer input is handled last.
        if (bPomoc)
        {
            PomocAnim();
        }

        if(bAnimRazmestanje)
        {
            AnimacijaPomeranjaKomadica();
        }

        // AnimcijaKraj clears PosAreSet before its first wait, so this starts the coroutine only
        // once.
        if (dictionary.Count == 0 && PosAreSet)  
        {
            StartCoroutine(AnimcijaKraj());
        }
        //skrolovanje 

        if (Input.GetMouseButtonDown(0))
        {
            clickedOn = " ";
            mousePocPos = Input.mousePosition;
            // Records what the press hit. A piece name is kept until release, when it is looked up
            // in dictionary.
            clickedOn = RaycastFunct(Input.mousePosition);
            // A press on the tray container "Kontejner" drags it (PomerajSlajder follows pomeramo).
            pomeraj = clickedOn == "Kontejner";
            if (pomeraj)
            {
                offsetBack = GameObject.Find("Kontejner").transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        if (pomeraj)
        {
            pomeramo = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offsetBack;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Only piece names contain pp_r. For a released piece that was already placed, the
            // dictionary lookup throws and the catch leaves value and pom1 as they were. imeDela
            // still holds the name, so ProveriPozicijuKomada finds no key and returns false.
            if (clickedOn.Contains("pp_r"))
            {
                try
                {
                    imeDela = GameObject.Find(clickedOn).transform.name;
                    value = new Vector3(dictionary[imeDela].x, dictionary[imeDela].y, 0.0f);
                    pom1 = new Vector3(GameObject.Find(imeDela).transform.position.x, GameObject.Find(imeDela).transform.position.y, 0.0f);

                }
                catch
                {

                }
            }
            clickedOn = " ";
            pomeraj = false;
        }
    }

    public void SetHelp()
    {
        Debug.Log("Call Help!");
        // A hint is refused while the help pulse or the parents' move is running.
        if(!bPomoc && !bAnimRazmestanje)
        {
            ShowHint();
        }
        
    }

    GameObject instanciran;
    bool hintShown = false;
    public void ShowHint()
    {
        
        // Only one hint at a time: hintShown stays true until UnistiHintObjekat clears it one
        // second later.
        if(!hintShown)
        {
            hintShown = true;
            string imeDela = string.Empty;
            // Takes the first tray parent, in sibling order, whose piece renderer is visible to
            // any camera. If none is visible, imeDela stays empty and the lookup below throws.
            for (int i = 0; i < piecesHolder.transform.childCount; i++)
            {
                if (piecesHolder.transform.GetChild(i).GetChild(0).GetComponent<Renderer>().isVisible)
                {
                    imeDela = piecesHolder.transform.GetChild(i).GetChild(0).name;
                    break;
                }
            }

            Debug.Log("ime dela: " + imeDela);
            // The hint is a copy of that piece placed at its target. A piece with no dictionary
            // entry throws KeyNotFoundException, which the catch swallows: no copy appears, but
            // the one-second timer still runs.
            try
            {
                Vector3 value = new Vector3(dictionary[imeDela].x, dictionary[imeDela].y, 0.0f);
                Debug.Log("Value: " + value);

                GameObject obj = GameObject.Find(imeDela);

                instanciran = Instantiate(obj, value, Quaternion.identity);
            }
            catch
            {
                
            }

            StartCoroutine("UnistiHintObjekat");
        }
        
    }

    /// <summary>
    /// Removes the hint copy after one second and allows the next hint.
    /// </summary>
    IEnumerator UnistiHintObjekat()
    {
        yield return new WaitForSeconds(1f);
        Destroy(instanciran);
        hintShown = false;
    }

    //Metoda prikazuje pomoc  
    private void PrikaziPomoc()
    {
        // Chooses a random loose piece and a loose neighbour, then sets bPomoc so Update plays
        // PomocAnim on the pair. Loose means a parent with a single child whose collider is still
        // enabled; placed pieces have their collider turned off.
        try
        {
            GameObject[] objekti = GameObject.FindGameObjectsWithTag("PuzzlePieceParent");

            List<GameObject> roditelji = new List<GameObject>();
            List<PuzzlePieceData> prazanKomad = new List<PuzzlePieceData>();

            for (int i = 0; i < objekti.Length; i++)
            {
                if (objekti[i].transform.childCount == 1 && objekti[i].transform.GetChild(0).GetComponent<BoxCollider>().enabled)
                {
                    roditelji.Add(objekti[i]);
                }
            }

            // At least two candidates are needed; with only one loose piece left, no help is
            // shown.
            if (roditelji.Count > 1)
            {
                // Random.Range with int arguments excludes the maximum, so the index lies in 0 to
                // Count - 1.
                int indexKomada = Mathf.FloorToInt(UnityEngine.Random.Range(0, roditelji.Count));
                GameObject roditelj = roditelji[indexKomada];
                int index = roditelj.transform.GetChild(0).GetComponent<PuzzlePiece>().redniBroj;

                skalePiece = AllPuzzlePieces[index].komadic.transform.localScale;

                try
                {
                    // index - 1 is added only when this piece's redX is above 0, and index + 1
                    // only when that piece's redX is above 0. The vertical neighbours at index ±
                    // brojKomX are missing above the first row and below the last; those lookups
                    // throw KeyNotFoundException and the empty catches skip them.
                    if (AllPuzzlePieces[index].redX > 0)
                    {
                        prazanKomad.Add(AllPuzzlePieces[index - 1]);
                    }
                }
                catch
                {

                }

                try
                {
                    if (AllPuzzlePieces[index + 1].redX > 0)
                    {
                        prazanKomad.Add(AllPuzzlePieces[index + 1]);
                    }
                }
                catch
                {

                }

                try
                {
                    prazanKomad.Add(AllPuzzlePieces[index - brojKomX]);
                }
                catch
                {

                }

                try
                {
                    prazanKomad.Add(AllPuzzlePieces[index + brojKomX]);
                }
                catch
                {

                }

                int k = 0;
                indexKomada = Mathf.FloorToInt(UnityEngine.Random.Range(0, prazanKomad.Count));
                // Takes the first candidate, in the order index - 1, index + 1, index - brojKomX,
                // index + brojKomX, whose collider is enabled. If none qualifies, bPomoc stays
                // false and nothing animates.
                for (; k < prazanKomad.Count; k++)
                {
                    int m = prazanKomad[k].redniBroj;

                    if (AllPuzzlePieces[m].komadic.transform.GetComponent<BoxCollider>().enabled)
                    {
                        skalePiece = AllPuzzlePieces[m].komadic.transform.localScale;
                        // The pulse grows to 1.2 times the neighbour's scale, and both pieces are
                        // animated between skalePiece and skalePiece2.
                        skalePiece2 = skalePiece * 1.2f;

                        rbPom1 = AllPuzzlePieces[index].komadic; // index je kom. da se pomeri
                        rbPom2 = AllPuzzlePieces[m].komadic; // m je index prezenog okoliskog komada
                        posPiece = rbPom1.transform.position;
                        posPiece2 = rbPom2.transform.position;

                        bPomoc = true;
                        break;
                    }
                }
            }
        }
        catch
        {

        }
    }

    //Pomaze metodi PrikaziPomoc() da napravi animaciju pomoci.
    private void PomocAnim()
    {

        // Timeline in seconds. Up to 0.5, the chosen piece is drawn in front (z offset -6 against
        // -5) and grows, reaching full size at 0.25 because Slerp clamps t * 4 to 1. From 0.5 to
        // 1.0 it shrinks back by 0.75 while the neighbour grows, and after 0.625 the neighbour
        // moves in front. From 1.0 to 1.5 the neighbour shrinks back by 1.25. After that both are
        // reset and the flag is cleared.
        tPomoc += Time.deltaTime;

        if (tPomoc < 0.5f)
        {
            rbPom1.transform.position = posPiece + new Vector3(0.0f, 0.0f, -6.0f);
            rbPom2.transform.position = posPiece2 + new Vector3(0.0f, 0.0f, -5.0f);
            rbPom1.transform.localScale = Vector3.Slerp(skalePiece, skalePiece2, tPomoc * 4);

        }
        else if (tPomoc < 1.0f)
        {
            rbPom1.transform.localScale = Vector3.Slerp(skalePiece, skalePiece2, 1 - (tPomoc - 0.5f) * 4);
            rbPom2.transform.localScale = Vector3.Slerp(skalePiece, skalePiece2, (tPomoc - 0.5f) * 4);

            if (tPomoc > 0.625f)
            {
                rbPom1.transform.position = posPiece + new Vector3(0.0f, 0.0f, -5.0f);
                rbPom2.transform.position = posPiece2 + new Vector3(0.0f, 0.0f, -6.0f);
            }
        }
        else if (tPomoc < 1.5f)
        {
            rbPom1.transform.localScale = skalePiece;
            rbPom2.transform.localScale = Vector3.Slerp(skalePiece2, skalePiece, (tPomoc - 1f) * 4);

        }
        else
        {
            rbPom2.transform.localScale = skalePiece;
            bPomoc = false;
            tPomoc = 0;

            // Both end at their saved x and y with z offset -0.2 from where the pulse started.
            rbPom1.transform.position = posPiece + new Vector3(0.0f, 0.0f, -0.2f);
            rbPom2.transform.position = posPiece2 + new Vector3(0.0f, 0.0f, -0.2f);
        }
    }

    //  Popunjava se mapa MapaKomadica. Ova mapa odredjuje tacnu poziciju texture u atlasu tj. defilniše lokaciju od sve komadice.
    private void PopuniMapuKomadica()
    {
        // Keys are the codes DodajSlovo builds in the order top, right, bottom, left, with I, U
        // and R for the three shapes. Each value is a cell (column, row) of an 8 by 8 atlas, 64
        // entries in all. Any code RasporediElemente produces must be a key here, or its lookup
        // throws; flat mode always uses IIII.
        mapaKomadica.Add("IIII", new Vector2(0.0f, 0.0f));
        mapaKomadica.Add("IUII", new Vector2(0.0f, 1.0f));
        mapaKomadica.Add("IIIU", new Vector2(0.0f, 2.0f));
        mapaKomadica.Add("UUIU", new Vector2(0.0f, 3.0f));
        mapaKomadica.Add("RIII", new Vector2(0.0f, 4.0f));
        mapaKomadica.Add("IIRI", new Vector2(0.0f, 5.0f));
        mapaKomadica.Add("IRII", new Vector2(0.0f, 6.0f));
        mapaKomadica.Add("IIIR", new Vector2(0.0f, 7.0f));
        mapaKomadica.Add("UUUU", new Vector2(1.0f, 0.0f));
        mapaKomadica.Add("IIUI", new Vector2(1.0f, 1.0f));
        mapaKomadica.Add("UIII", new Vector2(1.0f, 2.0f));
        mapaKomadica.Add("UIUU", new Vector2(1.0f, 3.0f));
        mapaKomadica.Add("RIIU", new Vector2(1.0f, 4.0f));
        mapaKomadica.Add("IIRU", new Vector2(1.0f, 5.0f));
        mapaKomadica.Add("URII", new Vector2(1.0f, 6.0f));
        mapaKomadica.Add("UIIR", new Vector2(1.0f, 7.0f));
        mapaKomadica.Add("RIIR", new Vector2(2.0f, 0.0f));
        mapaKomadica.Add("RUIR", new Vector2(2.0f, 1.0f));
        mapaKomadica.Add("RIUR", new Vector2(2.0f, 2.0f));
        mapaKomadica.Add("RUUR", new Vector2(2.0f, 3.0f));
        mapaKomadica.Add("RUII", new Vector2(2.0f, 4.0f));
        mapaKomadica.Add("IURI", new Vector2(2.0f, 5.0f));
        mapaKomadica.Add("IRUI", new Vector2(2.0f, 6.0f));
        mapaKomadica.Add("IIUR", new Vector2(2.0f, 7.0f));
        mapaKomadica.Add("RRII", new Vector2(3.0f, 0.0f));
        mapaKomadica.Add("RRIU", new Vector2(3.0f, 1.0f));
        mapaKomadica.Add("RRUI", new Vector2(3.0f, 2.0f));
        mapaKomadica.Add("RRUU", new Vector2(3.0f, 3.0f));
        mapaKomadica.Add("RUIU", new Vector2(3.0f, 4.0f));
        mapaKomadica.Add("IURU", new Vector2(3.0f, 5.0f));
        mapaKomadica.Add("URUI", new Vector2(3.0f, 6.0f));
        mapaKomadica.Add("UIUR", new Vector2(3.0f, 7.0f));
        mapaKomadica.Add("IIRR", new Vector2(4.0f, 0.0f));
        mapaKomadica.Add("UIRR", new Vector2(4.0f, 1.0f));
        mapaKomadica.Add("IURR", new Vector2(4.0f, 2.0f));
        mapaKomadica.Add("UURR", new Vector2(4.0f, 3.0f));
        mapaKomadica.Add("RIUI", new Vector2(4.0f, 4.0f));
        mapaKomadica.Add("UIRI", new Vector2(4.0f, 5.0f));
        mapaKomadica.Add("IRIU", new Vector2(4.0f, 6.0f));
        mapaKomadica.Add("IUIR", new Vector2(4.0f, 7.0f));
        mapaKomadica.Add("IRRI", new Vector2(5.0f, 0.0f));
        mapaKomadica.Add("URRI", new Vector2(5.0f, 1.0f));
        mapaKomadica.Add("IRRU", new Vector2(5.0f, 2.0f));
        mapaKomadica.Add("URRU", new Vector2(5.0f, 3.0f));
        mapaKomadica.Add("RIUU", new Vector2(5.0f, 4.0f));
        mapaKomadica.Add("UIRU", new Vector2(5.0f, 5.0f));
        mapaKomadica.Add("URIU", new Vector2(5.0f, 6.0f));
        mapaKomadica.Add("UUIR", new Vector2(5.0f, 7.0f));
        mapaKomadica.Add("IIUU", new Vector2(6.0f, 0.0f));
        mapaKomadica.Add("UIIU", new Vector2(6.0f, 1.0f));
        mapaKomadica.Add("IUUI", new Vector2(6.0f, 2.0f));
        mapaKomadica.Add("UUII", new Vector2(6.0f, 3.0f));
        mapaKomadica.Add("RUUI", new Vector2(6.0f, 4.0f));
        mapaKomadica.Add("UURI", new Vector2(6.0f, 5.0f));
        mapaKomadica.Add("IRUU", new Vector2(6.0f, 6.0f));
        mapaKomadica.Add("IUUR", new Vector2(6.0f, 7.0f));
        mapaKomadica.Add("IUIU", new Vector2(7.0f, 0.0f));
        mapaKomadica.Add("UIUI", new Vector2(7.0f, 1.0f));
        mapaKomadica.Add("IUUU", new Vector2(7.0f, 2.0f));
        mapaKomadica.Add("UUUI", new Vector2(7.0f, 3.0f));
        mapaKomadica.Add("RUUU", new Vector2(7.0f, 4.0f));
        mapaKomadica.Add("UURU", new Vector2(7.0f, 5.0f));
        mapaKomadica.Add("URUU", new Vector2(7.0f, 6.0f));
        mapaKomadica.Add("UUUR", new Vector2(7.0f, 7.0f));
    }

    /* Metoda koja unosi cifru u _rec na osnovu strane.
     * _rec = je string koji sadrzi cifre koji predstavlja broj komada. Tacna pozicija komada je u teksturi jednog atlasa, atlas je sortiran po x tacnjeje je u prvom redu prvi komad, na drugi komad,...
     *_strana = strana ispupcenje, udubljenja ili ravno
     */
    private void DodajSlovo(ref string _rec, PuzzleData.Strana _strana)
    {
        // Appends one letter per side: ispupcenje gives I, udubljenje U and ravno R. Any other
        // value appends nothing, and the resulting short key would not be found in mapaKomadica.
        string pomStr = string.Empty;

        switch (_strana)
        {
            case PuzzleData.Strana.ispupcenje:
                pomStr = "I";
                break;
            case PuzzleData.Strana.udubljenje:
                pomStr = "U";
                break;
            case PuzzleData.Strana.ravno:
                pomStr = "R";
                break;
        }

        _rec += pomStr;
    }

    /*
     * Metoda koja rasporedjuje objekte komadice puzla.
     */
    public void RasporediElemente(int _brojKomX, int _brojKomY)
    {
        // The piece scale compares the image's aspect ratio, floored at 0.69, with the board's.
        // Example: board 4.5 by 6.5 (ratio 0.692), a 512 by 768 image (0.667, raised to 0.69) and
        // 4 columns. The image is not wider than the board, so scaleX = 6.5 * 0.69 / (4 * 16.2) ≈
        // 0.0692, and scaleY equals it.
        float aspectRatio = (float)IMG.width / IMG.height;
        
        float backgroundAspectRatio = pozadina2.transform.localScale.x / pozadina2.transform.localScale.y;

        if (aspectRatio < 0.69f)
        {
            aspectRatio = 0.69f;
        }

        // An image wider than the board is fitted by width; otherwise it is fitted by the board's
        // height times the image ratio.
        if (aspectRatio > backgroundAspectRatio)
        {
            scaleX = pozadina2.transform.localScale.x / (brojKomX * 16.2f);
            scaleY = scaleX;
        }
        else
        {
            scaleX = (pozadina2.transform.localScale.y * aspectRatio) / (brojKomX * 16.2f);
            scaleY = scaleX;
        }

        int index = 0;

        // The loops run over the static brojKomY rows and brojKomX columns, row by row, so index
        // always equals k * brojKomX + i when a piece is added.
        for (int k = 0; k < brojKomY;k++)
        {
            for (int i = 0; i < brojKomX; i++)
            {
                // Flat mode gives every side ravno. Otherwise each side starts as ispupcenje and
                // is set below.
                if (modeSet)
                {
                    StrDole = PuzzleData.Strana.ravno;
                    StrGore = PuzzleData.Strana.ravno;
                    StrLevo = PuzzleData.Strana.ravno;
                    StrDesno = PuzzleData.Strana.ravno;
                }
                else
                {
                    StrDole = PuzzleData.Strana.ispupcenje;
                    StrGore = PuzzleData.Strana.ispupcenje;
                    StrLevo = PuzzleData.Strana.ispupcenje;
                    StrDesno = PuzzleData.Strana.ispupcenje;


                    // The top must complement the bottom of the piece above, at index - brojKomX,
                    // which was built one row earlier. The top row is flat.
                    if (k == 0)
                    {
                        StrGore = PuzzleData.Strana.ravno;
                    }
                    else
                    {
                        if (AllPuzzlePieces[index - brojKomX].komadic.GetComponent<CombineSides>().StrDole == PuzzleData.Strana.ispupcenje)
                        {
                            StrGore = PuzzleData.Strana.udubljenje;
                        }
                        else
                        {
                            StrGore = PuzzleData.Strana.ispupcenje;
                        }

                    }

                    if (k == brojKomY - 1)
                    {
                        StrDole = PuzzleData.Strana.ravno;
                    }
                    else
                    {
                        // Random.Range(0, 2) with ints returns 0 or 1, so each inner bottom side
                        // is ispupcenje or udubljenje with equal odds. The last row's bottom is
                        // flat.
                        int pomInt = Mathf.FloorToInt(UnityEngine.Random.Range(0, 2));

                        if (pomInt == 0)
                        {
                            StrDole = PuzzleData.Strana.ispupcenje;
                        }
                        else
                        {
                            StrDole = PuzzleData.Strana.udubljenje;
                        }
                    }

                    if (i == 0)
                    {
                        StrLevo = PuzzleData.Strana.ravno;
                    }
                    else
                    {
                        // The left side complements the right side of the previous piece in the
                        // same row; column 0 is flat.
                        if (AllPuzzlePieces[index - 1].komadic.GetComponent<CombineSides>().StrDesno == PuzzleData.Strana.ispupcenje)
                        {
                            StrLevo = PuzzleData.Strana.udubljenje;
                        }
                        else
                        {
                            StrLevo = PuzzleData.Strana.ispupcenje;
                        }
                    }
                    if (i == brojKomX - 1)
                    {
                        StrDesno = PuzzleData.Strana.ravno;
                    }
                    else
                    {
                        // Inner right sides are picked at random like the bottoms, and the last
                        // column's right side is flat.
                        int pomInt = Mathf.FloorToInt(UnityEngine.Random.Range(0, 2));

                        if (pomInt == 0)
                        {
                            StrDesno = PuzzleData.Strana.ispupcenje;
                        }
                        else
                        {
                            StrDesno = PuzzleData.Strana.udubljenje;
                        }
                    }
                }

                string pomS = string.Empty;

                if (modeSet)
                {
                    pomS = "IIII";
                }
                else
                {
                    DodajSlovo(ref pomS, StrGore);
                    DodajSlovo(ref pomS, StrDesno);
                    DodajSlovo(ref pomS, StrDole);
                    DodajSlovo(ref pomS, StrLevo);
                }
                // Each piece is a fresh copy of the komadic prefab. Later pieces read StrDole and
                // StrDesno back from this piece's CombineSides when choosing their top and left
                // sides.
                GameObject pom = Instantiate(komadic);
                pom.GetComponent<CombineSides>().KreirajKomadic(StrGore, StrDole, StrLevo, StrDesno, brojKomX,brojKomY, i, k);
                pom.transform.GetComponent<Renderer>().material.mainTexture = IMG;

                // The decal scale is the grid size over 16, and the offset moves by 1/16 per
                // column and row and by 0.125 per atlas cell. Example: code IIII (cell 0,0),
                // column 1, row 0, with 6 rows gives xOfst = 0.03125 - 0.0625 = -0.03125 and yOfst
                // = 9/16 + 0.03125 = 0.59375.
                float xVal = brojKomX / 16.0f;
                float yVal = brojKomY / 16.0f;
                float xoffsetPom = 0.03125f;
                float yoffsetPom = (15 - brojKomY) / 16.0f + 0.03125f;

                Vector2 pomocnaPozicijaKomada = mapaKomadica[pomS];

                float xOfst = xoffsetPom + 0.125f * pomocnaPozicijaKomada.x - i / 16.0f;
                float yOfst = yoffsetPom - 0.125f * pomocnaPozicijaKomada.y + k / 16.0f;

                pom.transform.GetComponent<Renderer>().material.SetTextureScale("_DecalTex", new Vector2(xVal, yVal));
                pom.transform.GetComponent<Renderer>().material.SetTextureOffset("_DecalTex", new Vector2(xOfst, yOfst));
                pom.transform.localScale = new Vector3(scaleX, scaleY, 0.1f);

                // Centres the grid on pozadina2. With 4 columns and razmak 2, the x offsets are
                // -3, -1, 1 and 3 times scaleX. Rows step down by 2 * scaleY, starting from
                // +(brojKomY - 1) * scaleY, and z ends at pozadina2's z - 0.5.
                pom.transform.position = new Vector3(i * razmak * scaleX, -k * razmak * scaleY, -1) + pozadina2.transform.position - new Vector3((brojKomX - 1) * razmak * scaleX, -(brojKomY - 1) * razmak * scaleY, -1) * 0.5f;

                // Name format pp_r<index:3>_x<column:2>_y<row:2>; for example, index 7 at column
                // 3, row 1 gives pp_r007_x03_y01, and its parent is named par_007. Update relies
                // on the pp_r prefix, and the tray code relies on par.
                pom.name = "pp_r" + index.ToString().PadLeft(3, '0') + "_x" + i.ToString().PadLeft(2, '0') + "_y" + k.ToString().PadLeft(2, '0');

                // Each piece gets its own tagged parent under piecesHolder, placed at the piece's
                // position so that parenting leaves the piece where it is. LoadGame can later
                // regroup pieces under saved parents.
                GameObject par = new GameObject("par_" + index.ToString().PadLeft(3, '0'));
                par.AddComponent<RectTransform>();
                par.tag = "PuzzlePieceParent";
                par.transform.position = pom.transform.position;
                pom.transform.parent = par.transform;

                par.transform.SetParent(piecesHolder.transform);

                par.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 1.5f);
                // The parent's scale multiplies the piece's world size while it sits in the tray;
                // LoadGame resets it to one for the pieces it places.
                par.transform.localScale = new Vector3(scaleSizeForHolder, scaleSizeForHolder, 1.0f);
                PlayerPrefs.SetFloat("ScaleSizeForHolder", scaleSizeForHolder);

                Sx = pom.transform.localScale.x;
                Sy = pom.transform.localScale.y;

                // povecava po Y da bi mg bio pomeren gore zbog zaokruzivanja inace izgleda ok

                Vector3 pom2 = new Vector3(pom.transform.position.x, pom.transform.position.y + 0.6f, pom.transform.position.z);

                Debug.Log("POZ PAR: " + pom2.y);

                // The stored target is the built position raised by 0.6 on y, the same raise given
                // to slika_pozadina. A repeated name would make Add throw.
                dictionary.Add(pom.name, pom2);

                if (k == 0 && i == 0 || ((i == 0 && k == brojKomY - 1) || (k == 0 && i == brojKomX - 1)) || (i == brojKomX - 1 && k == brojKomY - 1))
                {
                    ivica.Add(pom.name);
                }

                // Every border piece, corners included, so a 4 by 6 grid gives 16 names.
                if (k == 0 || i == 0 || k == brojKomY - 1 || i == brojKomX - 1)
                {
                    saStrane.Add(pom.name);
                }


                PuzzlePieceData pomPPD = new PuzzlePieceData(pom, pom.transform.position, index, i, k, razmak, scaleX, scaleY, StrGore, StrDole, StrLevo, StrDesno);
                // Add throws if the index is already present, which is why Init clears the static
                // map first.
                AllPuzzlePieces.Add(index, pomPPD);

                index++;
            }
            // This sits inside the row loop, so it runs once per row with the same values.
            if (bPomocSlika)
            {
                slika_pozadina.transform.localPosition = pozadina2.transform.position + new Vector3(0.0f,0.6f,-0.1f);
                slika_pozadina.transform.localScale = new Vector3(scaleX * brojKomX * razmak, scaleY * brojKomY * razmak, 1.0f);
            }
        }
        // Randomize empties the list it is given and returns a new one, so saStrane is reassigned
        // rather than shuffled in place.
        saStrane = Randomize(saStrane);

        Canvas.ForceUpdateCanvases();

        // The coroutine runs up to its first wait at once, so piecesHolder is already inactive
        // when Start continues.
        StartCoroutine("UgasiIUpaliContent");
    }

    /// <summary>
    /// Repeatedly moves a random element from list to the end of the result, which gives a uniform
    /// shuffle. The caller's list ends empty.
    /// </summary>
    public static List<T> Randomize<T>(List<T> list)
    {
        List<T> randomizedList = new List<T>();
        System.Random rnd = new System.Random();
        while (list.Count > 0)
        {
            int index = rnd.Next(0, list.Count); //pick a random item from the master list
            randomizedList.Add(list[index]); //place it at the end of the randomized list
            list.RemoveAt(index);
        }
        return randomizedList;
    }

    //Ugasi i Upali UI koji kontrolise kontejner(effekat usporenja)
    private IEnumerator UgasiIUpaliContent()
    {
        // Shows the loading text and hides the tray for two seconds. The true, false, true
        // sequence after the wait sends OnEnable, then OnDisable, then OnEnable again to the
        // active components under piecesHolder.
        loadingText.gameObject.SetActive(true);
        StartCoroutine("LoadingTextAnimation");
        piecesHolder.SetActive(false);

        yield return new WaitForSeconds(2f);

        piecesHolder.SetActive(true);
        piecesHolder.SetActive(false);
        piecesHolder.SetActive(true);

        loadingText.gameObject.SetActive(false);
    }

    //Animacija za loading test
    private IEnumerator LoadingTextAnimation()
    {
        // Shows the text _xmlParser returns for 1, then appends a dot every 0.4 s, three dots in
        // all.
        loadingText.text = _xmlParser.VratiMiTekst(1);
        for (int i = 0; i < 3; i++)
        {
            loadingText.text += '.';
            yield return new WaitForSeconds(0.4f);
            if (i == 3)
            {
                loadingText.text = _xmlParser.VratiMiTekst(1);
                i = 0;
            }
        }
    }

    /// <summary>
    /// Orders the tray and starts the parents' move. sviElementi is filled in three passes: corners
    /// in child order, then border pieces in saStrane's shuffled order, then every remaining parent
    /// in child order. Name checks keep any parent from being added twice.
    /// </summary>
    public void PromesajKomadiceGoreDole()
    {
        Debug.Log("PromesajKomadiceGoreDole");

        PuzzlePieceData[] prom = new PuzzlePieceData[ukupanBrKom];

        for (int i = 0; i < ukupanBrKom; i++)
        {
            prom[i] = AllPuzzlePieces[i];
        }

        for (int i = 0; i < 100; i++)
        {
            int a = Mathf.FloorToInt(UnityEngine.Random.Range(0, ukupanBrKom));
            PuzzlePieceData pomPPD = prom[a];
            int b = Mathf.FloorToInt(UnityEngine.Random.Range(0, ukupanBrKom));

            prom[a] = prom[b];
            prom[b] = pomPPD;
        }


        for (int i = 0; i < piecesHolder.transform.childCount; i++)
        {
            for (int k = 0; k < ivica.Count; k++)
            {
                if (piecesHolder.transform.GetChild(i).GetChild(0).name == ivica[k])
                {
                    sviElementi.Add(piecesHolder.transform.GetChild(i).gameObject);
                }
            }
        }

        for (int i = 0; i < saStrane.Count; i++)
        {
            for (int k = 0; k < piecesHolder.transform.childCount; k++)
            {
                if (piecesHolder.transform.GetChild(k).GetChild(0).name == saStrane[i])
                {
                    if (!sviElementi.Any(objekat => objekat.transform.GetChild(0).gameObject.name == piecesHolder.transform.GetChild(k).GetChild(0).name))
                    {
                        sviElementi.Add(piecesHolder.transform.GetChild(k).gameObject);
                    }
                }
            }
        }

        for (int i = 0; i < piecesHolder.transform.childCount; i++)
        {
            if (!sviElementi.Any(objekat => objekat.transform.GetChild(0).gameObject.name == piecesHolder.transform.GetChild(i).GetChild(0).name))
            {
                sviElementi.Add(piecesHolder.transform.GetChild(i).gameObject);
            }

        }

        for (int i = 0; i < sviElementi.Count(); i++)
        {
            for (int k = 0; k < piecesHolder.transform.childCount; k++)
            {
                // Indexes are applied in increasing order, and moving a child to index i never
                // disturbs positions 0 to i - 1. After the pass, the child order equals
                // sviElementi.
                if (sviElementi[i].transform.GetChild(0).name == piecesHolder.transform.GetChild(k).GetChild(0).name)
                {
                    piecesHolder.transform.GetChild(k).SetSiblingIndex(i);
                }
            }

        }

        // Update now runs AnimacijaPomeranjaKomadica, starting from fVreme 0.
        bAnimRazmestanje = true;
        fVreme = 0.0f;
    }

    private void AnimacijaPomeranjaKomadica()
    {
        // Lerp clamps its factor to 1, so from 1.0 s on every entry holds ZadataPozicijaRoditelja;
        // the last 0.1 s before the flag clears repeats that end value. Keys 0 to ukupanBrKom - 1
        // must all be present in AllPuzzlePieces.
        fVreme += Time.deltaTime;

        for (int i = 0; i < ukupanBrKom; i++)
        {
            AllPuzzlePieces[i].TrenutnaPozicijaRoditelja = Vector3.Lerp(AllPuzzlePieces[i].PocetnaPozicijaRoditelja, AllPuzzlePieces[i].ZadataPozicijaRoditelja, fVreme);
        }

        if (fVreme > 1.1f)
        {
            bAnimRazmestanje = false;
        }
    }

    private IEnumerator AnimcijaKraj()
    {
        PosAreSet = false;

        // Progress.ResiSliku is called only for images not taken from the phone whose Sastavljena
        // key still reads gubitak, which is also the default when the key is missing.
        if (PodesiScenu.SetPhoneImage == false && PlayerPrefs.GetString("Sastavljena" + nazSl, "gubitak") == "gubitak")
        {
            Progress.ResiSliku(nazSl);
        }

        if (PlayerPrefs.GetString("Effect", "ON") == "ON" && !winSound.isPlaying)
        {
            winSound.loop = false;
            winSound.Play();
        }

        // After 1.4 s the scene's content is cleared through PodesiScenu.BrisiSve, and LoadGame is
        // reset to No so the next start builds a fresh round.
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("SetSettings").GetComponent<PodesiScenu>().BrisiSve();
        PlayerPrefs.SetString("LoadGame", "No");
        PlayerPrefs.SetString("Scena", "Home");
        PlayerPrefs.SetString("Staza", "nema");
        bKraj = true;

        PlayerPrefs.SetInt("AB_testing",1);
        if(PlayerPrefs.GetInt("AB_testing",1) == 1)
        {
            // Analytics events are named Solved puzzle followed by
            // GalleryScene.selectedImageIndex.
            Komunikacija._instance.LogOnFlurry("Solved puzzle" + GalleryScene.selectedImageIndex);
            Komunikacija._instance.LogOnFirebase("Solved puzzle" + GalleryScene.selectedImageIndex);
        }

        if (int.Parse(nazSl) > 48)
        {
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + Podesavanja.ime_foldera + Podesavanja.ime_foldera_slike + "/pic_" + int.Parse(PlayerPrefs.GetString("NazivSlike", "1")) + ".jpg");
            Texture2D tex = new Texture2D(512, 512);
            tex.LoadImage(fileData);

            Sprite mSprite = Sprite.Create(tex, new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f));
            mSprite.name = nazSl;
        }
        SceneManager.LoadScene("04. ShareScreen");
    }
    #region skrol
    /// <summary>
    /// Returns the name of the first collider hit by a ray from the main camera through the
    /// pointer, or a single space when nothing is hit. Placed pieces, whose collider is disabled,
    /// cannot be picked.
    /// </summary>
    private string RaycastFunct(Vector3 mousePosition)
    {
        hitInfo = new RaycastHit();
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
        {
            return hitInfo.transform.name;
        }
        return " ";
    }

    /// <summary>
    /// Counts the tray parents whose name contains par and whose first child's MeshRenderer is
    /// enabled, that is, pieces not hidden by the corner or edge filter. It also refreshes the
    /// cached camera size: height 2 * orthographicSize, width height * aspect.
    /// </summary>
    private int brojDece(Transform a)
    {
        cam = Camera.main;
        CamHeight = 2f * cam.orthographicSize;
        CamWidth = CamHeight * cam.aspect;

        int i = 0;
        foreach (Transform child in a)
        {
            if (child.name.Contains("par"))
            {
                if (child.GetChild(0).GetComponent<MeshRenderer>().enabled == true)
                {
                    i++;
                }
            }
        }
        return i;
    }

    /// <summary>
    /// Realigns the tray container, recomputes its scroll bounds and returns the number of par
    /// children of a. Kontejner's x is set to 0 first, so prva_raz and zadnja_raz are measured with
    /// the container at x 0.
    /// </summary>
    public int CountChildren(Transform a)
    {
        granica_desno = 0.0f;
        zadnja_raz = 0.0f;
        GameObject.Find("Kontejner").transform.position = new Vector3(0.0f, GameObject.Find("Kontejner").transform.position.y, GameObject.Find("Kontejner").transform.position.z);

        bool jePrva = false;

        foreach (Transform child in a)
        {
            if (child.name.Contains("par"))
            {
                // Each name is removed here and added again below, so a name already present in
                // list is not doubled.
                list.Remove(child.name);
            }
        }

        cam = Camera.main;
        CamHeight = 2f * cam.orthographicSize;
        CamWidth = CamHeight * cam.aspect;

        int i = 0;

        foreach (Transform child in a)
        {
            if (child.name.Contains("par"))
            {
                list.Add(child.name);

                i++;

                if (jePrva == false)
                {
                    Debug.Log("Position first" + child.position.x);
                    Debug.Log("Local position " + child.localPosition.x);
                    prva_raz = child.position.x;
                    jePrva = true;
                }

                zadnja_raz = child.position.x;
            }
        }


        Debug.Log("Local position last " + zadnja_raz);
        

        // Moves Kontejner so the first parent lands at world x -CamWidth/2 + 120. Example:
        // prva_raz -200 and CamWidth 800 give a container x of 200 - 400 + 120 = -80, and
        // granica_levo becomes -10.
        GameObject.Find("Kontejner").transform.position = new Vector3(GameObject.Find("Kontejner").transform.position.x + prva_raz * (-1) - CamWidth / 2 + 120.0f, GameObject.Find("Kontejner").transform.position.y, GameObject.Find("Kontejner").transform.position.z);

        granica_levo = GameObject.Find("Kontejner").transform.position.x + 70.0f;
        // Both branches give -zadnja_raz - 25: zadnja_raz -40 gives 15, and 300 gives -325.
        if (zadnja_raz < 0)
        {
            granica_desno = Mathf.Abs(zadnja_raz) - 25.0f;
        }
        else
        {
            granica_desno = (zadnja_raz * (-1)) - 25.0f;
        }

        Debug.Log("granica levo " + granica_levo + " granica desno " + granica_desno + " " + i);
        NewRange();
        return i;
    }

    /// <summary>
    /// In three of the four sign cases the span equals granica_desno - granica_levo. When
    /// granica_desno is negative and granica_levo is not, it equals granica_levo - granica_desno.
    /// Example: granica_levo -10 with granica_desno 15 gives 25, and with -325 gives -315.
    /// </summary>
    private void NewRange()
    {
        if (granica_desno >= 0)
        {
            if (granica_levo >= 0)
            {
                opsegVazenja = granica_desno - granica_levo;
            }
            else
            {
                opsegVazenja = Mathf.Abs(granica_levo) + granica_desno;
            }
        }
        else
        {
            if (granica_levo >= 0)
            {
                opsegVazenja = Mathf.Abs(granica_desno) + granica_levo;
            }
            else
            {
                opsegVazenja = Mathf.Abs(granica_levo) - Mathf.Abs(granica_desno);
            }
        }
    }

    #endregion skrol
    //  SAVE GAME

    public void LoadGame()
    {
        Debug.Log("POZVAO LOAD GAME");
        // The tray is still hidden by UgasiIUpaliContent, and the tag lookups below see only active objects.
        piecesHolder.SetActive(true);
        // Regroups pieces: a piece moves under a parent when PlayerPrefs holds the key made of
        // parent name then piece name, for example par_003pp_r007_x03_y01.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePieceParent").Length; ++i)
        {
            for (int j = 0; j < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; ++j)
            {
                string imeKomada = GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].name;
                if (PlayerPrefs.GetString(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].name + imeKomada, "nemaIme") != "nemaIme")
                {
                    GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.parent = GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform;
                    Debug.Log("NASO SAM RODITELJE SA DECOM" + GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].name + imeKomada);
                }

            }
        }
        // Parents left without children are destroyed. Destroy takes effect only at the end of the
        // frame, so the tag array keeps its length for the rest of this method.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePieceParent").Length; ++i)
        {
            if (GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i].transform.childCount == 0)
            {
                Destroy(GameObject.FindGameObjectsWithTag("PuzzlePieceParent")[i]);
            }
        }

        for (int j = 0; j < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; j++)
        {
            Debug.Log(PlayerPrefs.GetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name + "X", -1100f));
            // -1100 is the default for a missing key. Anything above -500 is treated as a saved
            // loose position. Pieces without one are treated as already placed: the collider is
            // turned off, they leave the tray for their place at z 1.6, and they are removed from dictionary.
            if (PlayerPrefs.GetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name + "X", -1100f) > -500f)
            {
                // The parent moves first and the piece second, because moving the parent carries
                // its children. Each reads its own X, Y and Z keys and falls back to its current
                // position.
                string pom = GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.parent.name;
                float x = GameObject.Find(pom).transform.position.x;
                float y = GameObject.Find(pom).transform.position.y;
                float z = GameObject.Find(pom).transform.position.z;
                x = PlayerPrefs.GetFloat(GameObject.Find(pom).transform.name + "X", x);
                y = PlayerPrefs.GetFloat(GameObject.Find(pom).transform.name + "Y", y);
                z = PlayerPrefs.GetFloat(GameObject.Find(pom).transform.name + "Z", z);
                GameObject.Find(pom).transform.position = new Vector3(x, y, z);
                float xx = GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.position.x;
                float yy = GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.position.y;
                float zz = GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.position.z;
                xx = PlayerPrefs.GetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name + "X", xx);
                yy = PlayerPrefs.GetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name + "Y", yy);
                zz = PlayerPrefs.GetFloat(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name + "Z", zz);
                GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.position = new Vector3(xx, yy, zz);
            }
            else
            {
                GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.GetComponent<BoxCollider>().enabled = false;
                GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.parent.SetParent(null);
                // The parent is detached from the tray, so its tray scale is replaced by one
                // before the piece is put at its target.
                GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.parent.localScale = Vector3.one;
                GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.position = new Vector3(dictionary[GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name].x, dictionary[GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name].y, 1.6f);
                dictionary.Remove(GameObject.FindGameObjectsWithTag("PuzzlePiece")[j].transform.name);
            }
        }

    }

    /// <summary>
    /// Checks the piece last released in Update. It returns true and snaps the whole group when the
    /// planar distance to the target is under 0.5, and otherwise sends the piece back and returns
    /// false. With no entry for imeDela it does nothing and returns false; while imeDela is still
    /// null, ContainsKey throws. On return, clickedOn and imeDela hold a single space.
    /// </summary>
    public bool ProveriPozicijuKomada()
    {
        
        bool daLiJeVratio = false;
        if (dictionary.ContainsKey(imeDela))
        {
            Debug.Log("POM1: " + pom1);
            Debug.Log("VALUE: " + value);
            // pom1 and value both have z 0, so this is the x/y distance. Example: 0.3 right and
            // 0.4 down gives exactly 0.5, which is not under 0.5 and is rejected.
            float pom3 = Vector3.Distance(pom1, value);
            if (pom3 < 0.5f)
            {
                daLiJeVratio = true;

                int brojUGrupi = GameObject.Find(imeDela).transform.parent.childCount;

                // Every child of the group snaps to its own target at z 0, loses its collider and
                // leaves dictionary; each child must still have an entry or the indexer throws.
                // After the loop, imeDela holds the group's last child, which the corner check,
                // the border loop and the sound below all use.
                for (int i = 0; i < brojUGrupi; i++)
                {
                    imeDela = GameObject.Find(imeDela).transform.parent.GetChild(i).name;
                    GameObject.Find(imeDela).transform.position = new Vector3(dictionary[imeDela].x, dictionary[imeDela].y, 0.0f);
                    GameObject.Find(imeDela).transform.GetComponent<BoxCollider>().enabled = false;
                    dictionary.Remove(imeDela);
                }

                if (PlayerPrefs.GetString("Effect", "ON") == "ON" && !GameObject.Find(imeDela).transform.GetComponent<PuzzlePiece>().GetComponent<AudioSource>().isPlaying)
                {
                    Debug.Log("IME DELA JE " + imeDela);
                }

                #region HELP
                // The corner count rises when the last snapped piece is a corner. At 4, with the
                // corner filter on, the buttons change and edgesActive is set, while
                // cornersActive, known to be true here, flips to false. The else branch below then
                // gives every hidden piece its renderer and collider back.
                if (GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().ivica.Contains(imeDela))
                {
                    Debug.Log("UKLOPIO SAM KORNER");
                    cornerCounter++;
                    if (cornerCounter == 4 && PodesiScenu.instanca.cornersActive)
                    {
                        ScreenController.instanca.DisableCornersButton();
                        ScreenController.instanca.ShowAllPieces();
                        Debug.Log("UKLOPIO SAM SVE KORNERE");
                        PodesiScenu.instanca.edgesActive = true;
                        PodesiScenu.instanca.cornersActive = !PodesiScenu.instanca.cornersActive;
                        if (GameObject.FindGameObjectsWithTag("PuzzlePiece").Length > 0)
                        {
                            if (PodesiScenu.instanca.cornersActive)
                            {
                                for (int m = 0; m < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; m++)
                                {
                                    if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled == false)
                                    {
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled = true;
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<BoxCollider>().enabled = true;
                                    }
                                }
                                PodesiScenu.instanca.cornersActive = true;
                                PodesiScenu.instanca.edgesActive = false;
                            }
                            if (PodesiScenu.instanca.cornersActive)
                            {
                                for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; i++)
                                {
                                    if (!GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().ivica.Contains(GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.name) && GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<BoxCollider>().enabled)
                                    {
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled = false;
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<BoxCollider>().enabled = false;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; i++)
                                {
                                    if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled == false)
                                    {
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<MeshRenderer>().enabled = true;
                                        GameObject.FindGameObjectsWithTag("PuzzlePiece")[i].transform.GetComponent<BoxCollider>().enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // A grid has 2*brojKomX + 2*brojKomY - 4 border pieces, corners included.
                int sideMax = 2 * brojKomX + 2 * brojKomY - 4;
                // Unlike the corner check, every border piece in the placed group counts here; on
                // a 4 by 6 grid the edge filter ends when sideCounter reaches 16.
                brojUGrupi = GameObject.Find(imeDela).transform.parent.childCount;

                for (int i = 0; i < brojUGrupi; i++)
                {
                    string imeKomada = GameObject.Find(imeDela).transform.parent.GetChild(i).name;
                    if (GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().saStrane.Contains(imeKomada))
                    {
                        sideCounter++;
                        Debug.Log("UKLOPIO SAM JEDNU IVICU" + sideCounter);
                        // At that count, with the edge filter on, both buttons are disabled and
                        // cornersActive is set, while edgesActive, known to be true here, flips to
                        // false. The else branch then re-shows every hidden piece, and bojac stays
                        // 0 on this path.
                        if (sideCounter == sideMax && PodesiScenu.instanca.edgesActive)
                        {
                            ScreenController.instanca.DisableEdgesButton();
                            ScreenController.instanca.DisableCornersButton();
                            ScreenController.instanca.ShowAllPieces();
                            Debug.Log("UKLOPIO SAM SVE IVICE");
                            PodesiScenu.instanca.cornersActive = true;
                            int bojac = 0;
                            PodesiScenu.instanca.edgesActive = !PodesiScenu.instanca.edgesActive;
                            if (GameObject.FindGameObjectsWithTag("PuzzlePiece").Length > 0)
                            {
                                if (PodesiScenu.instanca.edgesActive)
                                {
                                    Debug.Log("Aktivan je help");
                                    for (int m = 0; m < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; m++)
                                    {
                                        if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled == false)
                                        {
                                            GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled = true;
                                            GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<BoxCollider>().enabled = true;
                                        }
                                    }
                                    PodesiScenu.instanca.edgesActive = true;
                                    PodesiScenu.instanca.cornersActive = false;
                                }
                                if (PodesiScenu.instanca.edgesActive)
                                {

                                    for (int k = 0; k < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; k++)
                                    {
                                        Debug.Log(GameObject.FindGameObjectsWithTag("PuzzlePiece")[k].transform.name);

                                        if (!(GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().saStrane.Contains(GameObject.FindGameObjectsWithTag("PuzzlePiece")[k].transform.name)))
                                        {

                                            if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[k].transform.GetComponent<BoxCollider>().enabled)
                                            {
                                                GameObject.FindGameObjectsWithTag("PuzzlePiece")[k].transform.GetComponent<MeshRenderer>().enabled = false;
                                                GameObject.FindGameObjectsWithTag("PuzzlePiece")[k].transform.GetComponent<BoxCollider>().enabled = false;
                                            }
                                            bojac++;
                                        }

                                    }
                                }
                                else
                                {
                                    for (int m = 0; m < GameObject.FindGameObjectsWithTag("PuzzlePiece").Length; m++)
                                    {
                                        if (GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled == false)
                                        {
                                            GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<MeshRenderer>().enabled = true;
                                            GameObject.FindGameObjectsWithTag("PuzzlePiece")[m].transform.GetComponent<BoxCollider>().enabled = true;
                                        }
                                    }
                                }
                            }
                            Debug.Log("Ivice " + bojac);
                        }
                    }

                }
                #endregion HELP
                Debug.Log("UKLOPIO SE NA PRAVOM MESTU");

                if (PlayerPrefs.GetString("Effect", "ON") == "ON")
                {
                    // The sound plays on the AudioSource of the group's last snapped piece.
                    GameObject.Find(imeDela).transform.GetComponent<PuzzlePiece>().GetComponent<AudioSource>().Play();
                }

                skrolZaPuzle.enabled = true;

            }
            else
            {
                Debug.Log("NIJE UKLOPIO NA PRAVO MESTO");
                // A miss sends only the released piece back to its start, through
                // PuzzlePiece.VratiNaPocetnoMesto.
                GameObject.Find(imeDela).transform.GetComponent<PuzzlePiece>().VratiNaPocetnoMesto();
                daLiJeVratio = false;

            }




        }

        clickedOn = " ";
        imeDela = " ";
        return daLiJeVratio;
    }

    /// <summary>
    /// Returns null when the file does not exist. Otherwise LoadImage replaces the 2 by 2 starting
    /// size with the image's own dimensions.
    /// </summary>
    public static Texture2D LoadJPG(string filePath)
    {

        Texture2D tex = null;

        if (System.IO.File.Exists(filePath))
        {
            Debug.Log("POSTOJI SLIKA");
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            Debug.Log("UCITAO SLIKU");
        }
        else
        {
            Debug.Log("NE POSTOJI SLIKA NA TOJ PUTANJI");
        }
        return tex;
    }
}
