using UnityEngine;

public class ScreenShoot : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.S))
        {
        }
    }
}
