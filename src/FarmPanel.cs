/*
 * Drives the farm-scene UI. OnLoaded finds child widgets by path, wires the buttons to scene
 * changes and the basket toggle, and makes the plant and tool items forward pointer presses to
 * FarmInputControl. It hides the menus, then calls ShowPanel, which subscribes to the farm
 * selection events. Those event handlers decide which bottom menu is visible, and curMenu tracks
 * that menu as it slides up from y = -200 to 0. Harvest and shovel events project a plant's world
 * position through the AR camera into canvas units. Copies of hidden template images are then
 * spawned at that spot and removed after a short animation.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class FarmPanel : UIBasePanel {

	private Button backButton;
	private Button pastureButton;
	private Button fishButton;
	private Button shareButton;

	private Button basketButton;

	private Transform plantInfoPanel;
	private FarmPlantInfo plantInfo;

	private Transform prefabGainFood;
	private Transform prefabHand;
	private Transform prefabShovel;

	private Transform foodMenu;
	private FarmFoodMenu foodMenuControl;
	
	private Transform plantMenu;
	private Transform toolMenu;
	
	private Transform gainImg;
	private Transform swipeOutImg;
	
	/// <summary>
	/// The one bottom menu (plant, tool or food) that the show methods treat as current; it can
	/// stay set while its object is inactive.
	/// </summary>
	private Transform curMenu;

	/// <summary>
	/// Screen pixels per canvas unit, computed once in OnLoaded; dividing a screen point by it
	/// gives a canvas position.
	/// </summary>
	private float offset;
	public override string GetPanelName () {
		panelName = "FarmPanel";
		return panelName;
	}
	
	public override void OnLoaded(Transform tran) {
		base.OnLoaded(tran);
		
		tTran.gameObject.AddComponent<CanvasResolutionFit>();
		
		
		backButton = tTran.FindChild("Panel/BackButton").GetComponent<Button>();
		backButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterNormalScene();
		});
		
		pastureButton = tTran.FindChild("Panel/PastureButton").GetComponent<Button>();
		pastureButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterPastureScene();
		});
		
		fishButton = tTran.FindChild("Panel/FishButton").GetComponent<Button>();
		fishButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterFishScene();
		});
		
		basketButton = tTran.FindChild("Panel/BasketButton").GetComponent<Button>();
		basketButton.onClick.AddListener(() => {
			ShowFoods();
		});

		shareButton = tTran.FindChild("Panel/ShareButton").GetComponent<Button>();
		shareButton.onClick.AddListener(AndroidTool.Instance.share);
		
		CanvasScaler canvasScaler = tTran.GetComponent<CanvasScaler>();
		// Linear blend of the width and height ratios weighted by matchWidthOrHeight. For example,
		// a 1280x720 reference on a 1920x1080 screen with match 0.5 gives 1.5 * 0.5 + 1.5 * 0.5 =
		// 1.5.
		offset = Screen.width / canvasScaler.referenceResolution.x * (1 - canvasScaler.matchWidthOrHeight)
				+ Screen.height / canvasScaler.referenceResolution.y * canvasScaler.matchWidthOrHeight;
		
		
		
		
		plantMenu = tTran.FindChild("Panel/PlantMenu");
		// Each plant item gets a pointer handler, so pressing an item is handled by
		// FarmInputControl.OnPointerDownControl rather than by this panel.
		foreach(Transform child in plantMenu.FindChild("PlantItems")) {
			child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
		}
		plantMenu.gameObject.SetActive(false);
		
		foodMenu = tTran.FindChild("Panel/FoodMenu");
		foodMenuControl = foodMenu.gameObject.AddMissingComponent<FarmFoodMenu>();
		foodMenu.gameObject.SetActive(false);
		
		
		toolMenu = tTran.FindChild("Panel/ToolMenu");
		gainImg = toolMenu.FindChild("ToolItems/Gain");
		gainImg.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
		swipeOutImg = toolMenu.FindChild("ToolItems/SwipeOut");
		swipeOutImg.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
		toolMenu.gameObject.SetActive(false);
		
		
		plantInfoPanel = tTran.FindChild("Panel/PlantInfo");
		plantInfo = plantInfoPanel.gameObject.AddComponent<FarmPlantInfo>();
		plantInfoPanel.gameObject.SetActive(false);
		
		
		
		// These objects serve only as templates: ShowGainFood and ShowShovel clone them under the
		// same parent.
		prefabGainFood = tTran.FindChild("Panel/GainFood");
		prefabHand = tTran.FindChild("Panel/HandImg");
		prefabShovel = tTran.FindChild("Panel/ShovelImg");
		
		
		// Subscribes to the events last, after every field the handlers use has been assigned.
		ShowPanel();
	}
	
	public override void AddEvent () {
		// Each registration is paired with a removal of the same generic signature in RemoveEvent,
		// so HidePanel unsubscribes exactly what ShowPanel added.
		EventCenter.AddListener<FarmLand>(EGameEvent.Event_FarmGetCurFarmLand, HandleSelectLand);
		EventCenter.AddListener<FarmLand>(EGameEvent.Event_FarmGetCurPlant, HandleSelectPlant);
		EventCenter.AddListener(EGameEvent.Event_FarmCancalSelect, HandleNoThingSelect);
		EventCenter.AddListener<PlantControl, int>(EGameEvent.Event_FarmGainAddFood, ShowGainFood);
		EventCenter.AddListener<PlantControl>(EGameEvent.Event_FarmShowShovel, ShowShovel);
	}
	
	public override void RemoveEvent () {
		EventCenter.RemoveListener<FarmLand>(EGameEvent.Event_FarmGetCurFarmLand, HandleSelectLand);
		EventCenter.RemoveListener<FarmLand>(EGameEvent.Event_FarmGetCurPlant, HandleSelectPlant);
		EventCenter.RemoveListener(EGameEvent.Event_FarmCancalSelect, HandleNoThingSelect);
		EventCenter.RemoveListener<PlantControl, int>(EGameEvent.Event_FarmGainAddFood, ShowGainFood);
		EventCenter.RemoveListener<PlantControl>(EGameEvent.Event_FarmShowShovel, ShowShovel);
	}
	
	public override void ShowPanel () {
		
		AddEvent();
		gameObject.SetActive(true);
	}
	
	public override void HidePanel () {
		RemoveEvent();
		gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// A selected land shows the plant menu for planting and clears any plant details left from an
	/// earlier selection.
	/// </summary>
	public void HandleSelectLand(FarmLand farmLand) {
		ShowPlants();
		HidePlantInfo();
	}
	
	/// <summary>
	/// Uses farmLand.containedPlant for both the tool menu and the info panel, so that plant must
	/// be set when this event fires.
	/// </summary>
	public void HandleSelectPlant(FarmLand farmLand) {
		ShowTools(farmLand.containedPlant);
		ShowPlantInfo(farmLand.containedPlant);
	}
	
	/// <summary>
	/// Hides the current menu but leaves curMenu pointing at it, so a later ShowPlants on the plant
	/// menu only reactivates it.
	/// </summary>
	public void HandleNoThingSelect() {
		if(curMenu != null) {
			curMenu.gameObject.SetActive(false);
		}
		HidePlantInfo();
	}
	
	
	
	private void ShowFoods() {
		// The broadcast reaches this panel's own HandleNoThingSelect, which hides the current menu
		// and plant info before the toggle logic runs.
		EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
		foodMenuControl.UpdateFoodNum();
		// A second press while the food menu is current closes it and clears curMenu, so the next
		// press reopens it with the slide.
		if(curMenu == foodMenu) {
			curMenu.gameObject.SetActive(false);
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu = null;
			return;
		}
		
		
		
		if(curMenu != null) {
			// Stops any slide still running so it cannot move the menu after it is reset to y =
			// -200 and hidden.
			curMenu.DOKill();
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu.gameObject.SetActive(false);
		}
		curMenu = foodMenu;
		curMenu.localPosition = new Vector3(0, -200, 0);
		curMenu.gameObject.SetActive(true);
		curMenu.DOLocalMoveY(0, 0.5f);
		
	}
	
	private void ShowPlants() {
		// When the plant menu is already current, it is only reactivated at its current position,
		// without replaying the slide.
		if(curMenu == plantMenu) {
			curMenu.gameObject.SetActive(true);
			return;
		}
		
		if(curMenu != null) {
			curMenu.DOKill();
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu.gameObject.SetActive(false);
		}
		curMenu = plantMenu;
		curMenu.localPosition = new Vector3(0, -200, 0);
		curMenu.gameObject.SetActive(true);
		curMenu.DOLocalMoveY(0, 0.5f);
	}
	
	private void ShowTools(PlantControl plantControl) {
		// The tool menu is not killed or hidden here when it is already current; it is just reset
		// and slides again for each plant selected.
		if(curMenu != null && curMenu != toolMenu) {
			curMenu.DOKill();
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu.gameObject.SetActive(false);
		}
		
		toolMenu.localPosition = new Vector3(0, -200, 0);
		toolMenu.gameObject.SetActive(true);
		toolMenu.DOLocalMoveY(0, 0.5f);
		
		curMenu = toolMenu;
		
		// The Gain (harvest) item is shown only when the plant is in the eBig state.
		if(plantControl.CurState == PlantState.eBig) {
			gainImg.gameObject.SetActive(true);
		} else {
			gainImg.gameObject.SetActive(false);
		}
	}
	
	private void ShowPlantInfo(PlantControl plantControl) {
		plantInfo.ShowInfo(plantControl);
	}
	
	private void HidePlantInfo() {
		if(plantInfo != null) {
			plantInfo.gameObject.SetActive(false);
		}
	}

	private void ShowGainFood(PlantControl plantControl, int num) {
		// The sprite is set on the template before cloning, so the clone carries the icon for this
		// plant's food.
		prefabGainFood.GetComponentInChildren<Image>().sprite = GetFoodSprite(plantControl);
		Vector3 screenPoint = NewFarmSceneControl.Instance.ARCamera.WorldToScreenPoint(plantControl.transform.position);
		// Converts screen pixels to canvas units: with offset 1.5, a plant at screen (960, 540)
		// gives (640, 360).
		Vector2 anchorPosition = new Vector2(screenPoint.x / offset, screenPoint.y / offset);
		GameObject newFood = GameObject.Instantiate(prefabGainFood.gameObject);
		// Passing false keeps the template's local scale and rotation under the shared parent.
		newFood.transform.SetParent(prefabGainFood.parent, false);
		newFood.GetComponent<RectTransform>().anchoredPosition = anchorPosition;
		// The food icon flies toward the basket button's local position over one second, then the
		// clone is destroyed.
		newFood.transform.DOLocalMove(basketButton.transform.localPosition, 1).OnComplete (() => {
			GameObject.Destroy(newFood);
		});
		GameObject hand = GameObject.Instantiate(prefabHand.gameObject);
		hand.transform.SetParent(prefabHand.parent, false);
		// HandAnim plays the tap and destroys this clone by itself.
		hand.AddComponent<HandAnim>();
		hand.GetComponent<RectTransform>().anchoredPosition = anchorPosition;
	}
	
	private void ShowShovel(PlantControl plantControl) {
		Vector3 screenPoint = NewFarmSceneControl.Instance.ARCamera.WorldToScreenPoint(plantControl.transform.position);
		Vector2 anchorPosition = new Vector2(screenPoint.x / offset, screenPoint.y / offset);
		GameObject shovel = GameObject.Instantiate(prefabShovel.gameObject);
		shovel.transform.SetParent(prefabShovel.parent, false);
		// The shovel clone is placed at the plant's canvas position in the same way as the harvest
		// hand.
		shovel.AddComponent<ShovelAnim>();
		shovel.GetComponent<RectTransform>().anchoredPosition = anchorPosition;
	}
	
	public Sprite GetFoodSprite(PlantControl plantControl) {
		// The food menu looks the sprite up by the plant item's itemName.
		return foodMenuControl.GetSprite(plantControl.plantItem.itemName);
	}
}
