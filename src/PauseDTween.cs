/*
 * The left and right arrows start a two-second DOTween move of this object to x = -3 or x = 3.
 */
using UnityEngine;
using DG.Tweening;

public class PauseDTween : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            transform.DOMoveX(-3, 2);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            transform.DOMoveX(3, 2);
        }
	}
}
