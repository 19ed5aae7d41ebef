/*
 * Adds an AwakeTest component at start and immediately calls its Handle method.
 */
using UnityEngine;

public class AddCom : MonoBehaviour
{
    private AwakeTest awakeTest;

	void Start ()
    {
        awakeTest = gameObject.AddComponent<AwakeTest>();
        awakeTest.Handle();
	}
	
	void Update ()
    {

    }
}
