/*
 * Shows the main menu panel on Awake and tells SceneChangeManager the scene is ready once that
 * panel reports loaded.
 */
using UnityEngine;

public class MainMenuSceneControl : MonoBehaviour {
    void Awake()
    {
        UIManager.Instance.OnLoaded += ShowScene;
        UIManager.Instance.Show<MainMenuPanel>();
    }
    void ShowScene(UIBasePanel scenePanel)
    {
        if (scenePanel is MainMenuPanel)
        {
            UIManager.Instance.OnLoaded -= ShowScene;
            SceneChangeManager.Instance.SceneReady();
        }
    }
}
