/*
 * Drives the fish-scene UI. Each of the back, farm and pasture buttons hides the pole renderers
 * and the fish controller before changing scene. The bucket button shows or hides the fish
 * achievement panel, which is refreshed from storage each time it opens. The panel subscribes to
 * no events, so showing and hiding it only toggles its object.
 */
using UnityEngine;

public class FishPanel : UIBasePanel {

	private UnityEngine.UI.Button backButton;

	private UnityEngine.UI.Button farmButton;
	private UnityEngine.UI.Button pastureButton;

	private UnityEngine.UI.Button bucketButton;
	private UnityEngine.UI.Button shareButton;

	private Transform fishArchieveTran;
	private FishAchieveControl fishAchieveControl;

	public override string GetPanelName ()
	{
		panelName = "FishPanel";
		return panelName;
	}

	public override void OnLoaded(Transform tran) {
		base.OnLoaded (tran);

		backButton = tTran.FindChild("Panel/BackButton").GetComponent<UnityEngine.UI.Button>();
		backButton.onClick.AddListener(() => {
			// The fishing objects are hidden before the scene switch, so they don't stay visible
			// in the next scene.
			PoleControl.Instance.HideAllRenderer();
			FarmFishControl.Instance.Hide();
			NewFarmSceneControl.Instance.EnterNormalScene();
		});

		farmButton = tTran.FindChild("Panel/FarmButton").GetComponent<UnityEngine.UI.Button>();
		farmButton.onClick.AddListener(() => {
			PoleControl.Instance.HideAllRenderer();
			FarmFishControl.Instance.Hide();
			NewFarmSceneControl.Instance.EnterFarmScene();
		});
		
		pastureButton = tTran.FindChild("Panel/PastureButton").GetComponent<UnityEngine.UI.Button>();
		pastureButton.onClick.AddListener(() => {
			PoleControl.Instance.HideAllRenderer();
			FarmFishControl.Instance.Hide();
			NewFarmSceneControl.Instance.EnterPastureScene();
		});

		bucketButton = tTran.FindChild("Panel/BucketButton").GetComponent<UnityEngine.UI.Button>();
		bucketButton.onClick.AddListener(OnButtonBucket);

		fishArchieveTran = tTran.FindChild("Panel/FishAchievement");
		fishAchieveControl = fishArchieveTran.gameObject.AddMissingComponent<FishAchieveControl>();
		// The achievement panel starts hidden, so the first bucket press opens it.
		fishArchieveTran.gameObject.SetActive(false);

		shareButton = tTran.FindChild("Panel/ShareButton").GetComponent<UnityEngine.UI.Button>();
		shareButton.onClick.AddListener(AndroidTool.Instance.share);

		ShowPanel();
	}

	public void OnButtonBucket() {
		// Toggles on activeSelf; ShowFish recolours the icons before activating them, so reopening
		// reflects any fish caught in between.
		if(!fishArchieveTran.gameObject.activeSelf) {
			fishAchieveControl.ShowFish();
		}
		else {
			fishAchieveControl.HideFish();
		}
	}

	public override void AddEvent () {
	}

	public override void RemoveEvent () {
	}
	
	public override void ShowPanel () {
		AddEvent();
		gameObject.SetActive(true);
	}
	
	public override void HidePanel () {
		RemoveEvent();
		gameObject.SetActive(false);
	}
}
