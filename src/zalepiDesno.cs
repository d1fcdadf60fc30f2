/*
 * At Start, moves x to 0.8 world units left of the screen's right edge, keeping y, z.
 */
using UnityEngine;

public class zalepiDesno : MonoBehaviour
{
    public Camera GlavnaKameran;

    float xPoz;

    private void Start()
    {
        xPoz = GlavnaKameran.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x;
        transform.position = new Vector3(xPoz - 0.8f, transform.position.y, transform.position.z);
    }
}
