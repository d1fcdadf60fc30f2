/*
 * Localizes a listed set of UI and TextMesh elements from XML text assets under
 * Resources/Localization, one file per language named as stored in the currentLanguage preference.
 * Start applies the language once if its file exists; OnEnable reapplies only after that, and only
 * when the stored language differs from the one last applied. Applying reads every entry's inner
 * text by index, fills each element's text and scale from its xmlIndex, sets fonts by scene, finds
 * languageId in the English file, and shapes Arabic. VratiVelicinu and VratiMiTekst reload and
 * parse the file on every call.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;
using Malee;
using ArabicSupport;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class xmlParser : MonoBehaviour
{
    public Font RoundFont;
    public Material RoundFontMaterijal;
    public Font SharpFont;
    public Material SharpFontFontMat;
    /// <summary>
    /// Relative to a Resources folder; file names match the stored language names, e.g.
    /// Localization/German.
    /// </summary>
    private static string pathToLocalizationFile = "Localization/";
    string[] ImenaLok = new string[] {   "English",     "French" ,       "Spanish",     "Russian",   "Portuguese",    "German",     "Arabic",      "Italian", "Thai",     "Vietnamese",  "Polish",     "Turkish",     "Serbian",      "Croatian", "Chinese", 
                                         "Czech",     "Indonesian",       "Korean",       "Hungarian",       "Dutch",     "Romanian",      "Swedish",        "Malaysian"
                                     };
    /// <summary>
    /// One localized element: xmlIndex picks the entry node, and textTransform must carry a
    /// TextMesh, or else a Text, for the lookups below.
    /// </summary>
    [Serializable]
    public class Texts
    {
        public string description = string.Empty;
        public Transform textTransform;
        /// <summary>
        /// Overwritten with the parsed scale each time the element is localized.
        /// </summary>
        public float textScale = 1f;
        public int xmlIndex;
        public bool lokalizuj = true;
        public bool zameniFont = true;
    }

    [Serializable]
    public class TextElementList : ReorderableArray<Texts>
    { }

    [Reorderable]
    public TextElementList texts;
    int brojPom = 0;
    TextAsset aset;
    private string trenutniJezik = string.Empty;

    bool prviPut = false;

    /// <summary>
    /// Stays false unless Start found the stored language's file; while false, OnEnable never
    /// applies a language.
    /// </summary>
    bool proveriLokalizaciju;

    private void Update()
    {
    }

    void ProveriLokalizaciju()
    {
        string trLan = PlayerPrefs.GetString("currentLanguage", "English");
        // Resources.Load returns an Object whose bool conversion is true only when the asset was
        // found, e.g. Localization/Czech with no such file leaves the flag false.
        if (Resources.Load(pathToLocalizationFile + trLan))
        {
            proveriLokalizaciju = true;
        }
    }

    private void Start()
    {
        ProveriLokalizaciju();
        if (proveriLokalizaciju)
        {
            PromeniJezik();

            trenutniJezik = PlayerPrefs.GetString("currentLanguage", "English");

            // The first OnEnable runs before Start, while proveriLokalizaciju is still false; from
            // here on OnEnable reapplies when trenutniJezik no longer matches the stored language.
            prviPut = true;
        }
    }

    bool ProveriJezikZaFont(string trenutni)
    {
        // False for Arabic, Chinese, Russian and Vietnamese, true for every other name, including
        // unknown ones.
        if (trenutni == "Arabic" || trenutni == "Chinese" || trenutni == "Russian" || trenutni == "Vietnamese")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Index of the English file's entry whose text equals the language's native name; set in
    /// PromeniJezik.
    /// </summary>
    public int languageId;

    private void OnEnable()
    {
        if (proveriLokalizaciju)
        {
            if (trenutniJezik != (PlayerPrefs.GetString("currentLanguage", "English")))
            {
                if (prviPut)
                {
                    PromeniJezik();
                    trenutniJezik = PlayerPrefs.GetString("currentLanguage", "English");
                }
                
            }
        }
    }


    public void PromeniJezik()
    {
        
        string jezik = PlayerPrefs.GetString("currentLanguage");

        string trenutni = string.Empty;

        // GetString with no default gives an empty string for a missing key; the blank case writes
        // English, without calling PlayerPrefs.Save.
        if (jezik == string.Empty || jezik == " " || jezik == null)
        {
            PlayerPrefs.SetString("currentLanguage", "English");
            trenutni = PlayerPrefs.GetString("currentLanguage");
        }
        else
        {
            trenutni = PlayerPrefs.GetString("currentLanguage");
        }

        Debug.Log("******************* Jezik: " + trenutni);

        float multiplikator = 1f;

        // Load returns null for a missing resource: Start runs this only for a language with a
        // file, and VratiVelicinu and VratiMiTekst read English for one without.
        aset = (TextAsset)Resources.Load(pathToLocalizationFile + trenutni);

        // Malformed XML throws from LoadXml, stopping the apply before any element changes.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(aset.ToString());
        // FirstChild must be the container element: a leading declaration or comment would be the
        // first node, with no entries to read.
        XmlNode firstNode = xmlDoc.FirstChild;

        string[] tekst = new string[xmlDoc.FirstChild.ChildNodes.Count];

        for (int i = 0; i < tekst.Length; i++)
        {
            tekst[i] = firstNode.ChildNodes[i].InnerText;
        }

        // Maps the stored name to the native spelling searched for in the English file; names not
        // listed, such as Czech or Korean, fall to English.
        string nazivJezika = PlayerPrefs.GetString("currentLanguage");
        switch (nazivJezika)
        {
            case "French":
                nazivJezika = "Français";
                break;
            case "Spanish":
                nazivJezika = "Español";
                break;
            case "Russian":
                nazivJezika = "Русский";
                break;
            case "Portuguese":
                nazivJezika = "Português";
                break;
            case "German":
                nazivJezika = "Deutsch";
                break;
            case "Arabic":
                nazivJezika = "العربية";
                break;
            case "Italian":
                nazivJezika = "Italiano";
                break;
            case "Thai":
                nazivJezika = "ไทย";
                break;
            case "Vietnamese":
                nazivJezika = "Tiếng Việt";
                break;
            case "Polish":
                nazivJezika = "polski";
                break;
            case "Turkish":
                nazivJezika = "Türkçe";
                break;
            case "Serbian":
                nazivJezika = "Srpski";
                break;
            case "Croatian":
                nazivJezika = "Hrvatski";
                break;
            case "Chinese":
                nazivJezika = "中文";
                break;
            default:
                nazivJezika = "English";
                break;
        }

        // The English file is parsed on every apply just to locate languageId.
        TextAsset engleskiAset = (TextAsset)Resources.Load(pathToLocalizationFile + "English");

        XmlDocument engleskiDoc = new XmlDocument();
        engleskiDoc.LoadXml(engleskiAset.ToString());
        XmlNode engleskiNode = engleskiDoc.FirstChild;

        string[] engleskiTekst = new string[engleskiDoc.FirstChild.ChildNodes.Count];

        for (int i = 0; i < engleskiTekst.Length; i++)
        {
            engleskiTekst[i] = engleskiNode.ChildNodes[i].InnerText;
        }

        // No break, so the last match wins; with no match languageId keeps its previous value, 0
        // on the first apply.
        for (int i = 0; i < engleskiTekst.Length; i++)
        {
            if (engleskiTekst[i] == nazivJezika)
            {
                languageId = i;
            }
        }

        // Fonts are set for every listed element, lokalizuj or not, before any text is assigned.
        VartiObicanFont();
        
        for (int i = 0; i < texts.Length; i++)
        {
            // An element with lokalizuj false keeps its text and scale; the later ones go on.
            if (texts[i].lokalizuj == false)
            {
                continue;
            }

            // xmlIndex must be below the entry count of this language's file, which can differ
            // from English.
            if (texts[i].textTransform.GetComponent<TextMesh>() != null)
            {
                texts[i].textTransform.GetComponent<TextMesh>().text = tekst[texts[i].xmlIndex];
            }
            else
            {
                texts[i].textTransform.GetComponent<Text>().text = tekst[texts[i].xmlIndex];
            }

            // The scale is the node's first attribute, written with a dot on every device; e.g. 0.8
            // scales the element to 80% on all three axes.
            multiplikator = float.Parse(firstNode.ChildNodes[texts[i].xmlIndex].Attributes[0].Value, CultureInfo.InvariantCulture);
            texts[i].textScale = multiplikator;
            texts[i].textTransform.localScale = new Vector3(multiplikator, multiplikator, multiplikator);
        }
        
        // Shaping runs after every text is assigned and covers all listed elements, including
        // those with lokalizuj false.
        if (trenutni == "Arabic")
        {
            SrediArapskiObicni();
        }
    }

    void VartiObicanFont()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            // The scene name is the same on every pass; in scenes other than these two, no font
            // changes.
            string ime = SceneManager.GetActiveScene().name;
            if (ime == "01. SplashPage")
            {
                // On the splash scene only element 0 changes, and it must have a Text.
                if (i == 0)
                {
                    texts[i].textTransform.GetComponent<Text>().font = RoundFont;
                    texts[i].textTransform.GetComponent<Text>().material = RoundFontMaterijal;
                }
            }

            if (ime == "02. GalleryPage")
            {
                // These are positions in texts, not xmlIndex values: e.g. element 11 gets
                // SharpFont, element 10 RoundFont.
                if (i == 0 || i == 11 || i == 12 || i == 17 || i == 18 || i == 19 || i == 22)
                {
                    if (texts[i].textTransform.GetComponent<TextMesh>() != null)
                    {
                        texts[i].textTransform.GetComponent<TextMesh>().font = SharpFont;
                        // TextMesh draws through its Renderer, so the material goes there rather
                        // than on the component.
                        texts[i].textTransform.GetComponent<TextMesh>().GetComponent<Renderer>().material = SharpFontFontMat;
                    }
                    else
                    {
                        texts[i].textTransform.GetComponent<Text>().font = SharpFont;
                        texts[i].textTransform.GetComponent<Text>().material = SharpFontFontMat;
                    }
                }
                else
                {
                    if (texts[i].textTransform.GetComponent<TextMesh>() != null)
                    {
                        texts[i].textTransform.GetComponent<TextMesh>().font = RoundFont;
                        texts[i].textTransform.GetComponent<TextMesh>().GetComponent<Renderer>().material = RoundFontMaterijal;
                    }
                    else
                    {
                        texts[i].textTransform.GetComponent<Text>().font = RoundFont;
                        texts[i].textTransform.GetComponent<Text>().material = RoundFontMaterijal;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the scale attribute of node arg for the stored language (English when it has no
    /// file); arg must be within the root's child count.
    /// </summary>
    public float VratiVelicinu(int arg)
    {
        float multiplikator = 1f;

        string trenutni = PlayerPrefs.GetString("currentLanguage", "English");
        if (!Resources.Load(pathToLocalizationFile + trenutni))
        {
            trenutni = "English";
        }

        // Overwrites aset, the field PromeniJezik also fills.
        aset = (TextAsset)Resources.Load(pathToLocalizationFile + trenutni);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(aset.ToString());
        XmlNode firstNode = xmlDoc.FirstChild;

        // Needs arg's node to have at least one attribute; the first one is read as the scale.
        multiplikator = float.Parse(firstNode.ChildNodes[arg].Attributes[0].Value, CultureInfo.InvariantCulture);

        string prt = firstNode.ChildNodes[arg].InnerText;
        Debug.Log("Tekst je " + prt);
        return multiplikator;
    }
    /// <summary>
    /// Returns node arg's text for the stored language (English when it has no file), shaped for
    /// Arabic, for texts built at runtime such as the share message.
    /// </summary>
    public string VratiMiTekst(int arg)
    {
        string trenutni = PlayerPrefs.GetString("currentLanguage", "English");
        if (!Resources.Load(pathToLocalizationFile + trenutni))
        {
            trenutni = "English";
        }
        aset = (TextAsset)Resources.Load(pathToLocalizationFile + trenutni);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(aset.ToString());
        XmlNode firstNode = xmlDoc.FirstChild;
        string text = firstNode.ChildNodes[arg].InnerText;

        // Tests the name after fallback, so a missing Arabic file returns unshaped English text.
        if (trenutni == "Arabic")
        {
            text = ArabicFixer.Fix(text);
        }

        return text;
    }

    void SrediArapskiObicni()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].textTransform.GetComponent<TextMesh>() != null)
            {
                texts[i].textTransform.GetComponent<TextMesh>().text = ArabicFixer.Fix(texts[i].textTransform.GetComponent<TextMesh>().text);
            }
            else
            {
                texts[i].textTransform.GetComponent<Text>().text = ArabicFixer.Fix(texts[i].textTransform.GetComponent<Text>().text);
            }
        }
    }
}
