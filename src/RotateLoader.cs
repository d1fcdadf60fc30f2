using UnityEngine;

public class RotateLoader : MonoBehaviour {
   public float speed = 50.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is in degrees per second; multiplying by deltaTime keeps the spin independent of
        // frame rate.
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
