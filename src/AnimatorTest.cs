/*
 * On a left click, enables the Animator on the child named Pasture and logs a marker number.
 */
using UnityEngine;

public class AnimatorTest : MonoBehaviour
{
    private Animator anim;

    private Transform pasture;

    void Start ()
    {
        pasture = transform.FindChild("Pasture");
    }
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            anim = pasture.GetComponent<Animator>();
            anim.enabled = true;
            Debug.Log(111111);
        }
    }
}
