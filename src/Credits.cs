/*
 * Fills the credits screen with Podesavanja.musicCredits followed by the text stored under the
 * PlayerPrefs key "creditsText", spreading long stored text across two Text components. OnEnable
 * also hides the hamburger menu button and shows the back button. SetCreditsOnline repeats the
 * same fill, so it can be called again after the stored text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    public GalleryScene _galleryScene;
    public Text creditsContetn;
    public Text pomCreditsContetn;

    void OnEnable()
    {
        _galleryScene.hamburgerMenuButton.SetActive(false);
        _galleryScene.backButton.SetActive(true);

        string musicCreditsFromServer = PlayerPrefs.GetString("creditsText", string.Empty);
        string drugiDeo = string.Empty;
        string pom = string.Empty;
        
        // Text longer than 15000 characters is split in two: the first 15000 characters follow the
        // fixed credits and the rest goes into the second Text. For example, 18000 characters
        // gives 15000 and 3000.
        if(musicCreditsFromServer.Length > 15000)
        {
            int razlika = musicCreditsFromServer.Length - 15000;
            drugiDeo = musicCreditsFromServer.Substring(0, 15000);
            pom = musicCreditsFromServer.Substring(15000, razlika);

            creditsContetn.text = Podesavanja.musicCredits + drugiDeo;
            pomCreditsContetn.text = pom;
        }
        else
        {
            creditsContetn.text = Podesavanja.musicCredits + musicCreditsFromServer;
            pomCreditsContetn.text = string.Empty;
        }
    }


    public void SetCreditsOnline()
    {
        string musicCreditsFromServer = PlayerPrefs.GetString("creditsText");
        string drugiDeo = string.Empty;
        string pom = string.Empty;

        if (musicCreditsFromServer.Length > 15000)
        {
            int razlika = musicCreditsFromServer.Length - 15000;
            drugiDeo = musicCreditsFromServer.Substring(0, 15000);
            pom = musicCreditsFromServer.Substring(15000, razlika);


            creditsContetn.text = Podesavanja.musicCredits + drugiDeo;
            pomCreditsContetn.text = pom;
        }
        else
        {
            creditsContetn.text = Podesavanja.musicCredits + musicCreditsFromServer;
            pomCreditsContetn.text = string.Empty;
        }
    }
}
