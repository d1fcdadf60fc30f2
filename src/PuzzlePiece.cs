using UnityEngine;

/// <summary>
/// On each piece: a press on it picks it up (its parent leaves the tray, the piece keeping its tray
/// size until the tray's trigger lets it go), it follows the pointer while held, and on release
/// Puzzle.ProveriPozicijuKomada decides. The AudioSource on this object plays on a snap.
/// </summary>
public class PuzzlePiece : MonoBehaviour
{
    // Key of this piece in Puzzle.AllPuzzlePieces.
    public int redniBroj;

    private Puzzle puzzle;
    private bool drzimKomad = false;
    private Vector3 mestoUTacni;
    private int redUTacni;

    void Start()
    {
        puzzle = GameObject.Find("empty_LevelControl").GetComponent<Puzzle>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The hint's copy (no parent) is not picked up.
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == transform && transform.parent != null)
            {
                UzmiKomad();
            }
        }

        if (drzimKomad && Input.GetMouseButton(0))
        {
            // The whole group under the parent moves, so that this piece's centre is under the pointer.
            Vector3 mis = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.parent.position += new Vector3(mis.x - transform.position.x, mis.y - transform.position.y, 0.0f);
        }
    }

    // Puzzle.Update records the released piece first, so the check runs here, after every Update.
    void LateUpdate()
    {
        if (drzimKomad && Input.GetMouseButtonUp(0))
        {
            drzimKomad = false;
            puzzle.ProveriPozicijuKomada();
        }
    }

    private void UzmiKomad()
    {
        drzimKomad = true;
        Transform roditelj = transform.parent;
        mestoUTacni = roditelj.position;
        redUTacni = roditelj.GetSiblingIndex();
        Vector3 velicina = transform.lossyScale;
        roditelj.SetParent(null);
        roditelj.localScale = Vector3.one;
        transform.localScale = velicina;
        // The tray does not scroll while a piece is held; a snap turns it back on.
        puzzle.skrolZaPuzle.enabled = false;
    }

    /// <summary>
    /// Back to its place in the tray: parent, order, scale and position, as before it was picked up.
    /// </summary>
    public void VratiNaPocetnoMesto()
    {
        Transform roditelj = transform.parent;
        roditelj.SetParent(puzzle.piecesHolder.transform);
        roditelj.SetSiblingIndex(redUTacni);
        roditelj.localScale = new Vector3(puzzle.scaleSizeForHolder, puzzle.scaleSizeForHolder, 1.0f);
        roditelj.position = mestoUTacni;
        transform.localPosition = Vector3.zero;
        transform.localScale = new Vector3(puzzle.Sx, puzzle.Sy, transform.localScale.z);
        if (GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }
        puzzle.skrolZaPuzle.enabled = true;
    }
}
