/*
 * On each physics step while the Puzzle on this object reports pomeraj, this moves the object
 * named Kontejner horizontally to the Puzzle's pomeramo.x, clamped between granica_desno and
 * granica_levo. It also moves the ImgSlider object along its track, between pocetnaPozZaSkrol and
 * krajnjaPozZaSkrol, in proportion to the container's position. Both objects are found by name on
 * each call, and only their x changes.
 */
using UnityEngine;

public class PomerajSlajder : MonoBehaviour
{

    Puzzle pzScene;
    public static bool pomeramoParce = false;
    public static bool activePice = false;
    // Use this for initialization
    void Start()
    {
        pzScene = gameObject.GetComponent<Puzzle>();
    }

    void FixedUpdate()
    {
        if (pzScene.pomeraj)
        {
            PomeramoKontejner();
        }
    }

    private void PomeramoKontejner()
    {
        // granica_levo is the upper bound of the container's x and granica_desno is the lower
        // bound.
        if (pzScene.pomeramo.x <= pzScene.granica_levo && pzScene.granica_desno <= pzScene.pomeramo.x)
        {
            GameObject.Find("Kontejner").transform.position = new Vector3(pzScene.pomeramo.x, GameObject.Find("Kontejner").transform.position.y, GameObject.Find("Kontejner").transform.position.z);

            // Example: opsegVazenja 50 and velicinaLinije 20 give 0.5 and 0.2. A container 5 units
            // left of granica_levo gives (-5 / 0.5) × 0.2 = -2, which Abs makes 2. The slider then
            // sits 2 units past its start, capped at its end.
            float opsegVazenjaBroj = pzScene.opsegVazenja / 100f;
            float trenutnaPozicijaKontejnera = GameObject.Find("Kontejner").transform.position.x - pzScene.granica_levo;
            float velicinaLinijeBroj = pzScene.velicinaLinije / 100f;
            float razvlacenjeCelogOpsega = (trenutnaPozicijaKontejnera / opsegVazenjaBroj) * velicinaLinijeBroj;
            razvlacenjeCelogOpsega = Mathf.Abs(razvlacenjeCelogOpsega);

            if (pzScene.pocetnaPozZaSkrol + razvlacenjeCelogOpsega > pzScene.krajnjaPozZaSkrol)
            {
                GameObject.Find("ImgSlider").transform.position = new Vector3(pzScene.krajnjaPozZaSkrol, GameObject.Find("ImgSlider").transform.position.y, GameObject.Find("ImgSlider").transform.position.z);
            }
            else if (pzScene.pocetnaPozZaSkrol + razvlacenjeCelogOpsega >= pzScene.pocetnaPozZaSkrol)
            {
                GameObject.Find("ImgSlider").transform.position = new Vector3(pzScene.pocetnaPozZaSkrol + razvlacenjeCelogOpsega, GameObject.Find("ImgSlider").transform.position.y, GameObject.Find("ImgSlider").transform.position.z);
            }
            else
            {
                GameObject.Find("ImgSlider").transform.position = new Vector3(pzScene.pocetnaPozZaSkrol, GameObject.Find("ImgSlider").transform.position.y, GameObject.Find("ImgSlider").transform.position.z);
            }


        }
        else if (pzScene.pomeramo.x > pzScene.granica_levo)
        {
            GameObject.Find("Kontejner").transform.position = new Vector3(pzScene.granica_levo, GameObject.Find("Kontejner").transform.position.y, GameObject.Find("Kontejner").transform.position.z);
            GameObject.Find("ImgSlider").transform.position = new Vector3(pzScene.pocetnaPozZaSkrol, GameObject.Find("ImgSlider").transform.position.y, GameObject.Find("ImgSlider").transform.position.z);

        }
        else if (pzScene.granica_desno > pzScene.pomeramo.x)
        {
            GameObject.Find("Kontejner").transform.position = new Vector3(pzScene.granica_desno, GameObject.Find("Kontejner").transform.position.y, GameObject.Find("Kontejner").transform.position.z);
            GameObject.Find("ImgSlider").transform.position = new Vector3(pzScene.krajnjaPozZaSkrol, GameObject.Find("ImgSlider").transform.position.y, GameObject.Find("ImgSlider").transform.position.z);

        }
    }
}
