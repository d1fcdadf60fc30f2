/*
 * Shows the purchase dialog with the price from Podesavanja.puzzlePrice and stops the gallery
 * scroll view from scrolling while it is open. Each button handler plays the click effect, turns
 * scrolling back on and deactivates the dialog object.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuyDialog : MonoBehaviour
{
    ScrollRect _scrollRect;
    public Text price;

    void OnEnable()
    {
        if (_scrollRect == null)
        {
            // Found only once, by position in the hierarchy: the second child of the first child
            // under the object named Canvas.
            _scrollRect = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<ScrollRect>();
        }

        _scrollRect.enabled = false;

        price.text = Podesavanja.puzzlePrice;
    }

    public void OkUnlockPuzzle()
    {
        PodesiScenu.instanca.audioSrc.PlaySoundEfect(PodesiScenu.instanca.mEffect, 0);
        _scrollRect.enabled = true;
        HideDialog();
    }

    public void RestorePurchase()
    {
        PodesiScenu.instanca.audioSrc.PlaySoundEfect(PodesiScenu.instanca.mEffect, 0);
        _scrollRect.enabled = true;
        HideDialog();
    }

    public void HideDialog()
    {
        Debug.Log("CLOSE BUY DIALOG");
        PodesiScenu.instanca.audioSrc.PlaySoundEfect(PodesiScenu.instanca.mEffect, 0);
        _scrollRect.enabled = true;

        gameObject.SetActive(false);
    }

}
