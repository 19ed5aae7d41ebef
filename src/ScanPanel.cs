/*
 * Panel shown while a code is scanned, with three mutually exclusive views: the scan frame, a
 * success view with a confirm button and a failure view with a rescan button. Event_ActiveSuccess
 * and Event_ActiveFail switch views, and the listeners are added in ShowPanel and removed in
 * HidePanel, so it reacts only while shown. Confirming starts tracking and asks UIManager to hide
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScanPanel : UIBasePanel
{
    private Transform scanImage;

    private Transform successImage;
    private Button confirmButton;


    private Transform failImage;
    private Button reScanButton;

    public override string GetPanelName()
    {
        panelName = "ScanPanel";

        return panelName;
    }

    public override void OnLoaded(Transform tran)
    {
        base.OnLoaded(tran);

        scanImage = tTran.FindChild("ScanFrameImage");

        successImage = tTran.FindChild("SuccessImg");
        confirmButton = successImage.FindChild("ConfirmButton").GetComponent<Button>();
        successImage.gameObject.SetActive(false);

        failImage = tTran.FindChild("FailImage");
        reScanButton = failImage.FindChild("ReScanButton").GetComponent<Button>();
        failImage.gameObject.SetActive(false);

        // OnLoaded shows the panel itself, so the listeners are registered as soon as the prefab
        // arrives.
        ShowPanel();
    }

    public override void AddEvent()
    {
        EventCenter.AddListener(EGameEvent.Event_ActiveSuccess, ShowSuccess);
        EventCenter.AddListener(EGameEvent.Event_ActiveFail, ShowFail);

        confirmButton.onClick.AddListener(OnButtonConfirm);
        reScanButton.onClick.AddListener(ReStartScan);
    }

    public override void RemoveEvent()
    {
        EventCenter.RemoveListener(EGameEvent.Event_ActiveSuccess, ShowSuccess);
        EventCenter.RemoveListener(EGameEvent.Event_ActiveFail, ShowFail);

        confirmButton.onClick.RemoveListener(OnButtonConfirm);
        reScanButton.onClick.RemoveListener(ReStartScan);
    }

    public override void ShowPanel()
    {
        AddEvent();
        gameObject.SetActive(true);
    }

    public override void HidePanel()
    {
        RemoveEvent();

        gameObject.SetActive(false);
    }

    private void OnButtonConfirm()
    {
        Debug.Log("OnButtonDown");
        // Tracking starts before the panel hides; UIManager then shows the panel that was current
        // again.
        NewFarmSceneControl.Instance.StartTracke();
       
        Singleton<UIManager>.Instance.HideScanePanel();
    }

    void ShowSuccess()
    {
        scanImage.gameObject.SetActive(false);
        failImage.gameObject.SetActive(false);

        successImage.gameObject.SetActive(true);

    }
    void ShowFail()
    {
        scanImage.gameObject.SetActive(false);
        successImage.gameObject.SetActive(false);

        failImage.gameObject.SetActive(true);

    }

    IEnumerator SuccessAndHide()
    {
        // Waits one second before asking UIManager to hide the panel.
        yield return new WaitForSeconds(1f);
        Singleton<UIManager>.Instance.HideScanePanel();
    }

    private void ReStartScan()
    {
        scanImage.gameObject.SetActive(true);
        successImage.gameObject.SetActive(false);
        failImage.gameObject.SetActive(false);
        // The scan frame is restored before the scanner restarts, so the next result can switch
        // views again.
        QRCodeScanControl.ReStart();
    }
}
