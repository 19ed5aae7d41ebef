/*
 * Flies this object in a radius-5 circle around the world origin, one lap every five seconds.
 */
using UnityEngine;

public class CircleFly : MonoBehaviour
{
    private float curAngle = 0;
    private float time = 5;

    private float radius = 5;
    
	void Start ()
    {
		
	}
	
	void Update ()
    {
        curAngle += Time.deltaTime * (Mathf.PI * 2) / time;
        transform.position = new Vector3(radius * Mathf.Cos(curAngle), 0, radius * Mathf.Sin(curAngle));
        // The cross product of position and up is tangent to the circle, so the object faces along
        // its path.
        transform.forward = Vector3.Cross(transform.position, new Vector3(0, 1, 0));
    }
}
