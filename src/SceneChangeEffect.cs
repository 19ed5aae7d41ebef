/*
 * Fades a mask image in or out over one second with linear easing, and hiding also deactivates
 * this object once its fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
	public class SceneChangeEffect : MonoBehaviour 
	{
		public Image maskImage;
		CanvasGroup canvasGroup;

		void Awake () 
		{
			maskImage = ExtendFunc.Find<Image>(transform,"ImgMask");
			canvasGroup = maskImage.GetComponent<CanvasGroup>();
		}

		void Update () 
		{

		}

		public void ShowMask()
		{
			maskImage.DOFade(1,1).SetEase(Ease.Linear);
		}

		public void HideMask()
		{
			maskImage.DOFade(0,1).SetEase(Ease.Linear).OnComplete(()=>
			{
				gameObject.SetActive(false);
			});
		}
	}
