using UnityEngine;

/// <summary>
/// The game HUD's menu (HudCanvas child 0): its menu button opens and closes the in-game settings
/// panel, and the back button (Escape, through PodesiScenu) does the same.
/// </summary>
public class HamburgerMenuGamePlay : MonoBehaviour
{
    public GameObject settingsPanel;

    public void ClickedOnHamburger()
    {
        settingsPanel.SetActive(!settingsPanel.activeSelf);
    }

    public void ClickedOnBackButton()
    {
        ClickedOnHamburger();
    }
}
