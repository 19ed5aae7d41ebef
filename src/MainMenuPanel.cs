/*
 * Main menu panel built from the MainMenu prefab; once loaded, its EnterFarm button asks
 * SceneChangeManager to load the farm scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : UIBasePanel
{
    private Button enterFarmButton;

    public override string GetPanelName()
    {
        panelName = "MainMenu";

        return panelName;
    }

    public override void OnLoaded(Transform tran)
    {
        base.OnLoaded(tran);

        // The lookup needs tTran, so it must follow base.OnLoaded.
        enterFarmButton = tTran.FindChild("EnterFarm").GetComponent<Button>();
        enterFarmButton.onClick.AddListener(EnterFarmScene);
    }

    public void EnterFarmScene()
    {
        Singleton<SceneChangeManager>.Instance.LoadScene(Scene.FarmScene, false, null);
    }
}
