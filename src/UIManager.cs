/*
 * Singleton that owns the UI hierarchy: Init creates a persistent UIRoot and keeps the EventSystem
 * across scenes, and every panel is hosted under that root. It tracks one current panel opened
 * with Show, a loading window kept last among the root's children, and a scan panel that overlays
 * the current one and hands back when hidden. Prefabs load asynchronously, so components are
 * returned before OnLoaded runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : Singleton<UIManager>
{
    private Transform root;

    private GameObject eventSystemObj;

    private UIBasePanel currentPanel;

    private LoadingPanel loadingPanel;
    public LoadingPanel LoadingPanel
    {
        get { return loadingPanel; }
    }

    private ScanPanel scanPanel;

    private Action<UIBasePanel> OnOpen;
    private Action<UIBasePanel> OnClose;
    public Action<UIBasePanel> OnLoaded;



    public void Init()
    {
        // Init must run before any panel is created, since every host object is parented to root.
        root = new GameObject().transform;

        root.name = "UIRoot";

        // The scene needs an object named EventSystem for it to be kept across scene loads.
        eventSystemObj = GameObject.Find("EventSystem");

        GameObject.DontDestroyOnLoad(root.gameObject);
        GameObject.DontDestroyOnLoad(eventSystemObj);
    }



    #region редЪI

    public void InitLoadingPanel()
    {
        // The loading window is created once; later calls keep the existing one.
        if (loadingPanel != null)
        {
            return;
        }

        GameObject loadingPanelObj = new GameObject();
        loadingPanel = loadingPanelObj.AddComponent<LoadingPanel>();

        loadingPanelObj.name = "LoadingWindow";
        loadingPanelObj.transform.SetParent(root);

        loadingPanelObj.SetActive(false);

        Singleton<ResourceManager>.Instance.LoadUI("LoadingWindow", (go) =>
        {
            // Unity's null check skips the setup if the host was destroyed before the prefab
            // arrived.
            if (loadingPanelObj != null)
            {
                go.transform.SetParent(loadingPanelObj.transform);
                go.transform.localPosition = Vector3.zero;

                loadingPanel.OnLoaded(go.transform);
            }
        });

    }

    public void ReleaseLoadingPanel()
    {
        if (loadingPanel == null)
        {
            return;
        }

        GameObject.Destroy(loadingPanel.gameObject);
        loadingPanel = null;
    }

    /// <summary>
    /// ЯдЪОLoadingНјЖШ
    /// </summary>
    /// <param name="progress"></param>
    public void ShowLoadingProgress(int progress)
    {
        if (loadingPanel == null)
        {
            Debug.LogError("LoadingPanel Is Null");
            return;
        }

        if (!loadingPanel.gameObject.activeSelf)
        {
            loadingPanel.gameObject.SetActive(true);
        }

        loadingPanel.ShowProgress(progress);
    }

    #endregion

    #region ЩЈТыВуД§Ыї

    public void ShowScanPanel()
    {
        // The current panel is hidden, not destroyed, so HideScanePanel can show it again.
        if (currentPanel != null)
        {
            currentPanel.HidePanel();
        }

        if (scanPanel != null)
        {
            scanPanel.ShowPanel();
        }
        else
        {
            scanPanel = ShowPanel();
        }
    }

    public void HideScanePanel()
    {
        if (scanPanel == null)
        {
            return;
        }

        scanPanel.HidePanel();

        if (currentPanel != null)
        {
            currentPanel.ShowPanel();
        }

    }

    #endregion


    #region 

    /// <summary>
    /// ЯдЪОвЛИіPanel
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T Show<T>() where T : UIBasePanel

    {
        if (currentPanel != null)
        {
            // Asking for the type already open returns null; another type logs an error, but the
            // new panel is still created and becomes current.
            if (currentPanel is T)
            {
                Debug.LogWarning("重复加载Panel:  " + currentPanel.name);

                return null;
            }
            else
            {
                Debug.LogError("之前场景Panel未删除");
            }
        }

        GameObject uiObj = new GameObject();

        var ui = uiObj.AddComponent<T>();

        uiObj.name = typeof(T).ToString();
        uiObj.transform.SetParent(root);

        // currentPanel is set at once, before the prefab arrives, so repeated Show calls see it.
        currentPanel = uiObj.GetComponent<T>();

        if (OnOpen != null)
        {
            OnOpen(ui);
        }

        Singleton<ResourceManager>.Instance.LoadUI(ui.GetPanelName(), (go) =>
        {
            if (ui != null)
            {
                go.transform.SetParent(uiObj.transform);
                go.transform.localPosition = Vector3.zero;

                ui.OnLoaded(go.transform);

                if (OnLoaded != null)
                {
                    OnLoaded(ui);
                }

                // The loading window is moved after the new panel in UIRoot's child order so it
                // stays last.
                if (loadingPanel != null)
                {
                    go.transform.SetAsLastSibling();
                    loadingPanel.transform.SetAsLastSibling();
                }
            }
            else
            {
                Debug.LogError("Error!!!");
                GameObject.Destroy(go);
            }
        });

        // The prefab may not be loaded yet; check IsLoaded or wait for OnLoaded before touching
        // its children.
        return ui;
    }

    /// <summary>
    /// ЯдЪОяЩТыВуД§ЯэPanel
    /// </summary>
    /// <returns></returns>
    private ScanPanel ShowPanel()

    {
        // Unlike Show, this leaves currentPanel untouched, so the scan panel sits beside it.
        GameObject uiObj = new GameObject();

        var ui = uiObj.AddComponent<ScanPanel>();

        uiObj.name = typeof(ScanPanel).ToString();
        uiObj.transform.SetParent(root);

        if (OnOpen != null)
        {
            OnOpen(ui);
        }

        Singleton<ResourceManager>.Instance.LoadUI(ui.GetPanelName(), (go) =>
        {
            if (ui != null)
            {
                go.transform.SetParent(uiObj.transform);
                go.transform.localPosition = Vector3.zero;

                ui.OnLoaded(go.transform);

                if (OnLoaded != null)
                {
                    OnLoaded(ui);
                }

                if (loadingPanel != null)
                {
                    go.transform.SetAsLastSibling();
                    loadingPanel.transform.SetAsLastSibling();
                }
            }
            else
            {
                Debug.LogError("Error!!!");
            }
        });

        return ui;
    }


    /// <summary>
    /// ЙиБеCurrentPanel
    /// </summary>
    public void CloseCurentAll()
    {
        if (currentPanel != null)
        {
            // HidePanel runs before destruction so panels can remove their listeners.
            currentPanel.HidePanel();
            GameObject.Destroy(currentPanel.gameObject);
        }

        currentPanel = null;
    }

    #endregion


}
