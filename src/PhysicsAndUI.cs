/*
 * On a left click, logs the name of the nearest collider under the pointer, unless the pointer is
 * over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicsAndUI : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Checked first so that a click on the UI does not also pick scene objects behind it.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("UI");
                return; 
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hitInfo;

            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider != null)
                {
                    Debug.Log(hitInfo.collider.name);
                }
            }
        }
	}
}
