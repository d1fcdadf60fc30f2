/*
 * Spawns five small cubes as children in a row and lets the mouse drag either one cube or the
 * whole container. Update raycasts on press, and the hit's name picks the mode, held in clickedOn
 * and pomeraj. While pomeraj is set, each frame moves the target to the mouse world point plus the
 * offset taken at press time. Release clears pomeraj.
 */
using UnityEngine;

public class Dodaj : MonoBehaviour
{
    GameObject obj;
    int dist = 2;
    string clickedOn;
    Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
    bool pomeraj;
    Vector3 pomeramo;
    RaycastHit hitInfo;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Child Objects: " + CountChildren(this.transform));
        float sirinaPlejna = GameObject.Find("Plane").GetComponent<Renderer>().bounds.size.x / 2;

        for (int i = 0; i < 5; i++)
        {
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.transform.name = "Obj" + i;
            // Cubes are dist units apart from the plane's left edge; bounds are read before
            // scaling, so the half width is the unit cube's 0.5. Plane width 10, i = 2: 4 - 5 +
            // 0.5 = -0.5.
            cube.transform.position = new Vector3(dist * i - sirinaPlejna + cube.GetComponent<Renderer>().bounds.size.x / 2, this.transform.position.y, this.transform.position.z);
            cube.transform.localScale = new Vector3(0.5f, 0.4f, 0.3f);
            cube.transform.parent = this.gameObject.transform;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clickedOn = RaycastFunct(Input.mousePosition);

            // Any hit whose name holds "Obj" counts as a cube; a miss returns a single space,
            // matching neither check.
            if (clickedOn.Contains("Obj"))
            {
                offset = GameObject.Find(clickedOn).transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z));
                GameObject.Find(clickedOn).transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                Debug.Log(clickedOn);
                pomeraj = true;

            }
            if (clickedOn == "Contejner")
            {
                Debug.Log(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, this.transform.position.y, this.transform.position.z));
                pomeraj = true;
                Debug.Log(clickedOn);
            }
        }



        if (pomeraj)
        {
            pomeramo = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;

            if (clickedOn == "Contejner")
            {
                // Moves outside -2.3 to 3 are skipped, so the container keeps its last position
                // inside that range.
                if (pomeramo.x > -2.3f && pomeramo.x < 3f)
                {
                    this.transform.position = new Vector3(pomeramo.x, this.transform.position.y, this.transform.position.z);
                }
            }
            if (clickedOn.Contains("Obj"))
            {
                GameObject.Find(clickedOn).transform.position = new Vector3(pomeramo.x, pomeramo.y, this.transform.position.z);
                // Clearing the parent takes the dragged cube out of the container, so later
                // container drags leave it behind.
                GameObject.Find(clickedOn).transform.parent = null;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            pomeraj = false;
        }


    }

    /// <summary>
    /// Counts every descendant recursively: a child that has two children of its own adds 3.
    /// </summary>
    int CountChildren(Transform aParent)
    {
        int counter = 0;
        foreach (Transform child in aParent)
        {
            Debug.Log("Child: " + child);
            counter++;
            counter += CountChildren(child);
        }
        return counter;
    }

    string RaycastFunct(Vector3 mousePosition)
    {
        hitInfo = new RaycastHit();

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
        {
            Debug.Log(hitInfo.transform.name);

            return hitInfo.transform.name;
        }
        else return " ";

    }

}
