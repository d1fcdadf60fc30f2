/*
 * Reports which of four dialog holders is currently showing its dialog.
 */
using UnityEngine;

public class DialogController : MonoBehaviour
{
    public Transform BuyDialog;
    public Transform QuitDialog;
    public Transform RateDialog;
    public Transform InternetDialog;

    /// <summary>
    ///  Vraca trenutno aktivan dialog
    /// </summary>
    public GameObject GetCurrentActiveDialog()
    {
        // Checks Buy, Internet, Quit and Rate in that order and returns the first child of the
        // first holder whose child is active, or null if none is. Every holder needs at least one
        // child.
        if (BuyDialog.GetChild(0).gameObject.activeSelf)
        {
            return BuyDialog.GetChild(0).gameObject;
        }
        else if (InternetDialog.GetChild(0).gameObject.activeSelf)
        {
            return InternetDialog.GetChild(0).gameObject;
        }

        else if (QuitDialog.GetChild(0).gameObject.activeSelf)
        {
            return QuitDialog.GetChild(0).gameObject;
        }
        else if (RateDialog.GetChild(0).gameObject.activeSelf)
        {
            return RateDialog.GetChild(0).gameObject;
        }
        else
        {
            return null;
        }
    }
}
