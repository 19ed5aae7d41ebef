/*
 * On each farm-enter event, restores the starting pose, waits two seconds, then visits the path
 * waypoints in order, one at a time.
 */
using UnityEngine;
using System.Collections;

public class CameraRotate : MonoBehaviour
{
	Transform targetTran;

	/// <summary>
	/// Units per second; at 5 with 0.02 s frames, each step moves 0.1 units.
	/// </summary>
	public float speed;
    public Transform[] path;
    Vector3 initPos;
    Vector3 initRot;
    // Use this for initialization
    void Start ()
    {
        EventCenter.AddListener(EGameEvent.Event_FarmEnterScene, StartRotate);
        initPos = transform.position;
        initRot = transform.rotation.eulerAngles;
    }

    void Update()
    {
    }
    public void StartRotate()
    {
        transform.position = initPos;
        transform.rotation = Quaternion.Euler(initRot);
        StopAllCoroutines();
        StartCoroutine(MovePath(true));
    }
    IEnumerator MovePath(bool loop)
    {
        yield return new  WaitForSeconds(2);
        do
        {
            foreach (var pt in path)
            {
                // Waiting on the nested coroutine keeps the waypoints strictly sequential.
                yield return StartCoroutine(MoveToPoint(pt));


            }
        } while (loop);
    }
    IEnumerator MoveToPoint(Transform point)
    {
        // MoveTowards lands exactly on the target, so this exact comparison ends the loop.
        while (transform.position != point.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, point.position, speed * Time.deltaTime);
            // Only a tiny fraction per frame, so the rotation may still differ from the waypoint's
            // when the position arrives.
            transform.rotation = Quaternion.Slerp(transform.rotation, point.rotation, Time.deltaTime * 0.1f);
            yield return null;
        }
    }
}
