/*
 * Logs in Awake and in Start to show the order in which they are called.
 */
using UnityEngine;

public class CubeAwake : MonoBehaviour
{

    void Awake()
    {
        Debug.Log("Awake");
    }

	void Start ()
    {
        Debug.Log("Start");
    }
	
	void Update ()
    {
		
	}
}
