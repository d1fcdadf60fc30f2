using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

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

/// <summary>
/// Base of the test classes: after each test no script may have thrown (the engine prints what it
/// catches).
/// </summary>
public abstract class GameTest : IDisposable
{
    public void Dispose()
    {
        Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception:"));
    }

    // From the gallery like a player: the picture's tile, the level on the start menu's slider,
    // round or straight pieces, Play; then the 2 s loading and the 1 s tray animation. With dir: a new
    // start on that data folder.
    protected static Puzzle Play(string picture, int level, string piecesButton, string dir = null)
    {
        string fresh = TestData.NewDir();
        Game.Setup(dir ?? fresh);
        Game.Boot();
        Game.Click(picture);
        GameObject.Find("StartMenuChoose").GetComponent<StartMenuChooseController>()._slider.value = level;
        Game.Click(piecesButton);
        Game.Click("PlayButton");
        Game.Run(3f);
        return GameObject.Find("empty_LevelControl").GetComponent<Puzzle>();
    }
}
