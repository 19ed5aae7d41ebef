using UnityEngine;

//常驻驱动  初始化各管理器  并为其提供协程
public class EngineDriver : MonoBehaviour
{
    public static EngineDriver Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        UIManager.Instance.Init();
        UIManager.Instance.InitLoadingPanel();
        SceneChangeManager.Instance.Init();
        //切换场景前关闭当前Panel
        SceneChangeManager.Instance.OnBeforeSceneChanged += UIManager.Instance.CloseCurentAll;
    }

    void Start()
    {
        SceneChangeManager.Instance.LoadScene(Scene.MainMenu, false);
    }
}
