using UnityEngine;
using PuzzleData;

/// <summary>
/// On the piece prefab: the kind of each of the piece's four sides, which Puzzle reads back so that
/// the next pieces interlock with it.
/// </summary>
public class CombineSides : MonoBehaviour
{
    public Strana StrGore;
    public Strana StrDole;
    public Strana StrLevo;
    public Strana StrDesno;

    public void KreirajKomadic(Strana gore, Strana dole, Strana levo, Strana desno, int brojKomX, int brojKomY, int x, int y)
    {
        StrGore = gore;
        StrDole = dole;
        StrLevo = levo;
        StrDesno = desno;
    }
}
