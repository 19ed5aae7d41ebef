using UnityEngine;
using UnityEngine.EventSystems;

//单指按下  把物体名交给监听
public class UGUIOneFingerEventHandler : MonoBehaviour, IPointerDownHandler
{
    public delegate void OneFingerEventFunc(string targetName, PointerEventData eventData);
    public OneFingerEventFunc onPointer;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointer != null)
        {
            onPointer(transform.name, eventData);
        }
    }
}
