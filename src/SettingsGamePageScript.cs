/*
 * Drives the in-game settings panel: OnEnable reads the Sound and Effect preference strings into
 * two flags, paints the toggle sprites from them, shows the stored piece count and hides the rate
 * entry once the Rated key exists. The toggle handlers flip a flag, write the matching preference,
 * swap the sprite and save. AudioScript is found once by name and cached. The other handlers leave
 * the panel: preview reveals the HUD and puzzle and hides this panel, while changing the piece
 * count reloads the gallery scene with a static flag set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsGamePageScript : MonoBehaviour
{
    public Text numberOfPieces;
    /// <summary>
    /// Static, so it keeps its value across the gallery scene load in
    /// ClickedOnChangeNumberOfPieces.
    /// </summary>
    public static bool clickedOnChangeNumberOfPieces = false;
    AudioScript audioSrc;
    public xmlParser localization;
    bool soundEffects = true;
    bool musicEffects = true;
    public Image soundButton;
    public Image musicButton;
    public Sprite toggleButtonOn;
    public Sprite toggleButtonOff;
    public GameObject noInternetDialog;

    private void OnEnable()
    {
        // The lookup by name runs on the first enable only; later enables reuse the cached
        // AudioScript.
        if (audioSrc == null)
        {
            audioSrc = GameObject.Find("AudioHolder").GetComponent<AudioScript>();
        }

        // A missing key reads as an empty string, so anything but OFF, including a first run,
        // counts as on.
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

        Debug.Log("SOUND ON: " + sound);
        Debug.Log("MUSIC ON: " + effect);

        InitializeSoundEffectsOnStart(soundEffects);
        InitializeMusicEffectsOnStart(musicEffects);

        numberOfPieces.text = PlayerPrefs.GetString("NumberOfPieces");
        Debug.Log(">>>>>> NUMBER OF PIECES: " + numberOfPieces.text);

        if (PlayerPrefs.HasKey("Rated"))
        {
            // The rate entry is this child path; ClickedOnRate hides it too, but a later enable
            // shows it again unless Rated exists.
            gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(7).gameObject.SetActive(false);
        }
        else
        {
            gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(7).gameObject.SetActive(true);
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
            PlayerPrefs.SetString("Sound", "OFF");
            soundButton.sprite = toggleButtonOff;
            soundEffects = false;
        }
        else
        {
            PlayerPrefs.SetString("Sound", "ON");
            soundButton.sprite = toggleButtonOn;
            // PlaySoundEfect(true, 0) runs only when switching sound on, after the key is set to
            // ON.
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

    public void ClickedOnPreviewButton()
    {
        ScreenController.instanca.ClickedOnPreview();

        GameObject hud = GameObject.Find("HudCanvas");
        hud.transform.GetChild(1).gameObject.SetActive(true);
        hud.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        hud.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        hud.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        hud.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);

        GameObject.Find("PuzzleHolderCanvas").transform.GetChild(0).gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ClickedOnChangeNumberOfPieces()
    {
        clickedOnChangeNumberOfPieces = true;

        // SavePreferences is written false only when the key already exists; a missing key stays
        // missing.
        if (PlayerPrefs.HasKey("SavePreferences"))
        {
            PlayerPrefsX.SetBool("SavePreferences", false);
        }
        PlayerPrefs.Save();

        SceneManager.LoadScene("02. GalleryPage");
    }

    public void ClickedOnPrivacyPolicyButton()
    {
        Application.OpenURL("https://appmaker.example/privacy-policy/");
    }

    public void ClickedOnShareApp()
    {
        // Node 53 of the localization file, in the stored language, becomes the share text.
        Komunikacija._instance.ShareApp(localization.VratiMiTekst(53));
    }

    public void ClickedOnMoreApps()
    {
        Komunikacija._instance.MoreApps();
    }

    public void ClickedOnRate()
    {
        // Offline, only the dialog's first child is shown; the rate entry stays and nothing is
        // logged.
        if (Podesavanja.IsOnline() == true)
        {
            gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(7).gameObject.SetActive(false);
            Komunikacija._instance.LogOnFirebase("Rate_5_stars_on_Google_Play_settings");
            Komunikacija._instance.Rate();
        }
        else
        {
            noInternetDialog.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
