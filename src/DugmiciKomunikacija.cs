/*
 * Takes a button name from a UI click and switches on it, with a "back" case.
 */
using UnityEngine;

public class DugmiciKomunikacija : MonoBehaviour 
{


    public void ButtonClick(string button)
    {
        switch (button)
        {
            case "back":

                break;

            default:
                break;
        }
    }
}
