/*
 * Holds a private curve that is never assigned. Update checks for a left click but does nothing
 * with it.
 */
using UnityEngine;

public class LoadAnimationCurveTest : MonoBehaviour
{

    private AnimationCurve animationCurve;

	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
	}
}
