using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

public static class TestData
{
    static Dictionary<FieldInfo, object> pocetno;

    /// <summary>
    /// A fresh, empty data folder (persistentDataPath) for one test. The game's static fields go back
    /// to their values at the first call, so each test starts like a fresh app.
    /// </summary>
    public static string NewDir()
    {
        List<FieldInfo> polja = new List<FieldInfo>();
        foreach (Type t in typeof(Puzzle).Assembly.GetTypes())
        {
            if (t.Namespace == null || t.Namespace == "PuzzleData")
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
                    {
                        polja.Add(f);
                    }
                }
            }
        }
        if (pocetno == null)
        {
            pocetno = new Dictionary<FieldInfo, object>();
            polja.ForEach(f => pocetno[f] = f.GetValue(null));
        }
        foreach (FieldInfo f in polja)
        {
            object v = pocetno[f];
            if (v is IList lista && !(v is Array))
            {
                lista.Clear();
            }
            else if (v is IDictionary mapa)
            {
                mapa.Clear();
            }
            f.SetValue(null, v);
        }
        string dir = Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
