/*
 * Animates a pump action with iTween. It moves the object 0.07 units back along world z over 0.2
 * s, then the same distance forward after 0.3 s.
 */
using UnityEngine;

public class PumpAction : MonoBehaviour
{

	public void PumpBack ()
    {
        iTween.MoveBy(gameObject, iTween.Hash("z", -0.07f, "time", .2f, "space", Space.World));
        Invoke("PumpForward", .3f);
    }

    void PumpForward ()
    {
        iTween.MoveBy(gameObject, iTween.Hash("z", 0.07f, "time", .2f, "space", Space.World));
    }
}
