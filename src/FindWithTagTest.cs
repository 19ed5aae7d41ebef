/*
 * At wake, finds the child named Cube, then replaces it with the first object tagged Player and
 * logs that object's name.
 */
using UnityEngine;

public class FindWithTagTest : MonoBehaviour
{
    public GameObject cubeObj;

    void Awake()
    {
        cubeObj = this.transform.FindChild("Cube").gameObject;
        cubeObj = GameObject.FindWithTag("Player");
        Debug.Log(cubeObj.name);
    }

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
