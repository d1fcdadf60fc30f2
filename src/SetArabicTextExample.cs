/*
 * Writes the raw text and the output of ArabicFixer.Fix for it into the attached GUIText, so both
 * renderings can be compared on screen.
 */
using UnityEngine;

using ArabicSupport;

public class SetArabicTextExample : MonoBehaviour
{
    public string text;

	// Use this for initialization
	void Start ()
    {
        // Passes false for both Fix options.
        gameObject.GetComponent<GUIText>().text = "This sentence (wrong display):\n" +
                                                                                        text +
                                                                                        "\n\nWill appear correctly as:\n" +
                                                                                        ArabicFixer.Fix(text, false, false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
