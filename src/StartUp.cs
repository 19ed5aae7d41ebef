using UnityEngine;
using UnityEngine.UI;

public class StartUp : MonoBehaviour
{
    public Transform splashPanel;
    public GameObject engineDriver;


    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        engineDriver.AddComponent<EngineDriver>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
