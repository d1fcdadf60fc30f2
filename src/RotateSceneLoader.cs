using UnityEngine;

public class RotateSceneLoader : MonoBehaviour {

    public float speed = 70.0f;
    public float alphaStep = 1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, speed * Time.deltaTime);
        // The fade steps once per frame rather than by time: about 80 frames from 1 down to below
        // 0.2, then it jumps back to full.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alphaStep);
        if (alphaStep < 0.2)
        {
            alphaStep = 1f;
        }
        else
        {
            alphaStep -= 0.01f;
        }
    }
}
