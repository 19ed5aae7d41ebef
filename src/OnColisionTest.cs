/*
 * Logs physics collisions and trigger entries separately, so the two callbacks can be told apart.
 */
using UnityEngine;

public class OnColisionTest : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Enter");
    }

    void OnTriggerEnter(Collider collider)
    {
        Debug.Log("trigger");
    }
}
