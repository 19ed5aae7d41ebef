/*
 * Drives the loading screen: a progress bar with percent text, plus a full-screen mask that fades
 * in to cover each switch of the bar and then fades out. UIManager creates it and calls OnLoaded
 * once the LoadingWindow prefab arrives; Show and Hide are coroutines the caller must run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingPanel : UIBasePanel
{
    private Transform loadPanel;
    private Image loadingBarImg;
    private Text loadingPercentText;

    private Image maskImg;



    public override string GetPanelName()
    {
        panelName = "LoadingWindow";
        return panelName;
    }

    public override void OnLoaded(Transform tran)
    {
        base.OnLoaded(tran);

        loadPanel = tTran.FindChild("LoadingPanel");
        loadingBarImg = tTran.FindChild("LoadingPanel/LoadingBarBG/LoadingBarImg").GetComponent<Image>();
        loadingPercentText = tTran.FindChild("LoadingPanel/LoadingPercent").GetComponent<Text>();

        maskImg = tTran.FindChild("Mask").GetComponent<Image>();
    }


    public void ShowProgress(int progress)
    {
        // Progress is a percentage: 45 gives a fill of 0.45 and the text "45%".
        loadingBarImg.fillAmount = progress / 100f;

        loadingPercentText.text = progress.ToString() + "%";
    }

    public IEnumerator Show()
    {
        gameObject.SetActive(true);

        loadPanel.gameObject.SetActive(false);

        // The mask turns opaque during the 0.5 second wait, so the bar switches only while
        // covered; the sequence takes one second.
        maskImg.DOFade(1, 0.5f);

        yield return new WaitForSeconds(0.5f);

        loadPanel.gameObject.SetActive(true);

        maskImg.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
    }

    public IEnumerator Hide()
    {
        maskImg.DOFade(1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        loadPanel.gameObject.SetActive(false);

        maskImg.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
        yield return null;
    }
}
