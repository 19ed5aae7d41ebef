/*
 * Floats an info card over a selected plant. Each frame the card moves to the plant's screen
 * position and shows the crop sprite, the seconds left until ripe and a progress bar.
 * FarmLandPanel adds it to its PlantInfo child and calls ShowInfo. Updates stop once targetPlant
 * is null, the plant is inactive, or the card itself is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmPlantInfo : MonoBehaviour 
{
    RectTransform tRectTran = null;
    Image foodImg = null;
    Text leftTime = null;
    Image progressBar = null;

    float offset = 0;

    public PlantControl targetPlant = null;
    FarmPanel parentPanel = null;

    void Awake()
    {
        tRectTran = transform as RectTransform;
        foodImg = transform.FindChild("PlantContain/FoodImg").GetComponent<Image>();
        leftTime = transform.FindChild("LeftTimeText").GetComponent<Text>();
        progressBar = transform.FindChild("LeftTimeBar/Bar").GetComponent<Image>();
        // The grandparent must hold the CanvasScaler, and the great-grandparent must hold the
        // FarmPanel used for sprites.
        CanvasScaler scaler = transform.parent.parent.GetComponent<CanvasScaler>();
        // Same linear blend as FarmLandPanel: 1920x1080 against 1280x720 with match 0.5 gives 1.5.
        offset = Screen.width / scaler.referenceResolution.x * (1 - scaler.matchWidthOrHeight) + Screen.height / scaler.referenceResolution.y * (scaler.matchWidthOrHeight);
        parentPanel = transform.parent.parent.parent.GetComponent<FarmPanel>();
    }

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Skips a plant whose GameObject has been deactivated, so the card stays where it was last
        // placed.
        if (targetPlant!=null && targetPlant.gameObject.activeSelf)
        {
            UpdateContent();
        }
    }

    public void ShowInfo(PlantControl plant)
    {
        // Activated before the update below, so the card shows in its current spot at once.
        this.gameObject.SetActive(true);
        targetPlant = plant;
        foodImg.sprite = parentPanel.GetFoodSprite(targetPlant);
        UpdateContent();
    }

    public void HidePlantInfo()
    {
        targetPlant = null;
        this.gameObject.SetActive(false);
    }

    void UpdateContent()
    {
        // Converts the plant's world position into screen pixels, then into canvas units, so the
        // card follows the plant as the AR camera moves.
        Vector3 screenPoint = NewFarmSceneControl.Instance.ARCamera.WorldToScreenPoint(targetPlant.transform.position);
        Vector2 targetPoint = new Vector2(screenPoint.x / offset, screenPoint.y / offset);

        tRectTran.anchoredPosition = targetPoint;

        foodImg.sprite = parentPanel.GetFoodSprite(targetPlant);

        if (targetPlant.CurState != PlantState.eBad)
        {
            // Truncates the remaining time to whole seconds. A ripeLength of 60 and an alreadyTime
            // of 15 give 45.
            int left = (int)(targetPlant.tGrowInfo.plantItem.ripeLength - targetPlant.tGrowInfo.alreadyTime);
            // Zero or negative time left switches to the fixed ripe text.
            if (left <= 0)
                leftTime.text = "成熟";
            else
                leftTime.text = "还有 " + left.ToString() + " 秒成熟";
            // The bar fills as alreadyTime / ripeLength: 15 of 60 gives 0.25.
            progressBar.fillAmount = targetPlant.tGrowInfo.alreadyTime / targetPlant.tGrowInfo.plantItem.ripeLength;
        }
        else
        {
            leftTime.text = "枯萎";
            // A plant in the eBad state shows a fixed status text with a full bar, regardless of
            // its time.
            progressBar.fillAmount = 1.0f;
        }
    }
}
