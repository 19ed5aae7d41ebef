/*
 * Forwards UI pointer-down events on this object to the onPointerDown delegate, passing the object
 * and the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUISimpleClickEventHandler : MonoBehaviour, IPointerDownHandler
{

    public delegate void SimpleClickEventFunc(GameObject targetObj, PointerEventData eventData);
    public SimpleClickEventFunc onPointerDown;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("PointerDown:  " + transform.name);
        // With no subscriber the press is only logged.
        if (onPointerDown != null)
        {
            onPointerDown(gameObject, eventData);
        }
    }
}
