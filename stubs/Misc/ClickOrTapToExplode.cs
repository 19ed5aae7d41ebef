// Stand-in for the ClickOrTapToExplode sample script on the pasture's gift box: a tap or click on the box blows it away (destroyed at the frame's end).
using UnityEngine;

public class ClickOrTapToExplode : MonoBehaviour
{
    void Update()
    {
        if (!Input.GetMouseButtonDown(0) || Camera.main == null) return;
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == gameObject)
            Destroy(gameObject);
    }
}
