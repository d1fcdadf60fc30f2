using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class PuzzleTests
{
    readonly ITestOutputHelper o;
    public PuzzleTests(ITestOutputHelper o) { this.o = o; }

    static Puzzle Play(string picture, int level, string piecesButton)
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        Game.Click(picture);
        GameObject.Find("StartMenuChoose").GetComponent<StartMenuChooseController>()._slider.value = level;
        Game.Click(piecesButton);
        Game.Click("PlayButton");
        Game.Run(3f);
        return GameObject.Find("empty_LevelControl").GetComponent<Puzzle>();
    }

    [Fact]
    public void Probe()
    {
        Puzzle p = Play("slika1", 3, "RoundButton");
        foreach (Transform par in p.piecesHolder.transform)
        {
            Transform c = par.GetChild(0);
            o.WriteLine(par.name + " " + c.name + " " + c.position + " " + c.lossyScale + " " + c.GetComponent<Renderer>().isVisible);
        }
        foreach (var kv in p.dictionary) o.WriteLine(kv.Key + " " + kv.Value);
        foreach (var l in Engine.Log.Where(l => l.Contains("rror") || l.Contains("xception"))) o.WriteLine(l);
    }
}
