using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps solved picture names in memory, mirroring the "RESENE" preference, which is stored as a
/// ';'-separated string.
/// </summary>
public class Progress : MonoBehaviour {

    //staticka lista koja se ucitava po startu i cuva u memoriji, tako da nema smisla raditi querry u bazen u hudredi prilika pri skrolovanju u glavnom meniju
    //kad je potrebno upise se i u player prefs i u listu i to je to. 
    public static List<string> ReseneSlike = new List<string>();

    //proverava da li je slika resena (ako je resena - vraca true, ako nije - false)
    public static bool SlikaResena(string nazivSlike) {
        // A linear search over the list; names are compared after the caller trims them.
        return ReseneSlike.Contains(nazivSlike);
    }
    //poziva se u startu na osnovu resene liste
    public static void PodesiResene()
    {
        string resene = PlayerPrefs.GetString("RESENE", string.Empty);
        // Empty and whitespace-only pieces are skipped, so "a;b;" gives a and b. The list is not
        // cleared first, so calling this twice duplicates entries.
        string[] niz = resene.Split(';');
        foreach (string naziv in niz)
        {
            if (naziv.Trim() != string.Empty)
            {
                ReseneSlike.Add(naziv.Trim());
            }
        }
    }
    //poziva se kada je resena slika
    public static void ResiSliku(string _naziv)
    {
        // The duplicate check keeps the same name from being appended to the preference twice.
        if (!SlikaResena(_naziv.Trim()))
        {
            ReseneSlike.Add(_naziv.Trim());
            //dodaj i u player prefs
            string listaResenih = PlayerPrefs.GetString("RESENE", string.Empty);
            PlayerPrefs.SetString("RESENE", (listaResenih + _naziv + ";"));
        }

    }

}
