/*
 * Each left click adds another AwakeTest component to testObj and calls Handle on it.
 */
using UnityEngine;

public class AddEnable : MonoBehaviour
{
    public GameObject testObj;

	void Start ()
    {
		
	}
	

	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            testObj.AddComponent<AwakeTest>().Handle();
        }
	}
}
