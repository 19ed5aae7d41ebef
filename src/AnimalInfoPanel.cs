/*
 * Floats a hunger and food readout over the selected farm animal in the AR view. ShowAnimalInfo
 * stores the target, fills the fields and activates the object. Update then projects the animal's
 * Head child to the screen each frame and turns pixels into canvas units with the scale factor
 * cached in Awake. The feed and free buttons only broadcast events, and a feed-over event
 * refreshes the stored food count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalInfoPanel : MonoBehaviour
{
    private RectTransform tRectTran;
    private Image foodImg;
    private Text foodNum;
    private Image hungryBar;
    private Text hungryText;
    private Button feedButton;
    private Button freeButton;

    public AnimalControl targetAnimal;

    private PasturePanel parentPanel;

    private float offset;

    void Awake()
    {
        tRectTran = transform as RectTransform;
        foodImg = transform.FindChild("AnimalInfo/FoodInfo/FoodImg").GetComponent<Image>();
        foodNum = transform.FindChild("AnimalInfo/FoodInfo/FoodNum").GetComponent<Text>();
        hungryBar = transform.FindChild("AnimalInfo/HungryRate/Bar").GetComponent<Image>();
        hungryText = transform.FindChild("AnimalInfo/HungryRate/HungryText").GetComponent<Text>();
        feedButton = transform.FindChild("AnimalInfo/FeedButton").GetComponent<Button>();
        freeButton = transform.FindChild("AnimalInfo/FreeButton").GetComponent<Button>();
        // Requires the panel to sit two levels under the CanvasScaler object and three levels
        // under the PasturePanel.
        parentPanel = transform.parent.parent.parent.GetComponent<PasturePanel>();

        // Blends the width and height ratios by matchWidthOrHeight: at 1920x1080 against a
        // 1280x720 reference with match 0.5, offset = 1.5*0.5 + 1.5*0.5 = 1.5.
        CanvasScaler scaler = transform.parent.parent.GetComponent<CanvasScaler>();
        offset = (Screen.width / scaler.referenceResolution.x * (1 - scaler.matchWidthOrHeight) + Screen.height / scaler.referenceResolution.y * scaler.matchWidthOrHeight);
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so hiding and reshowing the panel never
    /// registers them twice.
    /// </summary>
    void OnEnable()
    {
        feedButton.onClick.AddListener(ClickFeedAnimal);
        freeButton.onClick.AddListener(ClickFreeAnimal);

        EventCenter.AddListener(EGameEvent.Event_FarmFeedOver, UpdateFoodNum);
    }

    void OnDisable()
    {
        feedButton.onClick.RemoveListener(ClickFeedAnimal);
        freeButton.onClick.RemoveListener(ClickFreeAnimal);

        EventCenter.RemoveListener(EGameEvent.Event_FarmFeedOver, UpdateFoodNum);
    }

	void Start () {
	
	}
	
	void Update () {
	    if (targetAnimal != null)
	    {
            //跟着动物移动
            UpdateHungryRate(targetAnimal);

            Vector3 screenPos = NewFarmSceneControl.Instance.ARCamera.WorldToScreenPoint(targetAnimal.transform.FindChild("Head").position);
            // Divides screen pixels by the canvas scale, so with offset 1.5 a head at pixel (960,
            // 540) gives anchored position (640, 360).
            Vector2 newPos = new Vector2(screenPos.x / offset, screenPos.y / offset);
            tRectTran.anchoredPosition = newPos;
        }
	}

    public void ShowAnimalInfo(AnimalControl animal)
    {
        // The target is set before UpdateFoodNum runs, because that method logs an error and
        // returns when it is null.
        targetAnimal = animal;
        UpdateFoodNum();
        UpdateHungryRate(targetAnimal);
        gameObject.SetActive(true);
    }

    public void HideAnimalInfo()
    {
        targetAnimal = null;
        gameObject.SetActive(false);
    }

    private void UpdateFoodNum()
    {
        if (targetAnimal == null)
        {
            Debug.LogError("Error!!!");
            return;
        }
        
        foodImg.sprite = parentPanel.GetFoodSprite(targetAnimal.animalGrowInfo.animalItem.relateFood.itemName);
        foodNum.text = FarmStoreInfo.GetFoodStoreNum(targetAnimal.animalGrowInfo.animalItem.relateFood.itemName).ToString();

    }

    private void UpdateHungryRate(AnimalControl animal)
    {
        // Hunger runs on a 0 to 100 scale: 37.8 shows as "37/100" after the int cast truncates,
        // and the bar fills to 0.378.
        hungryText.text = ((int)animal.animalGrowInfo.hungerProgress).ToString()+"/100";
        hungryBar.fillAmount = animal.animalGrowInfo.hungerProgress/100f;
    }

    private void ClickFeedAnimal()
    {
        EventCenter.Broadcast(EGameEvent.Event_FarmFeedFood);
    }
    private void ClickFreeAnimal()
    {
        EventCenter.Broadcast(EGameEvent.Event_FarmFreeCurAnimal);
    }

}
