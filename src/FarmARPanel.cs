/*
 * Drives the AR farm's bottom menus and info panels. The plant, animal, food and tool menus share
 * one slot. curMenu holds the open one, ShowMenu slides a menu up to y 0 over half a second with
 * DOTween, and HideMenu deactivates it and parks it at y -160. Selection handlers map a chosen
 * ground, farm land, plant or animal to a menu plus the matching info panel, and the basket button
 * toggles the food menu.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FarmARPanel : MonoBehaviour
{
    private RectTransform plantMenu;
    private RectTransform animalMenu;
    private RectTransform foodMenu;
    private RectTransform toolMenu;
    private RectTransform curMenu;
    private RectTransform basketButton;

    private RectTransform plantInfo;
    private RectTransform animalInfo;

    private FarmState curState;

    void Awake()
    {
        plantMenu = transform.FindChild("Background/PlantMenu") as RectTransform;
        animalMenu = transform.FindChild("Background/AnimalMenu") as RectTransform;
        foodMenu = transform.FindChild("Background/FoodMenu") as RectTransform;
        // Script components are attached here so that the later GetComponent calls for
        // FarmToolMenu, FarmPlantInfo and PastureAnimalInfo find them.
        foodMenu.gameObject.AddMissingComponent<FarmFoodMenu>();
        toolMenu = transform.FindChild("Background/ToolMenu") as RectTransform;
        toolMenu.gameObject.AddMissingComponent<FarmToolMenu>();
        basketButton = transform.FindChild("Background/BasketButton") as RectTransform;
        basketButton.GetComponent<Button>().onClick.AddListener(ShowFoods);

        plantInfo = transform.FindChild("Background/PlantInfo") as RectTransform;
        plantInfo.gameObject.AddMissingComponent<FarmPlantInfo>();
        animalInfo = transform.FindChild("Background/AnimalInfo") as RectTransform;
        animalInfo.gameObject.AddMissingComponent<PastureAnimalInfo>();

        // Everything starts hidden except the basket button, and curMenu starts null, which
        // matches ShowMenu's nothing-open branch.
        plantMenu.gameObject.SetActive(false);
        animalMenu.gameObject.SetActive(false);
        foodMenu.gameObject.SetActive(false);
        toolMenu.gameObject.SetActive(false);
        basketButton.gameObject.SetActive(true);
        plantInfo.gameObject.SetActive(false);
        animalInfo.gameObject.SetActive(false);
        curMenu = null;

        foreach (Transform child in plantMenu)
        {
            // Each plant, tool and animal menu item reports pointer presses to
            // FarmInputControl.OnPointerDownControl.
            child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        }

        foreach (Transform child in foodMenu)
        {
        }

        foreach (Transform child in toolMenu)
        {
            child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        }

        foreach (Transform child in animalMenu)
        {
            child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        }
    
        AddEvents();
    }

	void Start () 
    {
	    

    }

    void Update()
    {
        
    }

    #region Event Callback

    private void AddEvents()
    {
    }

    private void HandleGroundSelect(GroundControl ground)
    {
        ShowAnimals();
    }

    private void HandleSelectAnimal(GroundControl ground)
    {
        Debug.Log("Select Animal : " + ground.selectAnimal.animalGrowInfo.animalItem.itemName);
        ShowTools();
        ShowAnimalInfo(ground.selectAnimal);
    }

    private void HandleFarmLandSelect(FarmLand farmLand)
    {
        ShowPlants();
    }

    private void HandleFarmPlantSelect(FarmLand farmLand)
    {
        Debug.Log("PlantSelect");
        ShowTools(farmLand.containedPlant);
        ShowPlantInfo(farmLand.containedPlant);
    }

    /// <summary>
    /// Plant info is hidden first in every case. An open food menu is then left alone, so tapping
    /// empty space does not close the basket. Any other menu closes along with the info panel for
    /// the current farm state.
    /// </summary>
    private void HandleNoThingSelect()
    {
        HidePlantInfo();
        if (curMenu == foodMenu)
        {
            return;
        }
        HideCurMenu();
        if (curState == FarmState.ARLandState)
        {
            HidePlantInfo();
        }
        else if (curState == FarmState.ARPastureState)
        {
            HideAnimalInfo();
        }
    }

    #endregion

    #region Show&Hide

    private void AddImageToMenu(Transform menu, string atlasName, string spriteName)
    {
        Singleton<ResourceManager>.Instance.LoadSprite(atlasName, spriteName, sprite =>
        {
            // Runs inside the load callback, so the item appears only once the sprite arrives; the
            // new object takes the sprite's name.
            GameObject itemImge = new GameObject(spriteName);
            itemImge.transform.SetParent(menu);
            // SetParent keeps world scale by default, so the local scale is reset to one under the
            // scaled canvas.
            itemImge.transform.localScale = Vector3.one;
            itemImge.AddComponent<Image>().sprite = sprite;
            itemImge.AddComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        });
    }

    private void AddOneFingerHandleToChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
        }
    }

    public void HideCurMenu()
    {
        if (curMenu!=null)
        {
            HideMenu(curMenu);
        }

    }

    public void ShowPlants()
    {
        ShowMenu(plantMenu);
    }

    public void ShowAnimals()
    {
        ShowMenu(animalMenu);
    }

    public void ShowFoods()
    {
        // Pressing the basket while the food menu is open closes it. Otherwise the current
        // selection is cancelled by event before the food menu opens.
        if (curMenu == foodMenu && foodMenu.gameObject.activeSelf)
        {
            HideMenu(foodMenu);
            return;
        }

        EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);

        ShowMenu(foodMenu);

    }

    public void ShowTools(PlantControl containPlant)
    {
        ShowMenu(toolMenu);
        // The plant overload needs a non-null plant and passes its growth state with the land
        // mode. The pasture overload below passes PlantState.Null instead.
        toolMenu.GetComponent<FarmToolMenu>().ShowToolMenu(containPlant.CurState, FarmState.ARLandState);
    }

    public void ShowTools()
    {
        ShowMenu(toolMenu);
        toolMenu.GetComponent<FarmToolMenu>().ShowToolMenu(PlantState.Null, FarmState.ARPastureState);
    }

    private void HideMenu(RectTransform menu)
    {
        if (menu==null)
        {
            return;
        }
        menu.gameObject.SetActive(false);
        // Parking the menu at y -160 gives every later ShowMenu the same starting point for its
        // slide up.
        menu.anchoredPosition=new Vector2(0,-160);
        // curMenu is cleared whatever menu is passed; every caller in this class passes the
        // current menu.
        curMenu = null;
    }

    private void ShowMenu(RectTransform menu)
    {
        // There are three cases. If nothing is open, the menu opens. If the same menu is asked for
        // again, nothing happens, so no tween restarts. If another menu is open, it is hidden and
        // reset first: with tools open, ShowPlants deactivates the tool menu and slides the plant
        // menu up from y -160.
        if (curMenu==null)
        {
            menu.gameObject.SetActive(true);
            menu.DOAnchorPosY(0, .5f);
            curMenu = menu;
        }
        else if (curMenu==menu)
        {
            return;
        }
        else
        {
            HideMenu(curMenu);
            menu.gameObject.SetActive(true);
            menu.DOAnchorPosY(0, .5f);
            curMenu = menu;
        }
    }

    public void HideAllMenus()
    {
        if (curMenu != null)
        {
            HideMenu(curMenu);
        }
        curMenu = null;
    }

    private void ShowPlantInfo(PlantControl plant)
    {
        plantInfo.GetComponent<FarmPlantInfo>().ShowInfo(plant);
    }

    private void HidePlantInfo()
    {
        plantInfo.GetComponent<FarmPlantInfo>().HidePlantInfo();
    }

    private void ShowAnimalInfo(AnimalControl animal)
    {
        animalInfo.GetComponent<PastureAnimalInfo>().ShowInfo(animal);
    }

    private void HideAnimalInfo()
    {
        animalInfo.GetComponent<PastureAnimalInfo>().HideAnimalInfo();
    }

    #endregion

}
