/*
 * Fits the collider's x size to the RectTransform width, like the plain fitter, after waiting for
 * end of frame in FindWidth. It also moves the collider's x centre to half that width.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BoxColiderSizeFitterBanner : MonoBehaviour
{
    RectTransform rect;
    BoxCollider boxColider;

    void Start()
    {

    }


    private void OnEnable()
    {
        rect = gameObject.GetComponent<RectTransform>();
        boxColider = this.gameObject.GetComponent<BoxCollider>();

        if (rect == null)
        {

        }
        if (boxColider == null)
        {
        }
        StartCoroutine("FindWidth");

    }

    IEnumerator FindWidth()
    {
        yield return new WaitForEndOfFrame();

        if ((rect != null && boxColider != null))
        {
            boxColider.size = new Vector3(rect.rect.width, boxColider.size.y, boxColider.size.z);
            // For a width of 300 the centre becomes 150, so the box covers local x 0 to 300.
            boxColider.center = new Vector3(rect.rect.width / 2, boxColider.center.y, boxColider.center.z);



        }

    }





    // Update is called once per frame
    void Update()
    {

    }
}
