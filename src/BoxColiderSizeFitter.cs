/*
 * Sets a BoxCollider's x size to the width of the same object's RectTransform. OnEnable caches
 * both components and starts FindWidth, which waits for end of frame so layout has set the width;
 * y and z stay unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BoxColiderSizeFitter : MonoBehaviour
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

        }

    }





    // Update is called once per frame
    void Update()
    {

    }
}
