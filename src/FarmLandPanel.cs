/*
 * Drives the land (planting) screen of the farm UI. Awake finds the buttons, the plant, tool and
 * info widgets and the template images, then computes the canvas scale factor. While the panel is
 * enabled, it listens for farm selection events and slides the matching bottom menu into view.
 * Only one menu at a time is tracked in curMenu, and each switch stops its tweens, parks it at y =
 * -200 and hides it before the next one slides up. The gain and shovel events clone template
 * images at the plant's screen position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class FarmLandPanel : MonoBehaviour 
{
    /// <summary>
    /// Set by FarmScenePanel.OnLoaded after this component is added; it supplies the shared food
    /// menu that ShowFoods toggles.
    /// </summary>
    public FarmScenePanel parentPanel;

    Button enterPastureButton = null;
    Button enterFishButton = null;
    Button backButton = null;
    Button basketButton = null;
    Transform plantMenu = null;
    Transform toolMenu = null;
    Transform gainImg = null;
    Transform swipeOutImg = null;
    /// <summary>
    /// The menu currently slid into view: plantMenu, toolMenu, the parent's foodMenu, or null when
    /// none is shown.
    /// </summary>
    Transform curMenu = null;
    Transform plantInfoPanel = null;
    FarmPlantInfo plantInfo = null;

    Transform prefabGainFood = null;
    Transform prefabHand = null;
    Transform prefabShovel = null;

    /// <summary>
    /// Canvas scale factor. Screen pixel positions are divided by it to get canvas units.
    /// </summary>
    float offset = 0;

    void Awake()
    {
        InitAllWidget();
        CanvasScaler scaler = transform.parent.GetComponent<CanvasScaler>();
        // Blends the width and height ratios linearly by matchWidthOrHeight. For example, a
        // 1920x1080 screen, a 1280x720 reference and match 0.5 give 1.5*0.5 + 1.5*0.5 = 1.5, so
        // screen point (960, 540) becomes (640, 360). The parent must carry a CanvasScaler.
        offset = Screen.width / scaler.referenceResolution.x * (1 - scaler.matchWidthOrHeight) + Screen.height / scaler.referenceResolution.y * (scaler.matchWidthOrHeight);
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so the selection events reach this
    /// panel only while the land screen is active.
    /// </summary>
    void OnEnable()
    {
        AddEvents();
    }

    void OnDisable()
    {
        EventCenter.RemoveListener<FarmLand>(EGameEvent.Event_FarmGetCurFarmLand, HandleSelectLand);
        EventCenter.RemoveListener<FarmLand>(EGameEvent.Event_FarmGetCurPlant, HandleSelectPlant);
        EventCenter.RemoveListener(EGameEvent.Event_FarmCancalSelect, HandleNoThingSelect);
        EventCenter.RemoveListener<PlantControl, int>(EGameEvent.Event_FarmGainAddFood, ShowGainFood);
        EventCenter.RemoveListener<PlantControl>(EGameEvent.Event_FarmShowShovel, ShowShovel);
    }
    
    // Use this for initialization
	void Start () 
{

    }
    
    // Update is called once per frame
	void Update () 
{

    }

    void AddEvents()
    {
        EventCenter.AddListener<FarmLand>(EGameEvent.Event_FarmGetCurFarmLand, HandleSelectLand);
        EventCenter.AddListener<FarmLand>(EGameEvent.Event_FarmGetCurPlant, HandleSelectPlant);
        EventCenter.AddListener(EGameEvent.Event_FarmCancalSelect, HandleNoThingSelect);
        EventCenter.AddListener<PlantControl, int>(EGameEvent.Event_FarmGainAddFood, ShowGainFood);
        EventCenter.AddListener<PlantControl>(EGameEvent.Event_FarmShowShovel, ShowShovel);
    }

    /// <summary>
    /// Needs FarmSceneControl.Instance to exist by Awake, because its methods are bound to the
    /// buttons here.
    /// </summary>
    void InitAllWidget()
    {
        enterPastureButton = transform.FindChild("PastureButton").GetComponent<Button>();
        enterPastureButton.onClick.AddListener(FarmSceneControl.Instance.EnterARPasture);

        enterFishButton = transform.FindChild("FishButton").GetComponent<Button>();
        enterFishButton.onClick.AddListener(FarmSceneControl.Instance.EnterARFish);

        backButton = transform.FindChild("BackButton").GetComponent<Button>();
        backButton.onClick.AddListener(FarmSceneControl.Instance.EnterNormalScene);

        basketButton = transform.FindChild("BasketButton").GetComponent<Button>();
        basketButton.onClick.AddListener(
            ()=>
            {
                ShowFoods();
            }
        );


        plantMenu = transform.FindChild("PlantMenu");
        Transform plantItems = plantMenu.FindChild("PlantItems");
        foreach (Transform child in plantItems)
        {
            // Every plant item forwards pointer-down to FarmInputControl, which handles dragging
            // seeds out of the menu.
            child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        }
        // The menus start hidden; ShowPlants and ShowTools reveal them later.
        plantMenu.gameObject.SetActive(false);


        toolMenu = transform.FindChild("ToolMenu");
        gainImg = toolMenu.FindChild("ToolItems/Gain");
        gainImg.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        swipeOutImg = toolMenu.FindChild("ToolItems/SwipeOut");
        swipeOutImg.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        toolMenu.gameObject.SetActive(false);

        plantInfoPanel = transform.FindChild("PlantInfo");
        plantInfo = plantInfoPanel.gameObject.AddComponent<FarmPlantInfo>();
        plantInfoPanel.gameObject.SetActive(false);

        // These children are templates. ShowGainFood and ShowShovel clone them, and the templates
        // are never moved.
        prefabGainFood = transform.FindChild("GainFood");
        prefabHand = transform.FindChild("HandImg");
        prefabShovel = transform.FindChild("ShovelImg");
    }

    /// <summary>
    /// Selecting bare land shows the plant menu and hides any plant info left from an earlier
    /// selection.
    /// </summary>
    public void HandleSelectLand(FarmLand farmLand)
    {
        ShowPlants();
        HidePlantInfo();
    }

    public void HandleSelectPlant(FarmLand farmLand)
    {
        ShowTools(farmLand.containedPlant);
        ShowPlantInfo(farmLand.containedPlant);
    }

    /// <summary>
    /// Hides the current menu but keeps curMenu. A later ShowPlants on the same menu then only
    /// re-activates it without the slide.
    /// </summary>
    public void HandleNoThingSelect()
    {
        if (curMenu!=null)
        {
            curMenu.gameObject.SetActive(false);
        }
        HidePlantInfo();
    }

    void ShowFoods()
    {
        parentPanel.foodMenuControl.UpdateFoodNum();

        // If this event reaches this panel's HandleNoThingSelect, the current menu and plant info
        // are hidden before the toggle below.
        EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
        // Pressing the basket while the food menu is open closes it at once, with no tween, and
        // clears curMenu.
        if (curMenu==parentPanel.foodMenu)
        {
            curMenu.gameObject.SetActive(false);
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu = null;
            return;
        }
        if (curMenu!=null)
        {
            // DOKill stops a slide that is still running. Without it, the tween could move the
            // menu after it was reset to -200.
            curMenu.DOKill();
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu.gameObject.SetActive(false);
        }
        curMenu = parentPanel.foodMenu;
        curMenu.localPosition = new Vector3(0, -200, 0);
        curMenu.gameObject.SetActive(true);
        curMenu.DOLocalMoveY(0f, 0.5f);
    }

    void ShowPlants()
    {
        // Already current, for example after HandleNoThingSelect hid it: re-show it in place
        // without restarting the slide.
        if (curMenu == plantMenu)
        {
            curMenu.gameObject.SetActive(true);
            return;
        }
        if (curMenu!=null)
        {
            curMenu.DOKill();
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu.gameObject.SetActive(false);
        }
        curMenu = plantMenu;
        curMenu.localPosition = new Vector3(0, -200, 0);
        curMenu.gameObject.SetActive(true);
        curMenu.DOLocalMoveY(0, 0.5f);
    }

    /// <summary>
    /// Unlike ShowPlants, this re-runs the slide even when the tool menu is already current, so
    /// each plant selection animates it again.
    /// </summary>
    void ShowTools(PlantControl plantControl)
    {
        if (curMenu!=null && curMenu != toolMenu)
        {
            curMenu.DOKill();
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu.gameObject.SetActive(false);
        }
        toolMenu.localPosition = new Vector3(0, -200, 0);
        toolMenu.gameObject.SetActive(true);
        toolMenu.DOLocalMoveY(0, 0.5f);
        curMenu = toolMenu;
        // The gain tool appears only for a plant in the eBig state; any other state hides it.
        if (plantControl.CurState == PlantState.eBig)
            gainImg.gameObject.SetActive(true);
        else
            gainImg.gameObject.SetActive(false);
    }

    void ShowPlantInfo(PlantControl plantControl)
    {
        plantInfo.ShowInfo(plantControl);
    }

    /// <summary>
    /// Only deactivates the info object. FarmPlantInfo.Update does not run while it is inactive, so
    /// it stops following the plant.
    /// </summary>
    void HidePlantInfo()
    {
        if (plantInfo!=null)
        {
            plantInfo.gameObject.SetActive(false);
        }
    }

    void ShowGainFood(PlantControl plantControl, int num)
    {
        // Sets the sprite on the template itself, so this clone and later clones inherit it until
        // the next gain event changes it.
        prefabGainFood.GetComponentInChildren<Image>().sprite = FarmSceneControl.Instance.uiControl.GetFoodSpriteByName(plantControl.plantItem.itemName);

        Vector3 screenPoint = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(plantControl.transform.position);
        // Same screen-to-canvas conversion as in FarmPlantInfo, using the offset computed in
        // Awake.
        Vector2 targetPoint = new Vector2(screenPoint.x / offset, screenPoint.y / offset);
        
        GameObject newFood = Instantiate<GameObject>(prefabGainFood.gameObject);
        // Passing false keeps the clone's local layout values instead of its world position.
        newFood.transform.SetParent(transform, false);
        newFood.GetComponent<RectTransform>().anchoredPosition = targetPoint;

        // Both the basket and the clone are direct children of this transform, so the basket's
        // localPosition is a valid target in the clone's space. The clone is destroyed when the
        // 1-second move finishes.
        newFood.transform.DOLocalMove(basketButton.transform.localPosition, 1).OnComplete(
            ()=>
            {
                Destroy(newFood);
            }
        );

        GameObject newHand = Instantiate<GameObject>(prefabHand.gameObject);
        newHand.transform.SetParent(transform, false);
        // HandAnim drives the hand clone. Nothing here destroys that clone.
        newHand.AddComponent<HandAnim>();
        newHand.GetComponent<RectTransform>().anchoredPosition = targetPoint;
    }

    void ShowShovel(PlantControl plantControl)
    {
        Debug.Log("asdasd ");
        // The shovel clone is placed over the plant in the same way; ShovelAnim drives it from
        // here on.
        Vector3 screenPoint = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(plantControl.transform.position);
        Vector2 targetPoint = new Vector2(screenPoint.x / offset, screenPoint.y / offset);

        GameObject newShovel = Instantiate<GameObject>(prefabShovel.gameObject);
        newShovel.transform.SetParent(transform, false);
        newShovel.AddComponent<ShovelAnim>();
        newShovel.GetComponent<RectTransform>().anchoredPosition = targetPoint;
    }
}
