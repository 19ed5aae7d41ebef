/*
 * Logs when it wakes, and offers Handle, which logs a message when called.
 */
using UnityEngine;

public class AwakeTest : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("Awake");
    }

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void Handle()
    {
        Debug.Log("Handle");
    }
}
