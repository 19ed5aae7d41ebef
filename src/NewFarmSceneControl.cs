/*
 * Runs a farm game that moves between a normal overview scene and three AR scenes: land, pasture
 * and fish. Awake loads farm data, starts the compute controller, subscribes to QR scan results
 * and finds the cameras and the persistent container. A coroutine then preloads assets in two
 * stages while it advances a loading bar. When the item bundles finish, PreDesign builds the land,
 * pasture, fish and cloud objects and enters the normal state. Each Enter*Scene method reparents
 * the objects to the container and loads its scene. In the load callback it closes the previous
 * scene through CheckExit, switches music, toggles objects and updates curFarmState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Vuforia;

public class NewFarmSceneControl : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance. PlantControl reaches computeControl and itemCreator
    /// through it.
    /// </summary>
    public static NewFarmSceneControl Instance;
    //农田
    public GameObject landObj;
    private GameObject tempLandObj;
    public GameObject boxObj;
    //牧场
    public GameObject pastureObj;
    private GameObject tempPastureObj;
    private GameObject liHeObj;
    //鱼场
    public GameObject fishObj;
    //云层特效
    private GameObject cloudsEffect;
    //预置物初始父对象
    private Transform normalContainer;
    //加载场景信息
    private string[] preLoadNames;
    //所有模型名
    private string[] allItemNames;

    //背景音乐
    private AudioClip mainBGMusic;
    private AudioClip farmBGMusic;
    private AudioClip pastureBGMusic;
    private AudioClip fishBGMusic;

    //单个场景控制脚本
    public LandControl landControl;
    public PastureControl pastureControl;
    public FarmFishControl fishControl;

    //相机控制
    private GameObject normalCameraObj;
    public Transform arCameraTran;
    private Camera arCamera;

    private bool isActive = false;
    public bool IsActive
    {
        get { return isActive; }
        // Setting true also calls FarmStoreInfo.SetActive, while setting false only clears the
        // field. Awake, SetIsActive and StartTracke write the field directly, so they skip that
        // call.
        set
        {
            isActive = value;
            if (isActive)
            {
                FarmStoreInfo.SetActive();
            }
        }
    }

    public Camera ARCamera
    {
        get { return arCamera; }
    }

    //农场当前状态
    private FarmState curFarmState;
    public FarmState CurFarmState
    {
        get { return curFarmState; }
    }

    public ItemCreator itemCreator;
    public FarmComputeControl computeControl;


    private void Awake()
    {
        Instance = this;
        FarmInfo.LoadFarmInfos();
        itemCreator = new ItemCreator();
        computeControl = new FarmComputeControl();
        computeControl.StartComputeAll();

        // This reads the stored flag straight into the field, so FarmStoreInfo.SetActive is not
        // called at startup.
        isActive = FarmStoreInfo.CheckIsActive();
        // Static event subscription. ScanResult forwards each scanned string to the server
        // coroutine.
        QRCodeScanControl.e_QRScanFinished += ScanResult;

        //相机控制
        normalCameraObj = GameObject.Find("NormalCamera");
        normalContainer = GameObject.Find("NormalContainer").transform;
        // The container is kept across scene loads, so the land, pasture and fish objects parented
        // to it survive each LoadScene call.
        DontDestroyOnLoad(normalContainer.gameObject);
        arCameraTran = GameObject.Find("ARCamera").transform;
        arCamera = arCameraTran.GetComponentInChildren<Camera>();

        curFarmState = FarmState.None;
        // This must come after the container and cameras are found, because the preload chain ends
        // in PreDesign, which parents objects to them.
        ReadAllPreLoadNames();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Public Methods
    private void ReadAllPreLoadNames()
    {
        //格式：相对路径或名字
        //加载
        //landobj   landobj/footprint1 ……
        List<string> tempItemNames = FarmInfo.GetAllItemNames();
        // The item names come from FarmInfo, which was loaded earlier in Awake. They feed the
        // second preload stage.
        allItemNames = tempItemNames.ToArray();

        List<string> tempPreLoadNames = new List<string>()
        {
            "farm",
            "box",
            "farmcommon",
            "pasture",
            "lihe",
            "cloudseffect",
            "fishobj",
            "bgmusic",
            "audio",
            "normalpanel",
            "farmpanel",
            "pasturepanel",
            "fishpanel"
        };

        preLoadNames = tempPreLoadNames.ToArray();

        // The coroutine runs on EngineDriver's instance, not on this component.
        EngineDriver.Instance.StartCoroutine( PreLoadNeedAsset());
    }

    private IEnumerator PreLoadNeedAsset()
    {
        //加载牧场等预制物
        //开始时预加载 30 50 100
        int displayProgress = 30;
        int firstToProgress = 50;
        int secondToProgress = 100;
        bool firstStageCompleted = false;
        bool secondStageCompleted = false;

        //加载基本预制物
        ResourceManager.Instance.LoadMultiAssets(preLoadNames, () =>
        {
            firstStageCompleted = true;
        });
        //加载条出现时 撤下场景切换遮罩
        SceneChangeManager.Instance.SceneReady();
        // The bar climbs one point every 0.05 s but is held at 49 until the first load completes.
        // If loading finishes at once, it still takes 19 steps from 30 to 49, about 0.95 s, before
        // jumping to 50.
        while (!firstStageCompleted || displayProgress < (firstToProgress - 1))
        {
            displayProgress++;
            if (displayProgress >= firstToProgress)
            {
                displayProgress = firstToProgress - 1;
            }
            UIManager.Instance.ShowLoadingProgress(displayProgress);
            yield return new WaitForSeconds(0.05f);
        }
        displayProgress = firstToProgress;
        UIManager.Instance.ShowLoadingProgress(displayProgress);
        //加载音乐
        mainBGMusic = ResourceManager.Instance.LoadAudioClipSync("bgmusic", "main");
        farmBGMusic = ResourceManager.Instance.LoadAudioClipSync("bgmusic", "farm");
        pastureBGMusic = ResourceManager.Instance.LoadAudioClipSync("bgmusic", "pasture");
        fishBGMusic = ResourceManager.Instance.LoadAudioClipSync("bgmusic", "fish");

        //加载物品列表中的模型
        ResourceManager.Instance.PreLoadMultiAssetbundles(allItemNames, () =>
        {
            secondStageCompleted = true;

            // PreDesign runs in the same callback that sets the completion flag. The loop below
            // can only exit after that, so the objects exist and the state is Normal before the
            // bar shows 100.
            PreDesign();
        });
        // The pacing matches stage one, from 50 up to a cap of 99. That is at least 49 steps,
        // about 2.45 s.
        while (!secondStageCompleted || displayProgress < (secondToProgress - 1))
        {
            displayProgress++;
            if (displayProgress >= secondToProgress)
            {
                displayProgress = secondToProgress - 1;
            }
            UIManager.Instance.ShowLoadingProgress(displayProgress);
            yield return new WaitForSeconds(0.05f);
        }
        displayProgress = secondToProgress;
        UIManager.Instance.ShowLoadingProgress(displayProgress);

        // The coroutine waits for the loading panel to finish hiding before it broadcasts the
        // enter event and shows NormalPanel.
        yield return UIManager.Instance.LoadingPanel.Hide();

        EventCenter.Broadcast(EGameEvent.Event_FarmEnterScene);

        UIManager.Instance.Show<NormalPanel>();
    }

    #endregion

    #region Private Methods
    private void PreDesign()
    {
        // The first state reached here is the non-AR normal view, so the device camera is stopped,
        // as the later return to the normal scene also does.
        CameraDevice.Instance.Stop();
        //创建基础物体
        //农田
        landObj = new GameObject("Farm");
        landObj.transform.SetParent(normalContainer);
        landObj.transform.localPosition = new Vector3(-50, 0, 0);
        tempLandObj = ResourceManager.Instance.LoadPrefabSync("farm");
        tempLandObj.name = "Farm";
        tempLandObj.transform.SetParent(landObj.transform);
        tempLandObj.transform.localPosition = Vector3.zero;
        tempLandObj.transform.localRotation = Quaternion.identity;
        tempLandObj.transform.localScale = Vector3.one * 100.0f;

        boxObj = ResourceManager.Instance.LoadPrefabSync("box");
        boxObj.name = "Box";
        boxObj.transform.SetParent(landObj.transform);
        boxObj.transform.localPosition = Vector3.zero;
        boxObj.transform.localRotation = Quaternion.identity;
        boxObj.transform.localScale = Vector3.one * 100.0f;

        landControl = landObj.AddMissingComponent<LandControl>();

        //牧场
        pastureObj = new GameObject("Pasture");
        pastureObj.transform.SetParent(normalContainer);
        pastureObj.transform.localPosition = new Vector3(50, 0, 0);
        tempPastureObj = ResourceManager.Instance.LoadPrefabSync("pasture");
        tempPastureObj.name = "Pasture";
        tempPastureObj.transform.SetParent(pastureObj.transform);
        tempPastureObj.transform.localPosition = Vector3.zero;
        // Only the pasture model is turned 180 degrees about Y inside its root. The root itself
        // keeps zero rotation.
        tempPastureObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
        tempPastureObj.transform.localScale = Vector3.one * 100.0f;

        liHeObj = ResourceManager.Instance.LoadPrefabSync("lihe");
        liHeObj.name = "LiHe";
        liHeObj.transform.SetParent(pastureObj.transform);
        liHeObj.transform.localPosition = Vector3.zero;
        liHeObj.transform.localPosition = Vector3.zero;
        liHeObj.transform.localRotation = Quaternion.identity;
        liHeObj.transform.localScale = Vector3.one * 100.0f;

        pastureControl = pastureObj.AddMissingComponent<PastureControl>();

        //鱼场
        fishObj = ResourceManager.Instance.LoadPrefabSync("fishobj");
        fishObj.name = "Fish";
        fishObj.transform.SetParent(normalContainer);
        fishControl = fishObj.AddMissingComponent<FarmFishControl>();
        fishObj.SetActive(false);

        //云层特效
        cloudsEffect = ResourceManager.Instance.LoadPrefabSync("cloudseffect");
        // The clouds are parented to the normal camera, so they follow its rotation.
        cloudsEffect.transform.SetParent(normalCameraObj.transform);
        cloudsEffect.transform.localPosition = Vector3.zero;
        cloudsEffect.transform.localRotation = Quaternion.identity;
        cloudsEffect.transform.localScale = Vector3.one;
        cloudsEffect.AddComponent<FarmCloudEffect>();

        //展示当前展示物体(肯定在正常值，因为 Canvas 持久)
        //厂矿默认背景音乐
        EnterNormalScene();
    }

    /// <summary>
    /// Each load callback calls this while curFarmState still holds the previous state, so it shuts
    /// down the scene being left. The fish state has no exit step.
    /// </summary>
    public void CheckExit()
    {
        if( curFarmState == FarmState.ARLandState )
        {
            landControl.QuitFarm();
        }
        else if (curFarmState == FarmState.ARPastureState)
        {
            pastureControl.ExitPasture();
        }
        else if (curFarmState == FarmState.ARFishState)
        {

        }
    }

    public void EnterNormalScene()
    {
        SetAllInNormalContainer();
        // None marks the first entry from PreDesign, where the objects are already in place, so
        // only the state, music and asset cleanup are set. Any other state loads NewNormalScene
        // and repeats those steps in the callback, along with camera, panel and object resets.
        if (curFarmState == FarmState.None)
        {
            curFarmState = FarmState.Normal;
            AudioManager.Instance.PlayBGMusic(mainBGMusic);
            ResourceManager.Instance.ClearAssets();

        }
        else
        {
            //场景跳转
            SceneChangeManager.Instance.LoadScene(Scene.NewNormalScene, true, () =>
            {
                CheckExit();
                // The camera is found again after the load, so the reference points at the
                // NormalCamera of the newly loaded scene.
                normalCameraObj = GameObject.Find("NormalCamera");
                normalCameraObj.SetActive(true);
                CameraDevice.Instance.Stop();
                UIManager.Instance.Show<NormalPanel>();
                // The state changes only after CheckExit has read the old value.
                curFarmState = FarmState.Normal;
                AudioManager.Instance.PlayBGMusic(mainBGMusic);
                ResourceManager.Instance.ClearAssets();
                //设定场景初始化物体
                SetObjsInNormalState();
            });
        }
    }

    /// <summary>
    /// Land and pasture go back to their -50/50 offsets with no rotation and fish is hidden, which
    /// matches PreDesign's layout. The normal camera must carry a CameraRotate component.
    /// </summary>
    private void SetObjsInNormalState()
    {
        normalCameraObj.GetComponent<CameraRotate>().StartRotate();
        landObj.SetActive(true);
        pastureObj.SetActive(true);
        fishObj.SetActive(false);
        landObj.transform.localPosition = new Vector3(-50, 0, 0);
        landObj.transform.localRotation = Quaternion.identity;
        pastureObj.transform.localPosition = new Vector3(50, 0, 0);
        pastureObj.transform.localRotation = Quaternion.identity;
    }

    public void EnterFarmScene()
    {
        // The call does nothing when the land AR state is already active, or before preloading has
        // finished.
        if (curFarmState == FarmState.ARLandState || curFarmState == FarmState.None)
        {
            return;
        }
        // The objects are reparented to the DontDestroyOnLoad container before the load starts, so
        // they survive the scene change.
        SetAllInNormalContainer();
        SceneChangeManager.Instance.LoadScene(Scene.NewFarmScene, true, () =>
        {
            CheckExit();
            CameraDevice.Instance.Start();
            UIManager.Instance.Show<FarmPanel>();
            // Without activation, the scan panel opens and QR scanning starts. A scan then reaches
            // ScanResult through the subscription made in Awake.
            if (!isActive) { UIManager.Instance.ShowScanPanel(); QRCodeScanControl.Init(); }
            AudioManager.Instance.PlayBGMusic(farmBGMusic);
            ResourceManager.Instance.ClearAssets();
            SetObjsInFarmState();
            // FarmTarget is placed at the world origin and made Vuforia's world center, so
            // tracking positions the AR camera relative to that target.
            TrackableBehaviour target = GameObject.Find("FarmTarget").GetComponent<TrackableBehaviour>();
            target.transform.position = Vector3.zero;
            target.transform.rotation = Quaternion.identity;
            arCameraTran.GetComponent<VuforiaBehaviour>().SetWorldCenterMode(VuforiaAbstractBehaviour.WorldCenterMode.SPECIFIC_TARGET);
            arCameraTran.GetComponent<VuforiaBehaviour>().SetWorldCenter(target);
            curFarmState = FarmState.ARLandState;
        });
    }

    private void SetObjsInFarmState()
    {
        landObj.SetActive(true);
        pastureObj.SetActive(false);
        fishObj.SetActive(false);
    }

    /// <summary>
    /// Called before every scene load and on each return to the normal state. It brings all three
    /// objects back under the persistent container.
    /// </summary>
    private void SetAllInNormalContainer()
    {
        landObj.transform.SetParent(normalContainer);
        pastureObj.transform.SetParent(normalContainer);
        fishObj.transform.SetParent(normalContainer);
    }

    /// <summary>
    /// This follows the same flow as EnterFarmScene but sets no Vuforia world center.
    /// </summary>
    public void EnterPastureScene()
    {
        if(curFarmState == FarmState.ARPastureState || curFarmState == FarmState.None)
        {
            return;
        }
        SetAllInNormalContainer();
        SceneChangeManager.Instance.LoadScene(Scene.NewPastureScene, true, () =>
        {
            CheckExit();
            CameraDevice.Instance.Start();
            UIManager.Instance.Show<PasturePanel>();
            if (!isActive) { UIManager.Instance.ShowScanPanel(); QRCodeScanControl.Init(); }
            AudioManager.Instance.PlayBGMusic(pastureBGMusic);
            ResourceManager.Instance.ClearAssets();
            SetObjsInPastureState();
            curFarmState = FarmState.ARPastureState;
        });
    }

    private void SetObjsInPastureState()
    {
        landObj.SetActive(false);
        pastureObj.SetActive(true);
        fishObj.SetActive(false);
    }

    public void EnterFishScene()
    {
        if (curFarmState == FarmState.ARFishState || curFarmState == FarmState.None)
        {
            return;
        }
        SetAllInNormalContainer();
        SceneChangeManager.Instance.LoadScene(Scene.NewFishScene, true, () =>
        {
            CheckExit();
            CameraDevice.Instance.Start();
            UIManager.Instance.Show<FishPanel>();
            if (!isActive) { UIManager.Instance.ShowScanPanel(); QRCodeScanControl.Init(); }
            AudioManager.Instance.PlayBGMusic(fishBGMusic);
            ResourceManager.Instance.ClearAssets();
            SetObjsInFishState();
            curFarmState = FarmState.ARFishState;
            // Unlike the farm callback, this one sets the state before FishTarget becomes the
            // world center.
            TrackableBehaviour target = GameObject.Find("FishTarget").GetComponent<TrackableBehaviour>();
            target.transform.position = Vector3.zero;
            target.transform.rotation = Quaternion.identity;
            arCameraTran.GetComponent<VuforiaBehaviour>().SetWorldCenterMode(VuforiaAbstractBehaviour.WorldCenterMode.SPECIFIC_TARGET);
            arCameraTran.GetComponent<VuforiaBehaviour>().SetWorldCenter(target);
        });
    }

    private void SetObjsInFishState()
    {
        landObj.SetActive(false);
        pastureObj.SetActive(false);
        fishObj.SetActive(true);
    }

    #endregion

    #region 测试方法

    /// <summary>
    /// This writes the field directly, so FarmStoreInfo.SetActive is not called.
    /// </summary>
    public void SetIsActive()
    {
        isActive = true;
    }

    public void ScanResult(string result)
    {
        // The scan text goes to TheSever.ADDGoodsIsActivite with a fixed first argument, run as a
        // coroutine on EngineDriver.
        EngineDriver.Instance.StartCoroutine(TheSever.ADDGoodsIsActivite("4", result));
    }

    public void StartTracke()
    {
        // Starts Vuforia's object tracker and marks the farm active without going through
        // IsActive.
        ObjectTracker objTrack = TrackerManager.Instance.GetTracker<ObjectTracker>();
        objTrack.Start();
        isActive = true;
    }
    #endregion

    #region 程序内部 周期函数

    void OnApplicationQuit()
    {
    }

    void OnApplicationPause(bool pause)
    {
        //前后台互相切换
        //搅拌这两个状态  进入 ARLand 状态时 需要开启
        //退出时 Quit/Pause 需要关闭
        if (pause)
        {
            //切换后台
            if (landControl != null) landControl.QuitStore();
            if (pastureControl != null) pastureControl.QuitPasture();
        }
        else
        {
            //切换前台
            computeControl.StartComputeAll();
        }
    }
    #endregion
}
