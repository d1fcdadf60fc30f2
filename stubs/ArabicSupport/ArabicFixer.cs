// Stand-in for the ArabicSupport plugin's ArabicFixer: a small working replacement, only the two calls the game makes.
using System.Collections.Generic;

namespace ArabicSupport
{
    /// <summary>
    /// Shapes Arabic text for a left-to-right renderer: letters take their presentation forms
    /// (U+FE80..U+FEFC), lam with alef becomes one ligature, and each line is reversed while runs of
    /// Latin letters and digits keep their reading order. Lines without Arabic letters are left as
    /// they are.
    /// </summary>
    public static class ArabicFixer
    {
        // Letters U+0621..U+064A in order: how many presentation forms each has (isolated, final,
        // initial, medial, consecutive from U+FE80); 2 = joins only to the previous letter, 0 = none.
        const string BrojOblika = "12222424244444222244444444" + "000000" + "4444444224";
        static readonly int[] prviOblik = new int[BrojOblika.Length];
        const char Tatvil = '\u0640';

        static ArabicFixer()
        {
            int oblik = 0xFE80;
            for (int i = 0; i < BrojOblika.Length; i++)
            {
                prviOblik[i] = oblik;
                oblik += BrojOblika[i] - '0';
            }
        }

        /// <summary>Keeps the tashkeel and the Western digits.</summary>
        public static string Fix(string text)
        {
            return Fix(text, true, false);
        }

        public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
        {
            string[] redovi = text.Split('\n');
            for (int i = 0; i < redovi.Length; i++)
            {
                redovi[i] = SrediRed(redovi[i], showTashkeel, useHinduNumbers);
            }
            return string.Join("\n", redovi);
        }

        static int Oblika(char c)
        {
            if (c == Tatvil) return 4;
            return c >= '\u0621' && c <= '\u064A' ? BrojOblika[c - 0x621] - '0' : 0;
        }

        static bool Taskil(char c) { return c >= '\u064B' && c <= '\u0652'; }

        static bool Arapsko(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF' && !(c >= '\u0660' && c <= '\u0669')) || (c >= '\uFB50' && c <= '\uFEFF');
        }

        static bool Latinicno(char c) { return char.IsLetterOrDigit(c) && !Arapsko(c); }

        static int LamAlef(char c)
        {
            switch (c)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
            }
            return 0;
        }

        static int Sused(List<char> slova, int i, int korak)
        {
            for (i += korak; i >= 0 && i < slova.Count; i += korak)
            {
                if (!Taskil(slova[i])) return i;
            }
            return -1;
        }

        static string SrediRed(string red, bool taskil, bool hinduBrojevi)
        {
            bool imaSlova = false;
            foreach (char c in red)
            {
                if (Oblika(c) > 0 && c != Tatvil) imaSlova = true;
            }
            if (!imaSlova) return red;

            List<char> slova = new List<char>();
            foreach (char c in red)
            {
                if (Taskil(c) && !taskil) continue;
                slova.Add(c >= '0' && c <= '9' && hinduBrojevi ? (char)(c - '0' + 0x660) : c);
            }

            // Each part is one letter (or ligature) with the tashkeel that follows it.
            List<string> delovi = new List<string>();
            for (int i = 0; i < slova.Count; i++)
            {
                char c = slova[i];
                if (Taskil(c) && delovi.Count > 0)
                {
                    delovi[delovi.Count - 1] += c;
                    continue;
                }
                if (Oblika(c) == 0)
                {
                    delovi.Add(c.ToString());
                    continue;
                }
                int p = Sused(slova, i, -1), s = Sused(slova, i, 1);
                char pre = p < 0 ? ' ' : slova[p], posle = s < 0 ? ' ' : slova[s];
                bool spojenPre = Oblika(pre) == 4 && Oblika(c) >= 2;
                if (c == '\u0644' && LamAlef(posle) != 0)
                {
                    string ligatura = ((char)(LamAlef(posle) + (spojenPre ? 1 : 0))).ToString();
                    for (int k = i + 1; k < s; k++) ligatura += slova[k];
                    delovi.Add(ligatura);
                    i = s;
                    continue;
                }
                bool spojenPosle = Oblika(c) == 4 && Oblika(posle) >= 2;
                int oblik = spojenPre ? (spojenPosle ? 3 : 1) : (spojenPosle ? 2 : 0);
                delovi.Add(c == Tatvil ? c.ToString() : ((char)(prviOblik[c - 0x621] + oblik)).ToString());
            }

            // Reverse the line, then put each Latin/digit run (with the neutral characters inside it)
            // back in reading order; brackets outside those runs are mirrored.
            delovi.Reverse();
            int j = 0;
            while (j < delovi.Count)
            {
                if (!Latinicno(delovi[j][0]))
                {
                    delovi[j] = Ogledalo(delovi[j]);
                    j++;
                    continue;
                }
                int kraj = j;
                for (int q = j; q < delovi.Count && !Arapsko(delovi[q][0]); q++)
                {
                    if (Latinicno(delovi[q][0])) kraj = q;
                }
                delovi.Reverse(j, kraj - j + 1);
                j = kraj + 1;
            }
            return string.Concat(delovi);
        }

        static string Ogledalo(string deo)
        {
            const string parovi = "()[]{}<>";
            int i = parovi.IndexOf(deo[0]);
            return i < 0 ? deo : parovi[i ^ 1] + deo.Substring(1);
        }
    }
}
