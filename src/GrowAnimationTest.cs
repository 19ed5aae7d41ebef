/*
 * Component whose Start and Update are empty.
 */
using UnityEngine;

public class GrowAnimationTest : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
