using UnityEngine;

/// <summary>
/// The quit dialog (QuitDialogCanvas child 0).
/// </summary>
public class QuitDialog : MonoBehaviour
{
    public void ClickedOnYesButton()
    {
        Application.Quit();
    }

    public void ClickedOnNoButton()
    {
        gameObject.SetActive(false);
    }
}
