/*
 * At Start, moves x to 0.8 world units right of the screen's left edge, keeping y, z.
 */
using UnityEngine;

public class zalepiLevo : MonoBehaviour
{
    public Camera GlavnaKameran;

    float xPoz;

    private void Start()
    {
        xPoz = GlavnaKameran.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
        transform.position = new Vector3(xPoz + 0.8f, transform.position.y, transform.position.z);
    }
}
