using UnityEngine;
using UnityEngine.UI;


using System.Security.Cryptography;

public class ReklameRade : MonoBehaviour {

    /// <summary>
    /// Set in the Inspector, though the check in Start does nothing.
    /// </summary>
    public bool displayWarningText;

    // Use this for initialization
    void Awake() {

    }

    // Use this for initialization
    void Start () {
        if (displayWarningText) {
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
