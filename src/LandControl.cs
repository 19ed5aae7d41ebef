/*
 * Drives the nine farm plots. Awake finds the Box and Farm children, attaches a FarmLand to each
 * child of Lands, restores its saved GrowInfo, and subscribes to the sow, harvest, clear and
 * cancel events. While the scene is in ARLandState, Update turns a new touch into a raycast that
 * selects a plot or a plant and broadcasts that choice. curFarmLand is the shared selection: each
 * event handler acts on it, saves it through FarmStoreInfo, and then moves it to another plot or
 * clears it. Show plays the box-opening animation only on its first call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LandControl : MonoBehaviour
{
    /// <summary>
    /// GetNextFarmLand wraps indices with this, and it indexes lands by the number in a plot's
    /// name, so lands[i] is the plot named Land{i} only when the Lands children are ordered by
    /// their number.
    /// </summary>
    const int landCount = 9;

    /// <summary>
    /// Stays false until the first Show, so the box-opening sequence plays once.
    /// </summary>
    bool notFirst = false;

    //机器
    public Transform boxTran;

    //机器上盖子
    public Transform boxTop;

    //总田地  位置可移动
    Transform farmTran;

    //拥有的土地
    List<FarmLand> lands;

    //当前选择的土地
    FarmLand curFarmLand;

    //存储所有land
    Transform landContainer;

    bool canTouch;

    void Awake()
    {
        lands = new List<FarmLand>();

        // Runs Init in Awake so lands is filled and events are subscribed before the first Update.
        Init();
    }

    void Update()
    {
        if (NewFarmSceneControl.Instance.CurFarmState == FarmState.ARLandState)
        {
            LandInputControl();

        }
    }

    public void Init()
    {
        boxTran = transform.FindChild("Box");
        // The box stays hidden until the first Show.
        boxTran.gameObject.SetActive(false);

        boxTop = boxTran.FindChild("BoxTop");
        boxTop.gameObject.AddComponent<BoxTopControl>();


        farmTran = transform.FindChild("Farm");

        farmTran.gameObject.SetActive(true);

        landContainer = farmTran.FindChild("Lands");
        foreach (Transform trans in landContainer)
        {
            FarmLand thisLand = trans.gameObject.AddComponent<FarmLand>();

            // For example, "Land3" becomes "3" and then 3. int.Parse throws for any child whose
            // name holds other text.
            string landIndexStr = trans.name.Replace("Land", string.Empty);
            int landIndex = int.Parse(landIndexStr);

            //取出本地存储数据
            GrowInfo storeInfo = FarmStoreInfo.GetLandStoreInfo(thisLand);
            // A null GrowInfo leaves the plot in its default state.
            SetLandData(thisLand, storeInfo);

            thisLand.landIndex = landIndex;
            lands.Add(thisLand);
        }

        AddEvents();
    }

    //归零
    private void ResetAll()
    {
        //当前操作复原
        CancelCurFarmLand();
    }

    //离开当前场景
    private void ExitScene()
    {
        ResetAll();
    }

    //添加事件
    private void AddEvents()
    {
        EventCenter.AddListener<PlantItem>(EGameEvent.Event_FarmCreatePlant, CreateCurPlant);
        EventCenter.AddListener(EGameEvent.Event_FarmSwipePlant, SwipeOutCurPlant);
        EventCenter.AddListener(EGameEvent.Event_FarmGainPlant, GainCurPlant);
        EventCenter.AddListener(EGameEvent.Event_FarmCancalSelect, CancelCurFarmLand);
    }

    //从陪伴机器人返回到农场显示
    public void Show()
    {
        if (!notFirst)
        {
            notFirst = true;
            boxTop.GetComponent<BoxTopControl>().SetTexture();

            // The farm starts 50 units below its resting place and ShowFarm raises it to 0.
            farmTran.localPosition = new Vector3(0, -50, 0);
            boxTran.gameObject.SetActive(true);
            gameObject.SetActive(true);

            // Runs on EngineDriver, so hiding this object does not stop the sequence.
            EngineDriver.Instance.StartCoroutine(ShowFarm());
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetRenderTexture(RenderTexture renderTex)
    {
        boxTop.GetComponent<Renderer>().material.mainTexture = renderTex;
    }

    IEnumerator ShowFarm()
    {
        // Each wait matches the length of the tween before it, so the lid opens first, the farm
        // then rises, and the box is destroyed about 5 seconds after Show.
        yield return new WaitForSeconds(1);
        boxTop.FindChild("BoxTop").DOLocalMoveX(1, 2);
        yield return new WaitForSeconds(2);
        farmTran.DOLocalMoveY(0, 2);
        yield return new WaitForSeconds(2);

        // After this, boxTran is null and the "box" resource is unloaded. The notFirst flag is
        // what keeps Show from reaching them again.
        GameObject.Destroy(boxTran.gameObject);
        boxTran = null;
        Singleton<ResourceManager>.Instance.UnLoadResource("box");
    }

    public void SetLandData(FarmLand farmLand, GrowInfo growInfo)
    {
        if (growInfo == null)
        {
            return;
        }

        farmLand.SetData(growInfo);
    }

    public void CreatePlant(FarmLand farmLand, PlantItem plantItem)
    {
        farmLand.CreatePlant(plantItem);
    }

    //土地上的输入控制
    public void LandInputControl()
    {
        if ((Input.touchCount >= 1))  //手触控制的话
        {
            // Only the first touch is read, and only in the frame it begins.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Taps that land on UI are ignored, so they do not change the selection.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    return;
                Ray ray = NewFarmSceneControl.Instance.ARCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Any earlier selection is reset first, so only one plot is highlighted. A hit
                    // on a plant selects the plot it grows on through tFarmLand.
                    if (hit.collider != null && hit.collider.tag == "FarmLand")
                    {
                        CancelCurFarmLand();
                        curFarmLand = hit.collider.GetComponent<FarmLand>();
                        curFarmLand.SetChoose();
                        EventCenter.Broadcast<FarmLand>(EGameEvent.Event_FarmGetCurFarmLand, curFarmLand);
                    }
                    else if (hit.collider != null && hit.collider.transform.parent != null && hit.collider.transform.parent.tag == "FarmPlant")
                    {
                        CancelCurFarmLand();
                        curFarmLand = hit.collider.GetComponentInParent<PlantControl>().tFarmLand;
                        curFarmLand.SetChoose();
                        EventCenter.Broadcast<FarmLand>(EGameEvent.Event_FarmGetCurPlant, curFarmLand);
                    }
                    else
                    {
                        // A hit on anything else, or no hit at all, broadcasts a cancel. That
                        // event reaches CancelCurFarmLand through its listener.
                        EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
                    }
                }
                else
                {
                    EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
                }
            }
        }
    }

    public void CreateCurPlant(PlantItem plantItem)
    {
        // Sowing needs a selected plot and the AR land state.
        if (curFarmLand == null || NewFarmSceneControl.Instance.CurFarmState != FarmState.ARLandState)
        {
            Debug.LogError("PlantError!!!  CurFarmLand:" + curFarmLand + "  CurState:" + NewFarmSceneControl.Instance.CurFarmState);
            return;
        }

        CreatePlant(curFarmLand, plantItem);

        FarmStoreInfo.SetLandStoreInfo(curFarmLand);

        // For example, sowing Land7 while Land8 is planted and Land0 is empty selects Land0. When
        // every plot is planted, this returns null and the selection is cancelled.
        curFarmLand = GetNextFarmLand(curFarmLand);
        if (curFarmLand != null)
            curFarmLand.SetChoose();
        else
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
        }
    }

    public void GainCurPlant()
    {
        if (curFarmLand == null)
        {
            Debug.LogError("Error!!!");
            return;
        }
        curFarmLand.Gain();
        FarmStoreInfo.SetLandStoreInfo(curFarmLand);

        // The same plot is broadcast again so listeners refresh it after the harvest. The
        // selection is kept.
        EventCenter.Broadcast(EGameEvent.Event_FarmGetCurPlant, curFarmLand);
    }

    public void SwipeOutCurPlant()
    {
        if (curFarmLand == null)
        {
            Debug.LogError("Error!!!");
            return;
        }
        curFarmLand.SwipeOutPlant();
        FarmStoreInfo.SetLandStoreInfo(curFarmLand);
        // Clearing a plot also ends the selection.
        EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
    }

    private FarmLand GetNextFarmLand(FarmLand curland)
    {
        int curIndex = int.Parse(curland.name.Replace("Land", string.Empty));

        int index = curIndex + 1;
        // The loop stops when it comes back to the starting index, so it checks at most the other
        // eight plots and never returns the current one. For example, starting at 8 it checks 0
        // through 7.
        while (index != curIndex)
        {
            if (index >= landCount)
                index -= landCount;

            if (lands[index].hasPlant == false)
            {
                return lands[index];
            }
            index++;

            if (index >= landCount)
                index -= landCount;
        }

        return null;

    }

    public void CancelCurFarmLand()
    {
        if (curFarmLand == null)
            return;
        // Restores the plot's look according to whether it holds a plant.
        if (curFarmLand.hasPlant == false)
        {
            curFarmLand.SetNormal();

        }
        else
        {
            curFarmLand.SetHasTree();
        }
        // Until the next tap selects a plot, the sow, harvest and clear handlers log an error and
        // return.
        curFarmLand = null;

    }


    public void QuitStore()
    {
        NewFarmSceneControl.Instance.computeControl.StopComputeAll();
       
    }

    public void QuitFarm()
    {
        // Passing true also collects inactive children, so every renderer and collider under the
        // farm is switched back on.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        Collider[] colliders = GetComponentsInChildren<Collider>(true);

        foreach ( Renderer item  in renderers)
        {
            item.enabled = true;
        }

        foreach (Collider item in colliders)
        {
            item.enabled = true;
        }
    }

    public void StoreLandInfos()
    {
        for (int i = 0; i < lands.Count; i++)
        {
            FarmStoreInfo.SetLandStoreInfo(lands[i]);
        }
    }
    void OnApplicationQuit()
    {
        // Saves every plot on exit, including any that the action handlers did not save.
        StoreLandInfos();
    }

}
