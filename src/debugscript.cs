/*
 * Passes messages to the Unity console only while debugON is set.
 */
using UnityEngine;

public class debugscript : MonoBehaviour {

    public bool debugON;

    public void debug(string str)
    {
        if (debugON)
        {
            Debug.Log(str);
        }
    }
	
}
