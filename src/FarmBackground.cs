/*
 * Hides this object's UI Image when a pointer is pressed on it. Nothing in this component shows it
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FarmBackground : MonoBehaviour,IPointerDownHandler
{
    void Start ()
    {
		
	}
	
	void Update ()
    {
	}

    public void OnPointerDown(PointerEventData pointData)
    {
        GetComponent<Image>().enabled = false;
    }
}
