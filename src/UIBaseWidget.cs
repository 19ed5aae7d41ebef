using UnityEngine;

public class UIBaseWidget : MonoBehaviour
{
    public UIBaseWidget()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
