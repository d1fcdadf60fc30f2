using System.Linq;
using UnityEngine;

public class KupovinaSlika : MonoBehaviour {

    //otkljucava sliku (posle nagradnog videa); otvorene slike se cuvaju u player prefs "OTVORENE", odvojene sa ';' kao RESENE u Progress
    public static void OtvoriSliku(string nazivSlike)
    {
        string listaOtvorenih = PlayerPrefs.GetString("OTVORENE", string.Empty);
        if (!listaOtvorenih.Split(';').Contains(nazivSlike.Trim()))
        {
            PlayerPrefs.SetString("OTVORENE", (listaOtvorenih + nazivSlike.Trim() + ";"));
            PlayerPrefs.Save();
        }
    }

}
