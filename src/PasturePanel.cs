/*
 * Drives the pasture-scene UI. Scene buttons switch scenes, the storehouse button toggles the food
 * menu, and the animal items forward pointer presses to FarmInputControl. ShowPanel subscribes to
 * three events: a ground selection shows the animal menu, and an animal selection or cancel shows
 * or hides the animal info panel. curMenu tracks the one visible bottom menu, which slides from y
 * = -200 to 0 over half a second.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class PasturePanel : UIBasePanel {
	
	private Button backButton;
	private Button farmButton;
	private Button fishButton;
	private Button foodButton;
	private Button shareButton;

	private Transform animalMenu;
	private Transform curMenu;
	
	private Transform foodMenu;
	private FarmFoodMenu foodMenuControl;

	private Transform animalInfoPanel;
	private AnimalInfoPanel animalInfoControl;
	
	public override string GetPanelName () {
		panelName = "PasturePanel";
		return panelName;
	}
	
	public override void OnLoaded(Transform tran) {
		base.OnLoaded(tran);
		backButton = tTran.FindChild("Panel/BackButton").GetComponent<Button>();
		backButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterNormalScene();
		});
		
		farmButton = tTran.FindChild("Panel/FarmButton").GetComponent<Button>();
		farmButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterFarmScene();
		});
		
		fishButton = tTran.FindChild("Panel/FishButton").GetComponent<Button>();
		fishButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterFishScene();
		});
		
		foodButton = tTran.FindChild("Panel/StoreHouseButton").GetComponent<Button>();
		foodButton.onClick.AddListener(() => {
			ShowFoods();
		});
		
		animalMenu = tTran.FindChild("Panel/AnimalMenu");
		foreach(Transform child in animalMenu.FindChild("AnimalItems")) {
			// Pressing an animal item is handled by FarmInputControl.OnPointerDownControl, the
			// same handler the farm items use.
			child.gameObject.AddMissingComponent<UGUIOneFingerEventHandler>().onPointer += FarmInputControl.OnPointerDownControl;
		}
		animalMenu.gameObject.SetActive(false);

		foodMenu = tTran.FindChild("Panel/FoodMenu");
		foodMenuControl = foodMenu.gameObject.AddMissingComponent<FarmFoodMenu>();
		foodMenu.gameObject.SetActive(false);

		animalInfoPanel = tTran.FindChild("Panel/AnimalInfoPanel");
		animalInfoControl = animalInfoPanel.gameObject.AddMissingComponent<AnimalInfoPanel>();
		animalInfoPanel.gameObject.SetActive(false);

		shareButton = tTran.FindChild("Panel/ShareButton").GetComponent<Button>();
		shareButton.onClick.AddListener(AndroidTool.Instance.share);
		
		ShowPanel();
	}

	public override void AddEvent () {
		EventCenter.AddListener(EGameEvent.Event_FarmGetGround, ShowAnimals);
		EventCenter.AddListener<AnimalControl>(EGameEvent.Event_FarmGetCurAnimal, ShowAnimalInfo);
		EventCenter.AddListener(EGameEvent.Event_FarmCancalAnimal, HideAnimalInfo);
	}

	public override void RemoveEvent () {
		EventCenter.RemoveListener(EGameEvent.Event_FarmGetGround, ShowAnimals);
		EventCenter.RemoveListener<AnimalControl>(EGameEvent.Event_FarmGetCurAnimal, ShowAnimalInfo);
		EventCenter.RemoveListener(EGameEvent.Event_FarmCancalAnimal, HideAnimalInfo);
	}
	
	public override void ShowPanel () {
		AddEvent();
		gameObject.SetActive(true);
	}
	
	public override void HidePanel () {
		RemoveEvent();
		gameObject.SetActive(false);
	}
	
	
	
	private void ShowFoods() {
		// The counts are refreshed on every press, including a press that closes the menu.
		foodMenuControl.UpdateFoodNum();
		// A second press closes the food menu and clears curMenu, so the next press reopens it
		// with the slide.
		if(curMenu == foodMenu) {
			curMenu.gameObject.SetActive(false);
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu = null;
			return;
		}
		
		
		
		if(curMenu != null) {
			// Stops a slide still in progress so the hidden menu stays at y = -200.
			curMenu.DOKill();
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu.gameObject.SetActive(false);
		}
		curMenu = foodMenu;
		curMenu.localPosition = new Vector3(0, -200, 0);
		curMenu.gameObject.SetActive(true);
		curMenu.DOLocalMoveY(0, 0.5f);
	}
	
	private void ShowAnimals() {
		// When the animal menu is already current, further ground events change nothing and the
		// slide is not replayed.
		if(curMenu == animalMenu) {
			return;
		}

		if(curMenu != null) {
			curMenu.DOKill();
			curMenu.localPosition = new Vector3(0, -200, 0);
			curMenu.gameObject.SetActive(false);
		}
		curMenu = animalMenu;
		curMenu.localPosition = new Vector3(0, -200, 0);
		curMenu.gameObject.SetActive(true);
		curMenu.DOLocalMoveY(0, 0.5f);
	}

	private void ShowAnimalInfo(AnimalControl animalControl) {
		animalInfoControl.ShowAnimalInfo(animalControl);
	}

	private void HideAnimalInfo() {
		// Uses Unity's object truth test, which is false once the transform is destroyed, before
		// calling the info control.
		if(animalInfoPanel) {
			animalInfoControl.HideAnimalInfo();
		}
	}

	public Sprite GetFoodSprite(string spriteName) {
		// Looks the sprite up by name in this panel's own food menu.
		return foodMenuControl.GetSprite(spriteName);
	}
}
