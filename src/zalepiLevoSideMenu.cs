/*
 * At Start, moves x to 1 world unit right of the screen's left edge, keeping y, z.
 */
using UnityEngine;

public class zalepiLevoSideMenu : MonoBehaviour
{
    public Camera GlavnaKameran;

    float xPoz;

    private void Start()
    {
        xPoz = GlavnaKameran.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
        transform.position = new Vector3(xPoz + 1f, transform.position.y, transform.position.z);
    }
}
