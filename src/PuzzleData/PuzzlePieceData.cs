using UnityEngine;

namespace PuzzleData
{
    /// <summary>
    /// One piece of the puzzle: its object, its index and column in the grid, and the positions of
    /// its parent ("par_...") that Puzzle's tray animation moves it between.
    /// </summary>
    public class PuzzlePieceData
    {
        public GameObject komadic;
        public int redniBroj;
        public int redX;

        private int razmak;
        private float scaleX;
        private bool pocetnaZapamcena = false;
        private Vector3 pocetnaPozicija;

        public PuzzlePieceData(GameObject _komadic, Vector3 _pozicija, int _redniBroj, int _redX, int _redY, int _razmak, float _scaleX, float _scaleY, Strana _gore, Strana _dole, Strana _levo, Strana _desno)
        {
            komadic = _komadic;
            redniBroj = _redniBroj;
            redX = _redX;
            razmak = _razmak;
            scaleX = _scaleX;
            komadic.GetComponent<PuzzlePiece>().redniBroj = _redniBroj;
        }

        /// <summary>
        /// Where the parent stood when the tray animation first asked for it.
        /// </summary>
        public Vector3 PocetnaPozicijaRoditelja
        {
            get
            {
                if (!pocetnaZapamcena)
                {
                    pocetnaPozicija = komadic.transform.parent.position;
                    pocetnaZapamcena = true;
                }
                return pocetnaPozicija;
            }
        }

        /// <summary>
        /// The parent's place in the tray (its parent, piecesHolder): the sibling index runs left to
        /// right, then down, one and a half pieces apart, as many to a row as the tray's width holds.
        /// </summary>
        public Vector3 ZadataPozicijaRoditelja
        {
            get
            {
                Transform roditelj = komadic.transform.parent;
                float korak = 1.5f * razmak * scaleX * roditelj.localScale.x;
                int uRedu = (int)(roditelj.parent.GetComponent<RectTransform>().sizeDelta.x / korak);
                int i = roditelj.GetSiblingIndex();
                return roditelj.parent.TransformPoint(new Vector3((i % uRedu) * korak, -(i / uRedu) * korak, 0.0f));
            }
        }

        public Vector3 TrenutnaPozicijaRoditelja
        {
            get { return komadic.transform.parent.position; }
            set { komadic.transform.parent.position = value; }
        }
    }
}
