using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Game HUD controller: the whole-picture preview and the corner and edge helpers, which show only
/// the corner pieces (Puzzle.ivica) or the border pieces (Puzzle.saStrane).
/// </summary>
public class ScreenController : MonoBehaviour
{
    public static ScreenController instanca;
    public GameObject cornersButton;
    public GameObject edgesButton;
    // Full-screen button shown during the preview; it leads to SettingsGamePageScript.ClickedOnPreviewButton.
    public GameObject previewBackButton;
    bool previewActive = false;

    void Awake()
    {
        instanca = this;
    }

    /// <summary>
    /// Toggles the preview. Turning it on hides the HUD and the tray and shows the picture under the
    /// board at full opacity; turning it off puts the picture back at the 0.3 opacity Puzzle.Start
    /// gives it, and SettingsGamePageScript.ClickedOnPreviewButton then brings the HUD back.
    /// </summary>
    public void ClickedOnPreview()
    {
        previewActive = !previewActive;
        GameObject.Find("slika_ispod").GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, previewActive ? 1.0f : 0.3f);
        previewBackButton.SetActive(previewActive);
        if (previewActive)
        {
            GameObject hud = GameObject.Find("HudCanvas");
            hud.transform.GetChild(1).gameObject.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                hud.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            GameObject.Find("PuzzleHolderCanvas").transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void ClickedOnCornersButton()
    {
        PodesiScenu.instanca.cornersActive = !PodesiScenu.instanca.cornersActive;
        ShowAllPieces();
        if (PodesiScenu.instanca.cornersActive)
        {
            PodesiScenu.instanca.edgesActive = false;
            SakrijOstale(GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().ivica);
        }
    }

    public void ClickedOnEdgesButton()
    {
        // A tap shows only the edge pieces, unless they already are the only loose ones shown.
        List<string> saStrane = GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().saStrane;
        PodesiScenu.instanca.edgesActive = !PodesiScenu.instanca.edgesActive || GameObject.FindGameObjectsWithTag("PuzzlePiece").Any(k => k.GetComponent<BoxCollider>().enabled && !saStrane.Contains(k.name));
        ShowAllPieces();
        if (PodesiScenu.instanca.edgesActive)
        {
            PodesiScenu.instanca.cornersActive = false;
            SakrijOstale(saStrane);
        }
    }

    /// <summary>
    /// Hides the loose pieces not in the list. Placed pieces already have their collider off and
    /// are left as they are.
    /// </summary>
    void SakrijOstale(List<string> lista)
    {
        foreach (GameObject komad in GameObject.FindGameObjectsWithTag("PuzzlePiece"))
        {
            if (!lista.Contains(komad.name) && komad.GetComponent<BoxCollider>().enabled)
            {
                komad.GetComponent<MeshRenderer>().enabled = false;
                komad.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    public void ShowAllPieces()
    {
        foreach (GameObject komad in GameObject.FindGameObjectsWithTag("PuzzlePiece"))
        {
            if (!komad.GetComponent<MeshRenderer>().enabled)
            {
                komad.GetComponent<MeshRenderer>().enabled = true;
                komad.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public void DisableCornersButton()
    {
        cornersButton.SetActive(false);
    }

    public void DisableEdgesButton()
    {
        edgesButton.SetActive(false);
    }
}
