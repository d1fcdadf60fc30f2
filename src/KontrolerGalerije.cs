/*
 * After a 0.1-second wait at start, the coroutine sends the fixed value 27 to Slajder_i_Kliker
 * through its Setuj_Vrednosti message.
 */
using UnityEngine;
using System.Collections;

public class KontrolerGalerije : MonoBehaviour 
{

	public Transform Slajder_i_Kliker;



	void Start () 
	{

		StartCoroutine ("TestKorutina");


	}

	IEnumerator TestKorutina()
	{
		yield return new WaitForSeconds(0.1f);

		int broj_slicica = 27;

		Slajder_i_Kliker.SendMessage ("Setuj_Vrednosti", broj_slicica);

	}



	// Update is called once per frame
	void Update () 
	{
	
	}
}
