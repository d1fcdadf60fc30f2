/*
 * Bridges the game and the Android host activity in both directions. Outgoing requests (sharing,
 * wallpaper, ads, banners, analytics events, notifications) each fetch
 * UnityPlayer.currentActivity, call one named Java method on it, and dispose both wrappers through
 * nested using blocks. Incoming messages arrive as methods taking a single string; they store
 * flags and settings in Podesavanja, PlayerPrefs or Loader, or route to scene objects. A single
 * instance survives scene loads and throttles interstitial requests against the time of the last
 * close it was told about. The SetAd* helpers only shorten native-ad text for display.
 */
using UnityEngine;
using UnityEngine.UI;
using static LoaderSlicica;
public class Komunikacija : MonoBehaviour {
    public static Komunikacija _instance;
    /// <summary>
    /// One minute: 60 * 1000 = 60000 milliseconds must pass after an interstitial closes before
    /// another one is requested.
    /// </summary>
    private static int minTimeBetweenAdsMS = 60 * 1000;
    public bool hasAds;
    public bool callRegularBanner = false;
    /// <summary>
    /// Starts one full interval in the past so the very first ShowInterstitialAd call passes the
    /// throttle. The static field above is initialised before any instance, so the value is ready
    /// here.
    /// </summary>
    private System.DateTime timeWhenLastInterstitialWasClosed = System.DateTime.Now.AddMilliseconds(-minTimeBetweenAdsMS);
	// Use this for initialization
	void Awake () {
        // The first instance notifies the activity and becomes the shared one; any later copy, for
        // example from reloading the scene that holds it, destroys its whole GameObject so only
        // one receiver exists.
        if (_instance == null)
        {
            UnityStared();
            _instance = this;
			DontDestroyOnLoad(this);
        }else if(_instance != this)
        {
            Destroy(this.gameObject);
        }
        
	}

    public void UnityStared()
    {
        // Every native call in this class follows this shape: get the current activity from
        // UnityPlayer and invoke a method by name on it, with each using block releasing its
        // wrapper afterwards.
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("UnityStartedAndroidStudio");
            }
        }
    }
	
	public void MoreApps()
    {
		Debug.Log (" POZVAO More Apps IZ KOMUNIKACIJE");
        // The analytics event is sent before the native screen is opened.
        LogOnFirebase("More_Games_Click");
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("MoreAppsAndroidStudio");
            }
        }
    }

    public void ShareApp(string textForShare)
    {
        Debug.Log("POZVAO Share APP IZ KOMUNIKACIJE");
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("ShareAppDefault", textForShare);
            }
        }
    }


    public void ShareImage(string putanja)
    {
		Debug.Log ("POZVAO ShareImage APP IZ KOMUNIKACIJE");
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("ShareImageDefault", putanja);
            }
        }
    }

	public void SetAsWallpaperUnity(string imefajla)
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("SetImageAsWallpaper", imefajla);
			}
		}
	}

	public void PrivacyPolicy()
	{
		Application.OpenURL ("https://studio.example/privacy-policy/");
	}

	public void GoToSettings ()
	{
		Debug.Log ("VODI ME U SETTINGS");
		// Inside the editor there is no Android activity, so this request is skipped there.
		if (!Application.isEditor) {
			using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{

					androidApplicationObject.Call("OpenNetworkSettings", "param");
				}
			}
		}
  	}

	public void ReturnPrice(string price)
	{
		// Stores the price string exactly as received, with no parsing.
		Podesavanja.puzzlePrice = price;
	}
	public void BuyApp()
	{
		Debug.Log ("POZVAO KUPOVINU");
	}

	public void RestorePurchase()
	{
		Debug.Log ("POZVAO RestorePurchase");
	}

	public void UnlockAllPuzzles(string status)
	{
		Debug.Log ("POZVAO UNLOCK ALL SA STATUSOM: " + status);
		// Only the exact string "true" unlocks; any other value, including "True", does nothing
		// and never relocks.
		bool trigger = (status == "true") ? true : false;
		if (trigger == true) {
			PlayerPrefsX.SetBool ("GamePurchased", true);
			// The purchase flag is written to disk before Loader is updated, so the unlock
			// persists even if the following steps fail.
			PlayerPrefs.Save ();
			Loader.unlockAll = true;
			Loader.UnlockAllPuzzles (Loader.unlockAll);
		}
	}


	public void Ima_Net(string internetStatus)
	{
		Debug.Log ("IMA_NET STRING JE " + internetStatus);
		// Only the exact value "WIFI" counts as online, and only then is Loader asked to check the
		// connection; every other value just marks the game offline.
		if (internetStatus == "WIFI") {
			Podesavanja.ima_net = true;
			Loader.CheckIfIsConnected ();
		} else {
			Podesavanja.ima_net = false;
		}
	}

	public void Rate()
	{
		// The flag is set before the store page opens and the app goes to the background.
		PlayerPrefsX.SetBool ("Rated", true);
        string url = "https://play.google.com/store/apps/details?id=com.example.app";
        Application.OpenURL(url);
    }




	/// <summary>
	/// int.Parse throws FormatException on non-numeric text and OverflowException outside the int
	/// range, so the native side must send plain integers; the same holds for Set_Dim_2 to
	/// Set_Dim_8.
	/// </summary>
	public void Set_Dim_1(string s)
	{
		Podesavanja.dimenzija_01 = int.Parse (s);
	}

	public void Set_Dim_2(string s)
	{
		Podesavanja.dimenzija_02 = int.Parse (s);
	}

	public void Set_Dim_3(string s)
	{
		Podesavanja.dimenzija_03 = int.Parse (s);
	}

	public void Set_Dim_4(string s)
	{
		Podesavanja.dimenzija_04 = int.Parse (s);
	}


	public void Set_Dim_5(string s)
	{
		Podesavanja.dimenzija_05 = int.Parse (s);
	}

	public void Set_Dim_6(string s)
	{
		Podesavanja.dimenzija_06 = int.Parse (s);
	}


	public void Set_Dim_7(string s)
	{
		Podesavanja.dimenzija_07 = int.Parse (s);
	}

	public void Set_Dim_8(string s)
	{
		Podesavanja.dimenzija_08 = int.Parse (s);
	}
	public void PodesiJezik(string jezik)
	{
		PlayerPrefs.SetString ("currentLanguage", jezik);
	}
	public void ShowInterstitialAd(string location, string nextFunction, string locationForNativeAd)
	{
        Debug.Log("REKLAME IZ UNITY-JA ShowInterstitialAd sa parametrima:  LOCATION: " + location + " NEXT FUNCTION: " + nextFunction + " LOCATION FOR NATIVE AD: " + locationForNativeAd);
        Debug.Log("VREME KAD SE POZOVE REKLAMA: " + timeWhenLastInterstitialWasClosed);
        Debug.Log("VREME KAD SE ODUZME: " + System.DateTime.Now.Subtract(timeWhenLastInterstitialWasClosed).TotalMilliseconds);
        Debug.Log("VREME KAD SE minTimeBetweenAdsMS: " + minTimeBetweenAdsMS);
        // Example: an ad closed 45 seconds ago gives 45000 < 60000, so no ad is requested and
        // nextFunction runs at once; after 61 seconds the request goes to the activity instead.
        if (System.DateTime.Now.Subtract(timeWhenLastInterstitialWasClosed).TotalMilliseconds < minTimeBetweenAdsMS)
        {
            Debug.Log("time from last interstitial closed is less than min time bitween ads");
            // A null or empty nextFunction means there is nothing to resume, so the call just
            // returns.
            if (nextFunction != string.Empty && nextFunction != null)
            {
                ContinueExecution(nextFunction);
            }
                return;
        }
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				// nextFunction and locationForNativeAd are passed through unchanged to the native
				// side.
				androidApplicationObject.Call("Reklame", location, nextFunction, locationForNativeAd);
            }
		}
	}

    public void InterstitialClosed(string argument)
    {
        // Restarts the throttle window used by ShowInterstitialAd; the argument is ignored.
        timeWhenLastInterstitialWasClosed = System.DateTime.Now;
    }

    public void HasInterstitialAds(string hasAdsLocal)
    {
        Debug.Log("HAS INTERSITIAL ADS: " + hasAdsLocal);
        // Any value except the exact string "true" sets hasAds to false.
        hasAds = hasAdsLocal == "true";
    }

    
	public void ShowNative(string arg)
	{
		// "prviEkran" goes to Loader; any other value goes to the gallery container, and nothing
		// happens if no object with that name is in the scene.
		if (arg == "prviEkran") {
			Loader.ShowNativeInterstitial ();
		} else {
			GalleryPhotoContainer gallery = GameObject.Find ("GalleryPhotoContainer")?.GetComponent<GalleryPhotoContainer> ();
			if (gallery != null) {
				gallery.ShowNativeInterstitial ();
			}
		}
	}

	public void HideNative(string arg)
	{
		GalleryPhotoContainer gallery = GameObject.Find ("GalleryPhotoContainer")?.GetComponent<GalleryPhotoContainer> ();
		if (gallery != null) {
			gallery.HideNativeLastScreen ();
		}
	}

	public void ContinueExecution(string arg)
	{
		Debug.Log ("ContinueExecution SA ARGUMENTOM: " + arg);
		// Each recognised name resumes one action; an unknown name is logged and ignored.
		if (arg == "Continue") {
			Loader.Continue ();
		} else if(arg == "ShareApp")
		{
			// Shares the fixed text through the same native path as ShareApp.
			ShareApp("I am playing jigsaw puzzles. https://studio.example/app");
		}
		else if(arg == "NextGame")
		{
			PodesiScenu.instanca.KliknutoNaNextButton ();
		}
		else if(arg == "SetAsWallpaper")
		{
			PodesiScenu.instanca.KliknutoNaSetAsWallpaper ();
		}

	}


	public void PositionsForNativeFirst(int pozX, int pozY, int width, int height, int scwidth, int scheight)
	{
	}

	public void PositionsForNativeLast(int pozX, int pozY, int width, int height, int scwidth, int scheight)
	{
	}
    public void PositionsForNativeBanner(int pozX, int pozY, int width, int height, int scwidth, int scheight)
    {
       
    }

    public void PodesiPutanjuZaNativeAdLogoFirst(string logoPath)
	{
	}
	public void PodesiPutanjuZaNativeAdImageFirst(string logoPath)
	{
	}

    public void PodesiPutanjuZaNativeAdLogoBanner(string logoPath)
    {
    }
    public void PodesiPutanjuZaNativeAdLogoLast(string logoPath)
	{
	}
	public void PodesiPutanjuZaNativeAdImageLast(string logoPath)
	{
	}


	public void NativeFullScreenLoaded(string loaded)
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("NativeFullScreenLoadedAndroidStudio", loaded);
			}
		}
	}
	public void SetCallForRegularBanner(string argument)
	{
        // Only the exact string "true" enables this flag.
        callRegularBanner = argument == "true";
	}
	
    public void NativeBannerShown(string loaded)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidApplicationObject.Call("NativeBannerShownAndroidStudio", loaded);
            }
        }
    }


	public void ChackBannerStateUnity ()
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("ChackBannerState");
			}
		}
	}

	public void ShowBanner()
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("ShowBannerAndroidStudio");
			}
		}
	}
	/// <summary>
	/// Hides banner
	/// </summary>
	private void HideBanner () 
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("HideBannerAndroidStudio");
			}
		}
	}

	/// <summary>
	/// Shortens a title so the result never exceeds the limit for its type. For "INSTALL", 24
	/// characters or fewer are kept; otherwise the first 22 characters plus "..." give 25. Any
	/// other type allows 29 characters, or 27 plus "..." for 30. A null or empty adType returns an
	/// empty string, and a null adText throws when its Length is read.
	/// </summary>
	public string SetAdTitle(string adText, string adType)
	{
        string finalAd = string.Empty;
		if (!string.IsNullOrEmpty (adType)) {
			if (adType == "INSTALL") {
				if (adText.Length < 25) {
					finalAd = adText;
				} else {
					finalAd = adText.Substring (0,22);
					finalAd += "...";
				}
			} else {
				if (adText.Length >= 30) {
					finalAd = adText.Substring (0,27);
					finalAd += "...";
				} else {
					finalAd = adText;
				}
			}
		}
		return finalAd;
	}

	/// <summary>
	/// Text under 35 characters is returned unchanged. Longer text is split on spaces into two
	/// lines joined by a newline. The first line takes whole words until it reaches at least 35
	/// characters, so it can run past 35 by one word. A null adText throws on Length.
	/// </summary>
	public string SetAdDecription(string adText)
	{
		string finalAd = string.Empty;
		string[] words;
		if (adText.Length >= 35) {
			// From 90 characters, the second line is also limited: once it reaches 50 characters,
			// "..." is appended and setting i to words.Length ends the loop, so the remaining
			// words are dropped.
			if (adText.Length >= 90) {
				char[] delimiter = { ' ' };
				words = adText.Split (delimiter);
				string lineOne = string.Empty;
				string lineTwo = string.Empty;
				for (int i = 0; i < words.Length; i++) {
					// The length is checked before a word is added. Example: with ten-character
					// words including the space, lineOne grows 10, 20, 30, 40 and then stops, so
					// it holds four words and is 39 characters after TrimEnd.
					if (lineOne.Length < 35) {
						lineOne = lineOne + words [i] + " ";
					} else if (lineOne.Length >= 35 && lineTwo.Length < 50) {
						lineTwo = lineTwo + words [i] + " ";
					} else if (lineTwo.Length >= 50) {
						lineTwo += "...";
						i = words.Length;
					}
				}
				finalAd = lineOne.TrimEnd () + System.Environment.NewLine + lineTwo.TrimEnd ();
			} else {
				char[] delimiter = { ' ' };
				words = adText.Split (delimiter);
				string lineOne = string.Empty;
				string lineTwo = string.Empty;
				for (int i = 0; i < words.Length; i++) {
					if (lineOne.Length < 35) {
						lineOne = lineOne + words [i] + " ";
					} else {
						lineTwo = lineTwo + words [i] + " ";
					}
				}
				// Between 35 and 89 characters, every word is kept and "..." is always added at
				// the end, even when the second line is short or empty.
				finalAd = lineOne.TrimEnd () + System.Environment.NewLine + lineTwo.TrimEnd () + "...";
			}
		} else {
			finalAd = adText;
		}
		return finalAd;
	}

	public string SetCallToAction(string callToActionText)
	{
		string finalCallToAction = string.Empty;
		// At 15 characters or more the text becomes its first 12 characters plus "...", for 15 in
		// total; a null argument throws on Length.
		if (callToActionText.Length >= 15) {
			finalCallToAction = callToActionText.Substring (0,12);
			finalCallToAction += "...";
		} else {
			finalCallToAction = callToActionText;
		}
		return finalCallToAction;
	}

	public void OpenNativeAdCommunication(string adPosition)
	{
        Debug.Log("OTVORI NATIVE AD IZ UNITIJA");
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				// Two separate native calls are made in order: first the ad at adPosition is
				// opened, then the click is reported, each with its own activity lookup.
				androidApplicationObject.Call("OtvoriNativeAdAndroidStudio", adPosition);
			}
		}

		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("HouseAdCLicked");
			}
		}
	}

	public void OpenNativeAdInterstitial()
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("OpenNativeAdInterstitialAndroidStudio");
			}
		}
	}

	public void OtvoriNativeAdBanner()
	{
		using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				androidApplicationObject.Call("OpenNativeAdBannerAndroidStudio");
			}
		}
	}

    public void CallEclipse2(string imeFunkcije, int parametar, string parametar2)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                // Calls any activity method by name with an int and a string; that Java method
                // must exist with a matching signature, because nothing here checks it.
                androidApplicationObject.Call(imeFunkcije, parametar, parametar2);
            }
        }   
    }

    public void ShowToast(string toastText)
    {
        Debug.Log("Call ShareAppDefault from communication");
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("Toastuj", toastText);
            }
        }
    }

    public void LogOnFlurry(string logText)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("LogFlurryEventAndroidStudio", logText);
            }
        }
        
    }
    public void LogOnFirebase(string logText)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                androidApplicationObject.Call("LogEventUsingFirebaseAndroidStudio", logText);
            }
        }
    }

    public void LogOnFirebaseNativeAdImpression(string logText)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                // Uses the same native logging method as LogOnFirebase, so the two calls differ
                // only in the text passed.
                androidApplicationObject.Call("LogEventUsingFirebaseAndroidStudio", logText);
            }
        }
    }




    public void SqueduleNotif(int notifID, string notifText, int seconds)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                 // The notification is identified by notifID; passing the same id to
                 // UnSqueduleNotif refers to it again, and seconds is forwarded as given.
                 androidApplicationObject.Call("SqueduleNotif", notifID, notifText, seconds);
                
            }
        }
    }
    public void UnSqueduleNotif(int notifID)
    {
        using (AndroidJavaClass activityLauncherPlayActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidApplicationObject = activityLauncherPlayActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidApplicationObject.Call("UnSqueduleNotif", notifID);
               
            }
        }
    }

}
