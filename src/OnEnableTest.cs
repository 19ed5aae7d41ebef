/*
 * Logs Awake, OnEnable, Start and OnDisable as each one fires, showing the order of the lifecycle
 * calls.
 */
using UnityEngine;

public class OnEnableTest : MonoBehaviour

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

    void OnEnable()
    {
        Debug.Log("Enable");
    }

    void OnDisable()
    {
        Debug.Log("Disable");
    }
}
