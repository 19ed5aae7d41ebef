/*
 * On a left click, rebuilds curveCopy from curve's keyframes, then moves two transforms side by
 * side, each height driven by one of the curves, so the two can be compared.
 */
using System.Collections;
using UnityEngine;

public class AnimationCurveInfo : MonoBehaviour
{
    public Transform Tran1;
    public Transform Tran2;

    public AnimationCurve curve;
    public AnimationCurve curveCopy;

	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Keyframe[] keys = curve.keys;
            foreach (var key in keys)
            {
            }

            Keyframe[] keyCopy = new Keyframe[keys.Length];
            for (int i = 0; i < keyCopy.Length; i++)
            {
                // Each new keyframe carries over only the time, the value and both tangents.
                keyCopy[i] = new Keyframe(keys[i].time, keys[i].value, keys[i].inTangent, keys[i].outTangent);
            }
            curveCopy = new AnimationCurve(keyCopy);
            
            
            StartCoroutine(Move());
        }
    }

    IEnumerator Move()
    {
        float timer = 0;
        while (timer <= 1)
        {
            // At 0.3 per second the run lasts about 3.3 seconds. Heights are the curve values
            // multiplied by 5.
            timer += Time.deltaTime * 0.3f;
            Tran1.position = new Vector3(Tran1.position.x, curve.Evaluate(timer) * 5,Tran1.position.z);
            Tran2.position = new Vector3(Tran2.position.x, curveCopy.Evaluate(timer) * 5, Tran2.position.z);
            yield return null;
        }
    }
}
