/*
 * On a left click, logs the world positions of the rope start and the rope hook.
 */
using UnityEngine;

public class FishFuncTest : MonoBehaviour
{
    public Transform ropeStart;
    public Transform ropeHook;


    void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {

            Debug.Log("RopeStart:  " + ropeStart.transform.position);
            Debug.Log("RopeHook:  " + ropeHook.transform.position);

        }
    }
}
