/*
 * A coroutine loads an image file from a local path and puts it on this object's renderer, then
 * sets PodesiScenu.SetPhoneImage. Load errors are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Postavi : MonoBehaviour
{
    public static Texture2D teks;
    // Use this for initialization
    void Awake()
    {


    }

    void Start()
    {

        
    }

    IEnumerator PostaviSliku(string path)
    {
        Debug.Log("Upao si ovde!");
        Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA!");

        WWW www = new WWW("file:///" + path);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            // LoadImageIntoTexture gives teks the picture's size.
            teks = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(teks);

            // The width scale follows the picture's aspect ratio and the depth scale is fixed at
            // 0.2. For example, a 1000 × 500 picture gives an x scale of 0.4.
            gameObject.transform.localScale = new Vector3((teks.width) / (teks.height * 5f), gameObject.transform.localScale.y, (teks.height) / (teks.height * 5f));

            GetComponent<Renderer>().material.mainTexture = teks;

            PodesiScenu.SetPhoneImage = true;
        }

        www.Dispose();
    }
}
