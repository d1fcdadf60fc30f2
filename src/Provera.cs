/*
 * Each public method forwards an index br to the GalleryScene on the Main Camera, together with
 * the object named "PuzzleListContent" plus that GalleryScene's broj and a layer name, "slikaA" or
 * "slikaB". The change methods call MoveChild and the render methods call RenderChild.
 * RenderLayerBack uses backChange instead of broj.
 */
using UnityEngine;

public class Provera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void changeLayerB(int br) {
        // Example: with broj 2 and br 5, MoveChild receives PuzzleListContent2, 5 and "slikaB",
        // and the same name and index are logged.
        GameObject.Find("Main Camera").GetComponent<GalleryScene>().MoveChild(GameObject.Find("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj), br, "slikaB");
        Debug.Log("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj + " " + br);
    }

    public void changeLayerA(int br) {
        GameObject.Find("Main Camera").GetComponent<GalleryScene>().MoveChild(GameObject.Find("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj), br, "slikaA");
        Debug.Log("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj + " " + br);
    }


    public void RenderLayerA(int br)
    {
        GameObject.Find("Main Camera").GetComponent<GalleryScene>().RenderChild(GameObject.Find("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj), br, "slikaA");
        Debug.Log("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj + " " + br);
    }

    public void RenderLayerB(int br)
    {
        GameObject.Find("Main Camera").GetComponent<GalleryScene>().RenderChild(GameObject.Find("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj), br, "slikaB");
        Debug.Log("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().broj + " " + br);
    }

    public void RenderLayerBack(int br)
    {
        // The content object is chosen by backChange here, so it can differ from the one the other
        // methods use.
        GameObject.Find("Main Camera").GetComponent<GalleryScene>().RenderChild(GameObject.Find("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().backChange), br, "slikaB");

        Debug.Log("PuzzleListContent" + GameObject.Find("Main Camera").GetComponent<GalleryScene>().backChange + " " + br);
    }

    public void changeLayerABBack(int br) {

    }
}
