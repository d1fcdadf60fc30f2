using ArabicSupport;
using UnityEngine;
using Xunit;

public class SmallComponentsTests
{
    // "كتاب" shaped (kaf initial, teh medial, alef final, beh isolated) and reversed.
    const string Kitab = "\uFE8F\uFE8E\uFE98\uFEDB";

    [Fact]
    public void ArabicTextComponentsShowShapedText()
    {
        Game.Setup(TestData.NewDir());
        Game.Boot();
        var mesh = new GameObject("Text3d", typeof(TextMesh), typeof(Fix3dTextCS));
        mesh.GetComponent<Fix3dTextCS>().text = "كتاب 12";
        var gui = new GameObject("GuiText", typeof(GUIText), typeof(FixGUITextCS));
        gui.GetComponent<FixGUITextCS>().text = "بَيْت 3";
        gui.GetComponent<FixGUITextCS>().tashkeel = false;
        gui.GetComponent<FixGUITextCS>().hinduNumbers = false;
        var example = new GameObject("Example", typeof(GUIText), typeof(SetArabicTextExample));
        example.GetComponent<SetArabicTextExample>().text = "لَا";
        Game.Frame();
        Assert.Equal("\u0661\u0662 " + Kitab, mesh.GetComponent<TextMesh>().text);
        Assert.Equal("3 \uFE96\uFEF4\uFE91", gui.GetComponent<GUIText>().text);
        Assert.Equal("This sentence (wrong display):\nلَا\n\nWill appear correctly as:\n\uFEFB", example.GetComponent<GUIText>().text);
    }

    [Fact]
    public void ArabicFixerJoinsLettersKeepsLatinRunsTashkeelAndDigits()
    {
        // Initial, medial, final; a letter after alef starts anew; lam-alef as one final or isolated ligature.
        Assert.Equal("\uFEAA\uFEE0\uFE91 " + Kitab, ArabicFixer.Fix("كتاب بلد"));
        Assert.Equal("\uFEE1\uFEFC\uFEB3 \uFEFB", ArabicFixer.Fix("لا سلام"));
        // Latin words, digits and the neutral characters between them keep their order; brackets mirror.
        Assert.Equal("\uFEE2\uFEDF\uFE8E\uFECB Hello World 2024 " + Kitab, ArabicFixer.Fix("كتاب Hello World 2024 عالم"));
        Assert.Equal("{number} \uFECA\uFEE3", ArabicFixer.Fix("مع {number}"));
        Assert.Equal("(" + Kitab + ")", ArabicFixer.Fix("(كتاب)"));
        // Lines apart; lines without Arabic letters unchanged, even with Hindu digits asked for.
        Assert.Equal("Level 12 (easy)\n" + Kitab, ArabicFixer.Fix("Level 12 (easy)\nكتاب", true, true));
        // Tashkeel follows its letter and does not break joining (yeh stays medial).
        Assert.Equal("\uFE96\uFEF4\u0652\uFE91\u064E", ArabicFixer.Fix("بَيْت"));
        Assert.Equal("\uFE96\uFEF4\uFE91", ArabicFixer.Fix("بَيْت", false, false));
        Assert.Equal("\u0661\u0660 " + Kitab, ArabicFixer.Fix("كتاب 10", true, true));
        Assert.Equal("10 " + Kitab, ArabicFixer.Fix("كتاب 10"));
    }
}
