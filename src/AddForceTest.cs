/*
 * While W is held, pushes this object's Rigidbody every frame with a force of ten along every
 * axis.
 */
using UnityEngine;

public class AddForceTest : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetKey(KeyCode.W))
        {
            Debug.Log("WWW");
            this.GetComponent<Rigidbody>().AddForce(Vector3.one * 10);
        }
	}
}
