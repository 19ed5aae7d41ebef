/*
 * Root farm window. It builds the normal, land, pasture and fish sub-panels and the shared food
 * menu from the loaded hierarchy. Each Enter method activates exactly one sub-panel, and
 * activating a panel starts its own enable logic. The land and pasture modes also move the single
 * food menu under the panel now in view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FarmScenePanel : UIBasePanel 
{

    //窗口
    Transform normalTran = null;
    public FarmNormalPanel normalPanel = null;

    Transform farmPanelTran = null;
    public FarmLandPanel farmlandPanel = null;

    Transform pastureTran = null;
    public FarmPasturePanel farmPasturePanel = null;

    Transform fishPanel = null;
    public FarmFishPanel farmFishPanel = null;

    //食材图
    public Sprite[] foodSprites = null;
    public Transform foodMenu = null;
    public FarmFoodMenu foodMenuControl;

    public override string GetPanelName()
    {
        // The window is identified by this fixed name.
        panelName = "FarmSceneWindow";
        return panelName;
    }

    public override void OnLoaded(Transform tran)
    {
        // The base call sets tTran, which every lookup below reads.
        base.OnLoaded(tran);
     
        //normalWidget
        normalTran = tTran.FindChild("NormalPanel");
        normalPanel = normalTran.gameObject.AddMissingComponent<FarmNormalPanel>();
        normalTran.gameObject.SetActive(false);

        //foodWidget
        foodSprites = new Sprite[9];
        int i = 0;
        foodMenu = tTran.FindChild("FoodMenu");
        foreach (Transform child in foodMenu.FindChild("FoodItems"))
        {
            // Sprites are stored in child order; GetFoodSpriteByName searches them by name.
            foodSprites[i++] = child.GetComponent<Image>().sprite;
        }
        foodMenuControl = foodMenu.gameObject.AddMissingComponent<FarmFoodMenu>();
        foodMenu.gameObject.SetActive(false);

        //farmWidget
        farmPanelTran = tTran.FindChild("FarmPanel");
        farmlandPanel = farmPanelTran.gameObject.AddMissingComponent<FarmLandPanel>();
        // Set after AddMissingComponent has already run Awake, so the land panel can read
        // parentPanel only from later calls.
        farmlandPanel.parentPanel = this;
        farmPanelTran.gameObject.SetActive(false);

        //pastureWidget
        pastureTran = tTran.FindChild("PasturePanel");
        farmPasturePanel = pastureTran.gameObject.AddMissingComponent<FarmPasturePanel>();
        farmPasturePanel.parentPanel = this;
        pastureTran.gameObject.SetActive(false);

        //fishWidget
        fishPanel = tTran.FindChild("FishPanel");
        farmFishPanel = fishPanel.gameObject.AddMissingComponent<FarmFishPanel>();
        fishPanel.gameObject.SetActive(false);
    }


    public void EnterNormalPanel()
    {
        normalPanel.gameObject.SetActive(true);
        farmPanelTran.gameObject.SetActive(false);
        pastureTran.gameObject.SetActive(false);
        fishPanel.gameObject.SetActive(false);
    }

    public void EnterARLand()
    {
        normalPanel.gameObject.SetActive(false);
        farmPanelTran.gameObject.SetActive(true);
        // Passing false keeps the menu's local position, so its -200/0 slide is measured within
        // the active panel.
        foodMenu.SetParent(farmPanelTran, false);
        pastureTran.gameObject.SetActive(false);
        fishPanel.gameObject.SetActive(false);
    }

    public void EnterARPasture()
    {
        normalPanel.gameObject.SetActive(false);
        farmPanelTran.gameObject.SetActive(false);
        pastureTran.gameObject.SetActive(true);
        foodMenu.SetParent(pastureTran, false);
        fishPanel.gameObject.SetActive(false);
    }

    public void EnterARFish()
    {
        normalPanel.gameObject.SetActive(false);
        farmPanelTran.gameObject.SetActive(false);
        pastureTran.gameObject.SetActive(false);
        fishPanel.gameObject.SetActive(true);
    }

    public Sprite GetFoodSpriteByName(string foodName)
    {
        // Compares the lower-cased sprite name with foodName unchanged, so only a lower-case
        // foodName can match. A sprite named "Carrot" matches "carrot" but not "Carrot". If
        // nothing matches, the method returns null.
        for (int i=0; i<foodSprites.Length;++i)
        {
            if (foodSprites[i] != null && foodSprites[i].name.ToLower() == foodName)
                return foodSprites[i];
        }
        return null;
    }
}
