/*
 * Component whose Start and Update do nothing.
 */
using UnityEngine;

public class FarmInfoTest : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
