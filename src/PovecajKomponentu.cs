/*
 * When a collider leaves this trigger, this clears the take flag on the Puzzle of
 * empty_LevelControl and resets the leaving object's x and y scale to that Puzzle's Sx and Sy. It
 * then pushes the object 100 units along z, removes its Rigidbody and sets Puzzle.madeMove.
 */
using UnityEngine;

public class PovecajKomponentu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
    }
    private void OnTriggerExit(Collider other)
    {
        Debug.Log("Exit " + other.transform.name);
        Debug.Log("Take OK!");
        GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().take = false;
        other.transform.localScale = new Vector3(GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().Sx, GameObject.Find("empty_LevelControl").GetComponent<Puzzle>().Sy, other.transform.localScale.z);
        other.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z + 100);

        //proveri da li je pozicija x ta ugrozena 
        if ((Camera.main.ViewportToWorldPoint(Vector3.zero).x + other.transform.GetComponent<Renderer>().bounds.size.x / 2) > other.transform.position.x)
        {
            // Moves the object right and up by half its bounds when its left half would cross the
            // camera's left viewport edge.
            other.transform.Translate(other.transform.GetComponent<Renderer>().bounds.size.x / 2, other.transform.GetComponent<Renderer>().bounds.size.y / 2, 0);
        }
        Destroy(other.GetComponent<Rigidbody>());
        if (!Puzzle.madeMove)
        {
            Puzzle.madeMove = true;
        }
    }


}
