/*
 * Runs the start menu panel where the player picks a piece count and an edge style for the
 * selected picture before a game starts. The choices live in the PlayerPrefs keys
 * "NumberOfPieces", "PuzzleLEvel" and "Mode", which both OnEnable and InitializeStartmenuScreen
 * read back. Slider moves go through SizeChanged, and the two style buttons go through
 * ClickedOnJigsawPieces and ClickedOnSquarePieces. All three call SetMaskAndDifficulty to pick a
 * preview mask by level. alwaysPlayText holds the localized template that each of these fills with
 * the current piece count, and ClickedOnPlay saves that count and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class StartMenuChooseController : MonoBehaviour {

	#region Public variables
	public SpriteRenderer selectedImage;
	public ScrollRect _scrollRect;
	public GalleryScene _galleryScene;
	public Slider _slider;
	public TextMesh puzzleNumberOnKnobText;
	public GameObject maskLayout;
	public Sprite[] roundMasks;
    public Sprite[] straightMasks;
    public string puzzleModel;
    #endregion

    #region Private variables
    private string numberOfPieces = string.Empty;
	private int level = 3;
	public PuzzlePiecesModel _layoutModel;
	private string alwaysPlayText = string.Empty;
	private string savedText = string.Empty;
    public GameObject creditsScreen;
    public GameObject roundPuzzleEndsButton;
    public GameObject straightPuzzleEndsButton;
    public Text AlwaysPlayText;
    public Text SavedText;
	public xmlParser _xmlParser;

	#endregion

	/// <summary>
	/// Runs every time the object is enabled: it sizes the slider and panel for the device aspect
	/// ratio, restores the saved count and level, then re-applies the saved edge style.
	/// </summary>
	void OnEnable()
	{

		float imageWidth = 0f;
		float imageHeight = 0f;
		float labelHeight = 0f;
		float sliderWidth = 0f;
		// Any aspect ratio other than _1_2 and _3_4 falls through to the last set of sizes.
		if(Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			imageWidth = 920f;
			imageHeight = 450f;
			labelHeight = 160f;
			sliderWidth = 180f;

		}
		else if(Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			imageWidth = 1300f;
			imageHeight = 620f;
			labelHeight = 190f;
			sliderWidth = 200f;
		}
		else
		{
			imageWidth = 1024f;
			imageHeight = 490f;
			labelHeight = 190f;
			sliderWidth = 200f;
		}

		_slider.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(sliderWidth, 20f);
	    // These GetChild paths follow the prefab's child order, so reordering children there would
	    // resize a different object.
	    transform.GetChild(0).GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(imageWidth, 1862.1f);
		transform.GetChild(0).GetChild(2).GetChild(2).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(imageHeight, labelHeight);



		// The defaults "16" and level 3 agree with each other, because SizeChanged maps level 3 to
		// "16".
		if (PlayerPrefs.HasKey("NumberOfPieces"))
			numberOfPieces = PlayerPrefs.GetString("NumberOfPieces");
		else
			numberOfPieces = "16";

		if (PlayerPrefs.HasKey ("PuzzleLEvel"))
			level = PlayerPrefs.GetInt ("PuzzleLEvel");
		else
			level = 3;

		puzzleNumberOnKnobText.text = numberOfPieces;
		// Once InitializeStartmenuScreen has added its listener, assigning a different value here
		// raises onValueChanged and so runs SizeChanged.
		_slider.value = level;

		string language = PlayerPrefs.GetString ("currentLanguage");
        // The Arabic branch writes the count into alwaysPlayText itself, so the "{number}"
        // placeholder is gone afterwards; other languages keep the template and fill it through
        // string.Format.
        if (language == "Arabic")
        {
			alwaysPlayText = alwaysPlayText.Replace("{number}", numberOfPieces);
			AlwaysPlayText.text = alwaysPlayText;
		}
        else
        {
			AlwaysPlayText.text = string.Format(alwaysPlayText, numberOfPieces);
		}
			
		selectedImage.sprite = LoaderSlicica.Loader._selectedPuzzleSprite; 

		if(PlayerPrefs.HasKey("Mode"))
		{
			string veze = PlayerPrefs.GetString ("Mode");

			// Any stored Mode other than "oble" is treated as the straight style.
			if (veze == "oble") 
			{
				_layoutModel = PuzzlePiecesModel.roundModel;
			} 
			else 
			{
				_layoutModel = PuzzlePiecesModel.straightModel;
			}

		}
		else
		{
			_layoutModel = PuzzlePiecesModel.roundModel;
			PlayerPrefs.SetString ("Mode", "oble");
			PlayerPrefs.Save ();
		}


		// Both click handlers also reload the text template and save Mode again, so the label
		// matches the restored style.
		if(_layoutModel == PuzzlePiecesModel.straightModel)
		{
			ClickedOnSquarePieces();
		}

		else
			ClickedOnJigsawPieces();

		SetMaskAndDifficulty();
		
	}

	//Inicijalizuj start meni

	public void InitializeStartmenuScreen()
	{
		// Prepares the panel for the current picture: it shows the header and back button, loads
		// text templates 42 and 15, hooks up the slider and restores the saved settings, then
		// shows the panel.
		GameObject.Find("HeaderCanvas").transform.GetChild(0).gameObject.SetActive(true);
		_galleryScene.backButton.SetActive(true);
		if(LoaderSlicica.Loader._selectedPuzzleSprite !=null)
		{
			Debug.Log("NIJE NULL");
		}
		selectedImage.sprite = LoaderSlicica.Loader._selectedPuzzleSprite;
		alwaysPlayText = _xmlParser.VratiMiTekst(42);
		savedText = _xmlParser.VratiMiTekst(15);

		// The listener ignores the value passed in, because SizeChanged reads _slider.value
		// itself.
		_slider.onValueChanged.AddListener((float sliderValue) => {  SizeChanged(); });


        if (PlayerPrefs.HasKey("NumberOfPieces"))
			numberOfPieces = PlayerPrefs.GetString("NumberOfPieces");
		else
			numberOfPieces = "16";
        
		Debug.Log (">>>>>> NUMBER OF PIECES: " + numberOfPieces);

		string language = PlayerPrefs.GetString ("currentLanguage");

		if (language == "Arabic")
		{
			alwaysPlayText = alwaysPlayText.Replace("{number}", numberOfPieces);
			AlwaysPlayText.text = alwaysPlayText;
		}
		else
		{
			AlwaysPlayText.text = string.Format(alwaysPlayText, numberOfPieces);
		}

		SavedText.text = savedText;

		if(PlayerPrefs.HasKey("Mode"))
		{
			string veze = PlayerPrefs.GetString ("Mode");

			if (veze == "oble") 
			{
				_layoutModel = PuzzlePiecesModel.roundModel;
			} 
			else 
			{
				_layoutModel = PuzzlePiecesModel.straightModel;
			}

		}
		else
		{
			_layoutModel = PuzzlePiecesModel.roundModel;
			PlayerPrefs.SetString ("Mode", "oble");
			PlayerPrefs.Save ();
		}
		Debug.Log(_layoutModel);

		if(_layoutModel == PuzzlePiecesModel.straightModel)
		{
			ClickedOnSquarePieces();
		}
		else
		{
			ClickedOnJigsawPieces();
		}
		
		SetMaskAndDifficulty();

        // Uppercases the button labels in place, after localized text has been applied to them.
        roundPuzzleEndsButton.transform.GetChild(1).GetComponent<Text>().text = roundPuzzleEndsButton.transform.GetChild(1).GetComponent<Text>().text.ToUpper();
        straightPuzzleEndsButton.transform.GetChild(1).GetComponent<Text>().text = straightPuzzleEndsButton.transform.GetChild(1).GetComponent<Text>().text.ToUpper();


        transform.GetChild(0).gameObject.SetActive(true);


    }

	/// <summary>
	/// Maps the slider level to a piece count: 1 to 5 give 4, 9, 16, 25 and 36, and 6 to 8 give 64,
	/// 81 and 100. Any other level gives 16. For example, a value of 5.0 is cast to level 5 and
	/// gives "36".
	/// </summary>
	public void SizeChanged()
    {
		Debug.Log("SLIDER VALUE" + _slider.value);

        string numberOfPiecesForReplace = string.Empty;
		level = (int)_slider.value;

		switch (level)
		{
		case 1:
			numberOfPieces = "4";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 2:
			numberOfPieces = "9";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 3:
			numberOfPieces = "16";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 4:
			numberOfPieces = "25";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 5:
			numberOfPieces = "36";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 6:
			numberOfPieces = "64";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 7:
			numberOfPieces = "81";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		case 8:
			numberOfPieces = "100";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		default:
			numberOfPieces = "16";
			puzzleNumberOnKnobText.text = numberOfPieces;
			break;
		}
        
        // Arabic text already holds the previous count in place of its placeholder, so the first
        // run of digits is taken as that count. For example, a "16" in the text becomes "25" when
        // the level moves to 4.
        string pattern = @"\d+";
        Match match = Regex.Match(alwaysPlayText, pattern);
        numberOfPiecesForReplace = match.Value;
        
		string language = PlayerPrefs.GetString ("currentLanguage");

		if (language == "Arabic") {
            alwaysPlayText = alwaysPlayText.Replace(numberOfPiecesForReplace, numberOfPieces);
            Debug.Log(alwaysPlayText);
            AlwaysPlayText.text = alwaysPlayText;
		} else {
			// For non-Arabic languages alwaysPlayText was never changed, so it still holds the
			// format slot for the new count.
			AlwaysPlayText.text = string.Format(alwaysPlayText, numberOfPieces);
		}

		// The level and its piece count are saved together, so the screen shows them alike when
		// it opens again.
		PlayerPrefs.SetInt ("PuzzleLEvel", level);
		PlayerPrefs.SetString ("NumberOfPieces", numberOfPieces);
		PlayerPrefs.Save ();

		SetMaskAndDifficulty();

	}

    #region Public functions
    /// <summary>
    /// Hides credits and the panel, and brings back the gallery holder, header and scrolling. It
    /// also clears PodesiScenu.nextGamePressed.
    /// </summary>
    public void BackButtonClick()
    {
        if (creditsScreen.activeSelf)
            creditsScreen.SetActive(false);

        LoaderSlicica.Loader.puzzleHolder.SetActive(true);
        PodesiScenu.nextGamePressed = false;
		if(_scrollRect != null)
        _scrollRect.enabled = true;
		LoaderSlicica.Loader.puzzleHolder.SetActive(true);
		LoaderSlicica.Loader.Header.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
	}

	/// <summary>
	/// level starts at 1, so level 1 uses element 0 of the chosen mask array. Each array needs at
	/// least 8 entries to cover the highest slider level.
	/// </summary>
	private void SetMaskAndDifficulty()
	{
		if(_layoutModel == PuzzlePiecesModel.roundModel)
		{
			maskLayout.transform.GetComponent<SpriteRenderer>().sprite = roundMasks[level - 1];
		}
		else if(_layoutModel == PuzzlePiecesModel.straightModel)
		{
			maskLayout.transform.GetComponent<SpriteRenderer>().sprite = straightMasks[level - 1];
		}
	}

	/// <summary>
	/// The two edge styles, stored in PlayerPrefs "Mode" as "oble" for roundModel and "ravne" for
	/// straightModel.
	/// </summary>
	public enum PuzzlePiecesModel
	{
		roundModel,
		straightModel

	}

	/// <summary>
	/// Highlights the round button, loads template 42, fills it with the current count, and saves
	/// the "oble" style.
	/// </summary>
	public void ClickedOnJigsawPieces()
	{
        roundPuzzleEndsButton.GetComponent<Image>().color = new Color(0.54f, 0.96f, 0.16f);
        straightPuzzleEndsButton.GetComponent<Image>().color = Color.white;
        alwaysPlayText = _xmlParser.VratiMiTekst(42);
        string language = PlayerPrefs.GetString("currentLanguage");
        if (language == "Arabic")
        {
            alwaysPlayText = alwaysPlayText.Replace("{number}", numberOfPieces);
            AlwaysPlayText.text = alwaysPlayText;
        }
        else
        {
            AlwaysPlayText.text = string.Format(alwaysPlayText, numberOfPieces);
        }
        _layoutModel = PuzzlePiecesModel.roundModel;
		puzzleModel = "oble";

		PlayerPrefs.SetString ("Mode", "oble");
		PlayerPrefs.Save ();


		SetMaskAndDifficulty();

	}

	/// <summary>
	/// Mirrors ClickedOnJigsawPieces for straight edges, using template 43 and "ravne", and also
	/// plays a sound effect.
	/// </summary>
	public void ClickedOnSquarePieces()
	{
        roundPuzzleEndsButton.GetComponent<Image>().color = Color.white;
        straightPuzzleEndsButton.GetComponent<Image>().color = new Color(0.54f, 0.96f, 0.16f);
        alwaysPlayText = _xmlParser.VratiMiTekst(43);
        string language = PlayerPrefs.GetString("currentLanguage");
        if (language == "Arabic")
        {
            alwaysPlayText = alwaysPlayText.Replace("{number}", numberOfPieces);
            AlwaysPlayText.text = alwaysPlayText;
        }
        else
        {
            AlwaysPlayText.text = string.Format(alwaysPlayText, numberOfPieces);
		}
        _layoutModel = PuzzlePiecesModel.straightModel;
		puzzleModel = "ravne";
		PlayerPrefs.SetString ("Mode", "ravne");
		PlayerPrefs.Save ();

		SetMaskAndDifficulty();

        PodesiScenu.instanca.audioSrc.PlaySoundEfect(PodesiScenu.instanca.mEffect, 0);
    }

	public void ClickedOnCheckMark()
	{
		// The checkbox state is read from the tick child's activeInHierarchy. When it is ticked,
		// the current level and puzzleModel are saved along with SavePreferences.
		if(!transform.GetChild(0).GetChild(6).GetChild(0).GetChild(0).gameObject.activeInHierarchy)
		{
			transform.GetChild(0).GetChild(6).GetChild(0).GetChild(0).gameObject.SetActive(true);
			transform.GetChild(0).GetChild(6).GetChild(2).gameObject.SetActive(true);
			PlayerPrefsX.SetBool("SavePreferences", true);
			PlayerPrefs.SetInt ("PuzzleLEvel", level);
			PlayerPrefs.SetString ("Mode", puzzleModel);
		}
		else
		{
			transform.GetChild(0).GetChild(6).GetChild(0).GetChild(0).gameObject.SetActive(false);
			transform.GetChild(0).GetChild(6).GetChild(2).gameObject.SetActive(false);
			PlayerPrefsX.SetBool("SavePreferences", false);
		}

		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves the chosen count so the game scene can read it, and logs it to Flurry and Firebase. It
	/// then re-enables gallery scrolling, looking up the ScrollRect under "Canvas" if none is
	/// assigned, hides the holder and loads "03. GamePage".
	/// </summary>
	public void ClickedOnPlay()
	{
		PlayerPrefs.SetString ("NumberOfPieces", numberOfPieces);
		PlayerPrefs.Save ();
		Komunikacija._instance.LogOnFlurry ("Number of puzzle pieces " + numberOfPieces);
		Komunikacija._instance.LogOnFirebase("Number of puzzle pieces " + numberOfPieces);
        if (_scrollRect != null)
        {
            _scrollRect.enabled = true;
        }
        else
        {
			_scrollRect = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<ScrollRect>();
			_scrollRect.enabled = true;
		}
		LoaderSlicica.Loader.puzzleHolder.SetActive(false);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("03. GamePage");
	}
    #endregion

}
