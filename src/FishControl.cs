/*
 * Component with a CreateFish method that takes a position, rotation, scale and name.
 */
using UnityEngine;

public class FishControl : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {

	}

    public void CreateFish(Vector3 pos,Quaternion rot,float scale,string name)
    {

    }
}
