/*
 * Plays one-shot effects from efekti and a looping background track on the object's AudioSource,
 * and the object survives scene loads. Awake must run before PlayBackGroundMusic, since it caches
 * the source and assigns backgroundMusic as its clip.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    public AudioClip[] efekti;
    public AudioClip backgroundMusic;
    private AudioSource adSound;
    public bool bSound;

    void Awake()
    {
        DontDestroyOnLoad(this);
        adSound = gameObject.GetComponent<AudioSource>();
        adSound.clip = backgroundMusic;
    }


    public void PlaySoundEfect(bool tr, int broj)
    {
        if (tr == true)
        {
            // broj must be a valid index into efekti; when tr is false nothing plays.
            GetComponent<AudioSource>().PlayOneShot(efekti[broj]);
        }
    }
    public void PlayBackGroundMusic(bool tr)
    {
        // A saved "Effect" preference overrides tr, so music plays only when it equals "ON".
        if (PlayerPrefs.HasKey("Effect"))
        {
            tr = PlayerPrefs.GetString("Effect") == "ON";
        }
        if (tr == true)
        {
            adSound.Play();
            adSound.loop = true;
        }
        else
        {
            adSound.Stop();
            adSound.loop = false;
        }



    }
}
