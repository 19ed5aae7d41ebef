/*
 * Drives the pasture screen. Its buttons switch to the land or fish modes or back to normal. A
 * storehouse button toggles the shared food menu, and an animal menu slides up when the ground
 * event fires. Like the land panel, it keeps a single curMenu and parks any menu it replaces at y
 * = -200, hidden. Its listeners are added in Awake and removed only in OnDestroy, so they stay
 * active while the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FarmPasturePanel : MonoBehaviour 
{

    /// <summary>
    /// Assigned by FarmScenePanel.OnLoaded; it supplies foodMenu and foodMenuControl.
    /// </summary>
    public FarmScenePanel parentPanel;

    Button enterFarmButton = null;
    Button enterFishButton = null;
    Button backButton = null;
    Button foodButton = null;
    Transform animalMenu = null;
    Transform curMenu = null;
    Transform animalInfoPanel = null;
    FarmAnimalControlPanel animalInfoControl = null;

    void Awake()
    {
        InitAllWidgets();
        // Registered once for the component's lifetime, which pairs with the removal in OnDestroy.
        AddEvents();
    }

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {

    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EGameEvent.Event_FarmGetGround, ShowAnimals);
        EventCenter.RemoveListener<AnimalControl>(EGameEvent.Event_FarmGetCurAnimal, ShowAnimalInfo);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void AddEvents()
    {
        EventCenter.AddListener(EGameEvent.Event_FarmGetGround, ShowAnimals);
        EventCenter.AddListener<AnimalControl>(EGameEvent.Event_FarmGetCurAnimal, ShowAnimalInfo);
    }

    void InitAllWidgets()
    {
        enterFarmButton = transform.FindChild("FarmButton").GetComponent<Button>();
        enterFarmButton.onClick.AddListener(FarmSceneControl.Instance.EnterARLand);

        enterFishButton = transform.FindChild("FishButton").GetComponent<Button>();
        enterFishButton.onClick.AddListener(FarmSceneControl.Instance.EnterARFish);

        backButton = transform.FindChild("BackButton").GetComponent<Button>();
        backButton.onClick.AddListener(FarmSceneControl.Instance.EnterNormalScene);

        foodButton = transform.FindChild("StoreHouseButton").GetComponent<Button>();
        foodButton.onClick.AddListener(
            () =>
            {
                ShowFoods();
            }
        );
        

        animalMenu = transform.FindChild("AnimalMenu");
        Transform animalItems = animalMenu.FindChild("AnimalItems");
        foreach (Transform child in animalItems)
        {
            // Every animal item forwards pointer-down to FarmInputControl, as the plant items do
            // on the land panel.
            child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
        }
        animalMenu.gameObject.SetActive(false);

        animalInfoPanel = transform.FindChild("AnimalControlPanel");
        // AddMissingComponent reuses an existing FarmAnimalControlPanel on the object, if there is
        // one, instead of adding a second.
        animalInfoControl = animalInfoPanel.gameObject.AddMissingComponent<FarmAnimalControlPanel>();
        animalInfoPanel.gameObject.SetActive(false);

    }

    void ShowFoods()
    {
        parentPanel.foodMenuControl.UpdateFoodNum();
        // A second press while the food menu is shown closes it immediately and clears curMenu.
        if (curMenu == parentPanel.foodMenu)
        {
            curMenu.gameObject.SetActive(false);
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu = null;
            return;
        }
        if (curMenu != null)
        {
            // Stops any slide still running before the old menu is reset and hidden.
            curMenu.DOKill();
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu.gameObject.SetActive(false);
        }
        curMenu = parentPanel.foodMenu;
        curMenu.localPosition = new Vector3(0, -200, 0);
        curMenu.gameObject.SetActive(true);
        curMenu.DOLocalMoveY(0f, 0.5f);
    }

    void ShowAnimals()
    {
        // Unlike FarmLandPanel.ShowPlants, this returns without re-activating the menu when it is
        // already current.
        if (curMenu == animalMenu)
            return;
        if (curMenu!=null)
        {
            curMenu.DOKill();
            curMenu.localPosition = new Vector3(0, -200, 0);
            curMenu.gameObject.SetActive(false);
        }
        curMenu = animalMenu;
        curMenu.localPosition = new Vector3(0, -200, 0);
        curMenu.gameObject.SetActive(true);
        curMenu.DOLocalMoveY(0f, 0.5f);
    }

    void ShowAnimalInfo(AnimalControl animalControl)
    {
        animalInfoControl.ShowAnimalPanel(animalControl);
    }
}
