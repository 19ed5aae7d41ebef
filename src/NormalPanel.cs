/*
 * Drives the main-scene menu. Its three scene buttons pop in by scaling from 0 to 0.5 over one
 * second each time the panel is shown. A click on any scene button turns off CanvasGroup
 * interaction, so further clicks are ignored until ShowPanel turns it back on. HidePanel only
 * hides the buttons and leaves the panel object active.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class NormalPanel : UIBasePanel {

	private Button farmButton;
	private Button pastureButton;
	private Button fishButton;

	private Button shareButton;

	private CanvasGroup canvasGroup;

	public override string GetPanelName () {
		panelName = "NormalPanel";
		return panelName;
	}
	
	public override void OnLoaded(Transform tran) {
		base.OnLoaded(tran);

		canvasGroup = GetComponentInChildren<CanvasGroup>();
		canvasGroup.interactable = true;

		farmButton = tTran.FindChild("Panel/FarmButton").GetComponent<Button>();
		farmButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterFarmScene();
			// Turns off input right after the scene request, so a second tap cannot start another
			// scene change.
			canvasGroup.interactable = false;
		});
		// Each button starts hidden; the ShowPanel call at the end of OnLoaded reveals it with the
		// scale animation.
		farmButton.gameObject.SetActive(false);

		pastureButton = tTran.FindChild("Panel/PastureButton").GetComponent<Button>();
		pastureButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterPastureScene();
			canvasGroup.interactable = false;
		});
		pastureButton.gameObject.SetActive(false);

		fishButton = tTran.FindChild("Panel/FishButton").GetComponent<Button>();
		fishButton.onClick.AddListener(() => {
			NewFarmSceneControl.Instance.EnterFishScene();
			canvasGroup.interactable = false;
		});
		fishButton.gameObject.SetActive(false);

		shareButton = tTran.FindChild("Panel/ShareButton").GetComponent<Button>();
		shareButton.onClick.AddListener(AndroidTool.Instance.share);

		ShowPanel();
	}

	public override void ShowPanel() {
		// Turns input back on, because leaving this panel through a scene button turned it off.
		canvasGroup.interactable = true;

		farmButton.gameObject.SetActive(true);
		// Each show restarts from zero scale, so the pop-in plays on every return to this scene.
		farmButton.transform.localScale = Vector3.zero;
		farmButton.transform.DOScale(0.5f, 1);

		pastureButton.gameObject.SetActive(true);
		pastureButton.transform.localScale = Vector3.zero;
		pastureButton.transform.DOScale(0.5f, 1);

		fishButton.gameObject.SetActive(true);
		fishButton.transform.localScale = Vector3.zero;
		fishButton.transform.DOScale(0.5f, 1);
	}

	public override void HidePanel ()
	{
		farmButton.gameObject.SetActive(false);
		pastureButton.gameObject.SetActive(false);
		fishButton.gameObject.SetActive(false);
	}
}
