using UnityEngine;

/// <summary>
/// Each frame it copies the object's own position onto itself, since gm holds this same transform.
/// </summary>
public class Granica : MonoBehaviour {
    Transform gm;
	// Use this for initialization
	void Start () {
        gm = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
        gameObject.transform.position = gm.position;
    }
}
