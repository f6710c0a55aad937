/*
 * Hides its own game object, but only when that object is named one of three specific names; any
 * other name leaves it active.
 */
using UnityEngine;

public class animevents : MonoBehaviour {
    public void deactive_pizza()
    {
        if (gameObject.name == "pizza_anim")
        {
            gameObject.SetActive(false);
        }
        if (gameObject.name == "scoreInc")
        {
            gameObject.SetActive(false);
        }
        if (gameObject.name == "slicemissed")
        {
            gameObject.SetActive(false);
        }
    }
}
