/*
 * Runs a settings screen with the same Sound and Effect toggles and rate, share, more-apps and
 * privacy handlers as the in-game panel, sharing its preference keys. OnEnable first sets the rate
 * entry from the Rated key, then trims the screen for the gallery scene, then caches AudioScript
 * and paints both toggles from the stored strings. ShowCredits works through the HamburgerMenu and
 * then opens the credits screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsScript : MonoBehaviour
{
    AudioScript audioSrc;
    public xmlParser localization;
    bool soundEffects = true;
    bool musicEffects = true;
    public Image soundButton;
    public Image musicButton;
    public Sprite toggleButtonOn;
    public Sprite toggleButtonOff;
    public HamburgerMenu hamburgerMenu;
    public GameObject creditsScreen;

    private void OnEnable()
    {

        if (PlayerPrefs.HasKey("Rated"))
        {
            // Child 8 of child 0 is the rate entry; Rate hides it for this enable only, and the
            // next enable brings it back unless Rated exists.
            gameObject.transform.GetChild(0).GetChild(8).gameObject.SetActive(false);
        }
        else
        {
            gameObject.transform.GetChild(0).GetChild(8).gameObject.SetActive(true);
        }

        SetSettingsScreen();

        if (audioSrc == null)
        {
            audioSrc = GameObject.Find("AudioHolder").GetComponent<AudioScript>();
        }

        // Missing keys read as empty strings, so both toggles start on until a handler writes OFF.
        string sound = PlayerPrefs.GetString("Sound");
        if (sound == "OFF")
            soundEffects = false;
        else
            soundEffects = true;

        string effect = PlayerPrefs.GetString("Effect");
        if (effect == "OFF")
            musicEffects = false;
        else
            musicEffects = true;

        InitializeSoundEffectsOnStart(soundEffects);
        InitializeMusicEffectsOnStart(musicEffects);
    }

    void SetSettingsScreen()
    {
        string ime = SceneManager.GetActiveScene().name;
        // Only in the gallery scene are children 2 and 3 hidden; elsewhere they keep whatever
        // state the scene gave them, since nothing here turns them back on.
        if (ime == "02. GalleryPage")
        {
            gameObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            gameObject.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        }
    }

    void InitializeSoundEffectsOnStart(bool status)
    {
        if (status == false)
        {
            soundButton.sprite = toggleButtonOff;
        }
        else
        {
            soundButton.sprite = toggleButtonOn;
        }
    }

    void InitializeMusicEffectsOnStart(bool status)
    {
        if (status == false)
        {
            musicButton.sprite = toggleButtonOff;
        }
        else
        {
            musicButton.sprite = toggleButtonOn;
        }
    }

    public void SetSoundEffects()
    {
        if (soundEffects == true)
        {
            PlayerPrefs.SetString("Sound","OFF");
            soundButton.sprite = toggleButtonOff;
            soundEffects = false;
        }
        else
        {
            PlayerPrefs.SetString("Sound", "ON");
            soundButton.sprite = toggleButtonOn;
            // The effect call comes only on switching sound on, after the ON value is stored.
            audioSrc.PlaySoundEfect(true, 0);
            soundEffects = true;
        }
        PlayerPrefs.Save();
    }

    public void SetMusicEffects()
    {
        if (musicEffects == true)
        {
            PlayerPrefs.SetString("Effect", "OFF");
            musicButton.sprite = toggleButtonOff;
            musicEffects = false;
            audioSrc.PlayBackGroundMusic(false);
        }
        else
        {
            PlayerPrefs.SetString("Effect", "ON");
            musicButton.sprite = toggleButtonOn;
            audioSrc.PlayBackGroundMusic(true);
            musicEffects = true;
        }
        PlayerPrefs.Save();

    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("https://appmaker.example/privacy-policy/");
    }

    public void Rate()
    {
        if (Podesavanja.IsOnline() == true)
        {
            Komunikacija._instance.LogOnFirebase("Rate_5_stars_on_Google_Play_settings");
            gameObject.transform.GetChild(0).GetChild(8).gameObject.SetActive(false);
            Komunikacija._instance.Rate();
        }
        else
        {
            // Offline, the dialog comes from the static LoaderSlicica.Loader rather than a field
            // on this screen.
            LoaderSlicica.Loader.noInternetDialog.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void ShareApplication()
    {
        // Share text is node 53 of the stored language's file, shaped when that language is
        // Arabic.
        Komunikacija._instance.ShareApp(localization.VratiMiTekst(53));
    }

    public void CallMoreApps()
    {
        Komunikacija._instance.MoreApps();
    }

    public void ShowCredits()
    {
        hamburgerMenu.ClickedOnHamburger();
        // Hidden after ClickedOnHamburger returns, so this holder ends inactive whatever that call
        // set.
        hamburgerMenu._StartMenuHolderScreen.SetActive(false);
        creditsScreen.transform.GetChild(0).gameObject.SetActive(true);
    }
}
