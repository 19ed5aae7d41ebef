/*
 * Runs the fishing scene as a single static instance. On wake it moves the fish pole under the AR
 * camera's parent, collects the fish under the pond's water and hides them. After that, tracking
 * callbacks and bite events switch the pond, the fish and the pole's rope between shown and hidden
 * states. Almost every step goes through PoleControl.Instance. isTracked gates ShowAllFishObjs, so
 * HandleTrackFound has to set it before calling it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmFishControl : MonoBehaviour
{

    public static FarmFishControl Instance;
   

    public List<FishItem> allFishs;

    private Transform poleTran;
    private PoleControl poleControl;
    private Transform fishPond;
    private Transform waterTran;

    private bool isTracked;
    private PoleState curPoleState = PoleState.eOutWater;

    private bool hasBite=false;


    public PoleState CurPoleState
    {
        get
        {
            return curPoleState;
        }

        set
        {
            curPoleState = value;
        }
    }

    public bool HasBite
    {
        get
        {
            return hasBite;
        }

        set
        {
            hasBite = value;
        }
    }

    public void InitFish()
    {

    }

    void Awake()
    {

        // Collisions between the listed layer pairs are switched off for the whole physics scene,
        // not just for this object.
        Physics.IgnoreLayerCollision(8, 12);
        Physics.IgnoreLayerCollision(10, 12);
        Instance = this;
        poleTran = transform.FindChild("FishPole");
        poleControl = poleTran.gameObject.AddComponent<PoleControl>();
        // The pole leaves this hierarchy and sits beside the AR camera, 5 units ahead and tilted 5
        // degrees, so it stays in view wherever the target is. For the same reason DestroyThisObj
        // has to destroy it separately.
        poleTran.SetParent(NewFarmSceneControl.Instance.ARCamera.transform.parent);
        poleTran.localPosition = new Vector3(0, 0, 5);
        poleTran.localRotation = Quaternion.Euler(-5, 0, 0);
        fishPond = transform.FindChild("FishPond");
        fishPond.gameObject.SetActive(false);
        allFishs = new List<FishItem>();
        waterTran = transform.FindChild("FishPond/Water");
        // Each direct child of the water transform becomes one entry in allFishs, in hierarchy
        // order.
        foreach (Transform child in waterTran)
        {
            FishItem fish = child.GetComponent<FishItem>();
            allFishs.Add(fish);
        }
        HideAllFishObjs();
    }

    void Start()
    {
        
    }

    void OnEnable()
    {

    }

    public void Init()
    {
     

    }


    public void Show()
    {
        gameObject.SetActive(true);
        fishPond.gameObject.SetActive(true);
    }

    public void Hide()
    {
        fishPond.gameObject.SetActive(false);
    }


    /// <summary>
    /// 鱼咬钩子了
    /// </summary>
    public void SetHasFishBite()
    {
        // The float's transform supplies both the wave origin and the point that all fish flee
        // from.
        hasBite = true;
        WaveTexture.Instance.AddWave(PoleControl.Instance.piaoTran);
        CreateScare(PoleControl.Instance.piaoTran.position);
        PoleControl.Instance.SetHasRealFish();
    }



    /// <summary>
    /// 删除一个鱼的信息
    /// </summary>
    public void DeleteFish(FishItem fishItem)
    {
        foreach (FishItem fish in allFishs)
        {
            if (fish == fishItem)
            {
                // Returning right after Remove stops the foreach from advancing over the changed
                // list, which would throw.
                allFishs.Remove(fish);
                Destroy(fish.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// 整个鱼塘中所有的鱼跑开
    /// </summary>
    public void CreateScare(Vector3 dangerPos)
    {
        foreach (FishItem fish in allFishs)
        {
            fish.EnterEscape(dangerPos);
        }
    }

    /// <summary>
    /// 真正表现
    /// </summary>
    public void HandleTrackFound()
    {
        isTracked = true;
        fishPond.gameObject.SetActive(true);
        PoleControl.Instance.SetRopeOnNull();
        ShowAllFishObjs();
    }

    private void SetRopeOnNullIfTracked()
    {
        if (isTracked)
        {
            PoleControl.Instance.SetRopeOnNull();
        }
    }


    /// <summary>
    /// 真正表现
    /// </summary>
    public void HandleTrackLost()
    {
     
        isTracked = false;
        if (fishPond != null)
        {
            fishPond.gameObject.SetActive(false);
        }
        // A caught fish is shown on the pole instead of vanishing with the pond.
        if (PoleControl.Instance.CurState == PoleControl.PoleState.eHasFish)
        {
            GetFish();
        }
        else
        {
            PoleControl.Instance.SetRopeOnPole();
            //整个池塘的鱼消失
            HideAllFishObjs();
        }
      
    }

    public void GetFish()
    {
        HideAllFishObjs();
        PoleControl.Instance.ShowFish();
    }

    public void HideAllFishObjs()
    {

        PoleControl.Instance.SetRopeOnPole();
        PoleControl.Instance.HideAllRenderer();
    }

    public void ShowAllFishObjs()
    {
        // Nothing is shown until tracking is on, so calls made while the target is lost have no
        // effect.
        if (isTracked)
        {
            PoleControl.Instance.ShowAllRenderer();
            PoleControl.Instance.SetRopeOnNull();
        }
      
    }

    /// <summary>
    /// 销毁脚本
    /// </summary>
    public void DestroyThisObj()
    {

 
        // Clearing both static references before destroying keeps other code from reaching
        // destroyed objects through them.
        Instance = null;
        PoleControl.Instance = null;

        Destroy(poleTran.gameObject);
        Destroy(gameObject);
        FarmSceneControl.Instance.fishObj = null;
    }


}
