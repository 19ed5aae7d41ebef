/*
 * Builds and runs the farm scene. Awake wires up the cameras, UI panel, compute control and
 * tracking listeners, then a coroutine preloads asset bundles in two stages while advancing the
 * loading bar. When the second stage finishes, PreDesign builds the land and pasture roots and the
 * cloud effect and enters the normal view. The Enter* methods switch between the normal camera
 * view and the land, pasture and fish AR states through SceneChangeManager transitions. Each
 * switch sets object visibility, the light's parent, the UI mode and background music, then clears
 * cached assets, and curFarmState decides which switches run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FarmSceneControl : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public   static     FarmSceneControl	Instance;

    public      FarmScenePanel  uiControl;

    string[] preLoadNames; //预加载的 prefab 名称
    /// <summary>
    /// Filled from FarmInfo.GetAllItemNames and loaded as asset bundles in the second preload
    /// stage.
    /// </summary>
    string[] allItemNames;  //全部可设计物资名称 包含字母和数字

    public      ItemCreator   itemCreator;
	
	/// <summary>
	/// Overwritten in Awake with Camera.main's GameObject, so any value set in the inspector is
	/// replaced.
	/// </summary>
	public		GameObject	normalCamera;		//正常情况下的相机 为了让AR相机不被摧毁
	public		FarmComputeControl	computeControl;

	private		Camera		arCamera;
    public      Camera      ARCamera
    {
        // Logs an error when the camera was not found but still returns null, which is then passed
        // to EasyTouch.
        get
        {
            if (arCamera == null)
            {
                Debug.LogError("Error!!!");
            }
            return arCamera;
        }
    }

    Transform   ARContainer;        //AR的容器，放ARObj，根据情况显示
    /// <summary>
    /// Deactivated when returning to the normal view and activated when leaving it, which switches
    /// the AR camera on and off.
    /// </summary>
    Transform   ARObj;              //一般放AR下

    #region Land
    GameObject	landObj;
	GameObject	tempLandObj;
	GameObject	boxObj;
	public		LandControl		landControl;

	/// <summary>
	/// Tracking event names are matched against these target names by exact string equality.
	/// </summary>
	string          landTargetName="LandTarget";
	#endregion

	#region Pasture
	GameObject	pastureObj;
	GameObject	tempPastureObj;
	GameObject	liHeObj;

	public		PastureControl	pastureControl;

    string          pastureTargetName = "PastureTarget";
	#endregion

	#region Fish
	/// <summary>
	/// Stays null until the first switch to the fish state loads it, so other methods null-check
	/// it.
	/// </summary>
	public		GameObject  fishObj;

	public		FarmFishControl		fishControl;

	string          fishTargetName = "FishTarget";
	#endregion

	#region 各种环境音

	AudioClip	mainBGMusic;
	AudioClip	farmBGMusic;
	AudioClip	pastureBGMusic;
	AudioClip	fishBGMusic;
	#endregion

	GameObject	cloudsEffect;
	Transform	lightTran;
	/// <summary>
	/// Captured once in Awake; each Set*State method reapplies it as a local rotation after
	/// reparenting the light, so the same angles become relative to the new parent.
	/// </summary>
	Vector3		initLightRot;

	/// <summary>
	/// The Enter* AR methods return early while this is NormalBegin, so AR states can only be
	/// reached after EnterNormalScene has moved the state to Normal.
	/// </summary>
	FarmState	curFarmState;       //正常状态或AR状态
	public	FarmState	CurFarmState{
		get{
			return curFarmState;	
		}
	}
	public	bool	useEasyTouch;		//是否使用 EasyTouch 插件 目前Ar运行也没有问题 不用也行

    public			Camera		animalShowCamera;
    private void Awake()
    {
        Instance = this;
		
		// Camera.main requires a camera tagged MainCamera; without one this line throws.
		normalCamera = Camera.main.gameObject;

        // GameObject.Find only finds active objects, so "AR" must exist and be active when Awake
        // runs.
        ARContainer = GameObject.Find("AR").transform;
        ARObj = ARContainer.FindChild("ARObjs");
        arCamera = ARObj.FindChild("ARCamera/Camera").GetComponent<Camera>();

        // Must run before ReadAllPreLoadNames, which reads the item names that this load provides.
        FarmInfo.LoadFarmInfos(); 
        itemCreator = new ItemCreator();
        computeControl = new FarmComputeControl();
        computeControl.StartComputeAll();

        uiControl = UIManager.Instance.Show<FarmScenePanel>();

        animalShowCamera = GameObject.Find("AnimalShowCamera").GetComponent<Camera>();

        lightTran = GameObject.Find("Directional Light").transform;
        initLightRot = lightTran.rotation.eulerAngles;
        
		EventCenter.AddListener<string>(EGameEvent.Event_FarmTrackFound, HandleTrackFound);
        EventCenter.AddListener<string>(EGameEvent.Event_FarmTrackLost, HandleTrackLost);
        EventCenter.AddListener<string, Vector3, Quaternion>(EGameEvent.Event_FarmTrackUpdate, HandleTrackUpdate); 

        // Starts the preload; the scene objects are only built later, when the second stage
        // completes.
        ReadAllPreLoadNames();

        
    }
    void ShowScene()
    {
        SceneChangeManager.Instance.SceneReady();
    }
    IEnumerator SmoothMaskOut()
    {
        yield return null;
    }
    void ReadAllPreLoadNames()
    {      
        List<string> nameList = FarmInfo.GetAllItemNames();
        allItemNames = nameList.ToArray();

         List<string> preLoadNameList = new List<string>();
        preLoadNameList.Add("farm");
        preLoadNameList.Add("box");
        preLoadNameList.Add("farmcommon");
        preLoadNameList.Add("pasture");
        preLoadNameList.Add("lihe");

        preLoadNameList.Add("cloudseffect");
        preLoadNameList.Add("fishobj");

        preLoadNameList.Add("bgmusic");
        preLoadNameList.Add("audio");

         preLoadNames = preLoadNameList.ToArray();

         // Runs on EngineDriver rather than this component, so destroying or disabling this object
         // does not stop the coroutine.
         EngineDriver.Instance.StartCoroutine(PreLoadNeedAsset());
    }
    IEnumerator PreLoadNeedAsset()
    {
        //预加载资产

        int displayProgress=30;

         int firstToProgress=50;
         int secondToProgress = 100;

         bool firstStageCompleted = false;
         bool secondStageCompleted = false;

         //第一阶段 
         Singleton<ResourceManager>.Instance.LoadMultiAssets(preLoadNames,()=>{firstStageCompleted=true;});

         // The bar advances one step every 0.05 s and is capped at 49 until loading completes.
         // Starting from 30, it needs at least 19 ticks (about 0.95 s) even if loading finishes at
         // once, and it waits at 49 when loading is slower.
         while (!firstStageCompleted || displayProgress < firstToProgress - 1)
         {
             displayProgress++;
             if (displayProgress >= firstToProgress)
             {
                 displayProgress = firstToProgress - 1;
             }            
             UIManager.Instance.ShowLoadingProgress(displayProgress);
             yield return new WaitForSeconds(0.05f);
         }

         // Snaps to 50 once the first stage has loaded and the bar has reached 49.
         displayProgress = firstToProgress;

         UIManager.Instance.ShowLoadingProgress(displayProgress);

         //提前load 音乐 其他的用的时候load会有问题
         mainBGMusic = Singleton<ResourceManager>.Instance.LoadAudioClipSync("bgmusic","main");
         // These synchronous loads rely on the "bgmusic" bundle loaded in the first stage.
         farmBGMusic = Singleton<ResourceManager>.Instance.LoadAudioClipSync("bgmusic","farm");
         pastureBGMusic = Singleton<ResourceManager>.Instance.LoadAudioClipSync("bgmusic","pasture");
         fishBGMusic = Singleton<ResourceManager>.Instance.LoadAudioClipSync("bgmusic","fish");

        //第二阶段
         Singleton<ResourceManager>.Instance.PreLoadMultiAssetbundles(allItemNames, () =>
         {
             // PreDesign runs inside this callback, so the scene objects are built as soon as the
             // bundles are ready, possibly while the bar is still animating.
             secondStageCompleted = true;

             //预加载完成后就可以实例化场景所需的物件了
             PreDesign();
         });

         // Same pacing as the first stage, from 50 up to a cap of 99: at least 49 ticks, about
         // 2.45 s.
         while (!secondStageCompleted || displayProgress < secondToProgress - 1)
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
         
         // The scene-enter event is only broadcast after the loading panel's hide has been yielded
         // on.
         yield return UIManager.Instance.LoadingPanel.Hide();

         //通知图标 二维码 按钮显示模块
         EventCenter.Broadcast(EGameEvent.Event_FarmEnterScene);
    }
    /// <summary>
    /// Puts the land root at x = -50 and the pasture root at x = 50. Each loaded prefab is parented
    /// with zero local offset and scaled by 100, and the pasture model is turned 180 degrees about
    /// Y. Ends with EnterNormalScene, whose NormalBegin branch makes the first switch to Normal
    /// without a transition.
    /// </summary>
    void PreDesign()
    {
        //农场
        landObj = new GameObject("Farm");
        landObj.transform.position = new Vector3(-50, 0, 0);

        tempLandObj = Singleton<ResourceManager>.Instance.LoadPrefabSync("farm");
        tempLandObj.name = "Farm";
        tempLandObj.transform.SetParent(landObj.transform);
        tempLandObj.transform.localPosition = Vector3.zero;
        tempLandObj.transform.localRotation = Quaternion.identity;
        tempLandObj.transform.localScale = Vector3.one*100;

        boxObj = Singleton<ResourceManager>.Instance.LoadPrefabSync("box");
        boxObj.name = "Box";
        boxObj.transform.SetParent(landObj.transform);
        boxObj.transform.localPosition = Vector3.zero;
        boxObj.transform.localRotation = Quaternion.identity;
        boxObj.transform.localScale = Vector3.one*100;

        landControl = landObj.AddMissingComponent<LandControl>();

        //牧场
        pastureObj = new GameObject("Pasture");
        pastureObj.transform.position = new Vector3(50, 0, 0);

        tempPastureObj = Singleton<ResourceManager>.Instance.LoadPrefabSync("pasture");
        tempPastureObj.name = "Pasture";
        tempPastureObj.transform.SetParent(pastureObj.transform);
        tempPastureObj.transform.localPosition = Vector3.zero;
        tempPastureObj.transform.localRotation = Quaternion.Euler(0,180,0);
        tempPastureObj.transform.localScale = Vector3.one*100;

        liHeObj = Singleton<ResourceManager>.Instance.LoadPrefabSync("lihe");
        liHeObj.name = "LiHe";
        liHeObj.transform.SetParent(pastureObj.transform);
        liHeObj.transform.localPosition = Vector3.zero;
        liHeObj.transform.localPosition = Vector3.zero;
        liHeObj.transform.localRotation = Quaternion.identity;
        liHeObj.transform.localScale = Vector3.one*100;

        pastureControl = pastureObj.AddMissingComponent<PastureControl>(); 

        cloudsEffect = Singleton<ResourceManager>.Instance.LoadPrefabSync("cloudseffect");
        // Parented to the normal camera, so the effect follows it and is hidden whenever that
        // camera is deactivated for AR.
        cloudsEffect.transform.SetParent(normalCamera.transform);
        cloudsEffect.transform.localPosition = Vector3.zero;
        cloudsEffect.transform.localRotation = Quaternion.identity;
        cloudsEffect.transform.localScale = Vector3.one;
        cloudsEffect.AddComponent<FarmCloudEffect>();

        EnterNormalScene();
    }
	
	/// <summary>
	/// The roots have no parent, so these local positions equal the world offsets set in PreDesign.
	/// The light is detached to world space and given its initial rotation back.
	/// </summary>
	void SetObjsInNormalState()
	{
		landObj.SetActive(true);
		pastureObj.SetActive(true);
		if(fishObj!=null) fishObj.SetActive(false);

		landObj.transform.localPosition = new Vector3(-50,0,0);
		landObj.transform.localRotation = Quaternion.identity;
		
		pastureObj.transform.localPosition = new Vector3(50,0,0);
		pastureObj.transform.localRotation = Quaternion.identity;

		lightTran.SetParent(null);
		lightTran.localRotation = Quaternion.Euler(initLightRot);
	}
	void SetFarmObjsInFarmState()
	{
		// Parenting the light to the land root makes it follow that root's pose while the root is
		// tracked.
		lightTran.SetParent(landObj.transform);
		lightTran.localRotation = Quaternion.Euler(initLightRot);

		// The roots stay hidden here. HandleTrackFound calls the matching control's Show, and
		// HandleTrackLost deactivates the root again.
		landObj.SetActive(false);
		pastureObj.SetActive(false);
		if(fishObj!=null) fishObj.SetActive(false);
	}
	void SetPastureObjsInPastureState()
	{
		lightTran.SetParent(pastureObj.transform);
		lightTran.localRotation = Quaternion.Euler(initLightRot);

		landObj.SetActive(false);
		pastureObj.SetActive(false);
		if(fishObj!=null) fishObj.SetActive(false);
	}
	void SetFishObjsInFishState()
	{
		lightTran.SetParent(null);
		lightTran.localRotation = Quaternion.Euler(initLightRot);
		
		landObj.SetActive(false);
		pastureObj.SetActive(false);

		// The fish prefab and its control are created only here, on the first switch to the fish
		// state, and are then kept for later visits.
		if(fishObj==null)
		{
			fishObj = Singleton<ResourceManager>.Instance.LoadPrefabSync("fishobj");	
			fishControl = fishObj.AddMissingComponent<FarmFishControl>();
		}
        fishObj.SetActive(true);
	}
	/// <summary>
	/// From NormalBegin this switches to Normal at once. From any AR state it switches inside the
	/// transition callback, re-enabling the normal camera, disabling the AR objects and
	/// rebroadcasting the scene-enter event. If the state is already Normal, nothing happens.
	/// </summary>
	public void	EnterNormalScene(){
		if(curFarmState == FarmState.NormalBegin){
			SetObjsInNormalState();

			uiControl.EnterNormalPanel();

			curFarmState = FarmState.Normal;
			//播放声音
			AudioManager.Instance.PlayBGMusic(mainBGMusic);

			// Assets are cleared after every state switch, once the music for the new state has
			// been set.
			Singleton<ResourceManager>.Instance.ClearAssets();
		}
		else if(curFarmState != FarmState.Normal)
		{
            // The state only changes inside the callback, so until the transition calls back
            // curFarmState still holds the old value.
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
                   {
                       normalCamera.SetActive(true);
                       ARObj.gameObject.SetActive(false);

                       if (useEasyTouch)
                       {
                           HedgehogTeam.EasyTouch.EasyTouch.RemoveCamera(ARCamera);
                       }

                       //通知图标 二维码 按钮显示模块
                       EventCenter.Broadcast(EGameEvent.Event_FarmEnterScene);
                       uiControl.EnterNormalPanel();

                       SetObjsInNormalState();

                       curFarmState = FarmState.Normal;
                       //播放声音
                       AudioManager.Instance.PlayBGMusic(mainBGMusic);

                       Singleton<ResourceManager>.Instance.ClearAssets();
                   });
		}			
	}
    /// <summary>
    /// Coming from Normal, the callback also swaps the normal camera for the AR objects. Coming
    /// from another AR state, the AR camera is already active, so only the EasyTouch registration,
    /// the UI, the objects, the state and the music change.
    /// </summary>
    public void EnterARLand()
    {
        if (curFarmState == FarmState.ARLandState||curFarmState==FarmState.NormalBegin)
        {
            return;
        }
        if (curFarmState == FarmState.Normal)
        {
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
            {
                normalCamera.SetActive(false);
                ARObj.gameObject.SetActive(true);

                if (useEasyTouch)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                }

                uiControl.EnterARLand();

                SetFarmObjsInFarmState();

                curFarmState = FarmState.ARLandState;
                //播放声音
                AudioManager.Instance.PlayBGMusic(farmBGMusic);
                Singleton<ResourceManager>.Instance.ClearAssets();
            });
        }
        else
        {
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
            {
                if (useEasyTouch)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                }

                uiControl.EnterARLand();

                SetFarmObjsInFarmState();
                curFarmState = FarmState.ARLandState;
                //播放声音
                AudioManager.Instance.PlayBGMusic(farmBGMusic);
                Singleton<ResourceManager>.Instance.ClearAssets();
            });
        }
    }
    /// <summary>
    /// Same two-branch pattern as EnterARLand, with the pasture UI, the pasture light parent and
    /// the pasture music.
    /// </summary>
    public void EnterARPasture()
    {
        if (curFarmState == FarmState.ARPastureState || curFarmState == FarmState.NormalBegin)
        {
            return;
        }
        if (curFarmState == FarmState.Normal)
        {
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
            {
                normalCamera.SetActive(false);
                ARObj.gameObject.SetActive(true);
                
                if (useEasyTouch)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                }

                uiControl.EnterARPasture();
                SetPastureObjsInPastureState();
                curFarmState = FarmState.ARPastureState;
                //播放声音
                AudioManager.Instance.PlayBGMusic(pastureBGMusic);
                Singleton<ResourceManager>.Instance.ClearAssets();
            });
        }
        else
        {
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
            {
                if (useEasyTouch)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                }

                uiControl.EnterARPasture();
                SetPastureObjsInPastureState();
                curFarmState = FarmState.ARPastureState;
                //播放声音
                AudioManager.Instance.PlayBGMusic(pastureBGMusic);
                Singleton<ResourceManager>.Instance.ClearAssets();
            });
        }
    }
    /// <summary>
    /// Same two-branch pattern as EnterARLand. The fish objects are loaded lazily by
    /// SetFishObjsInFishState inside the callback.
    /// </summary>
    public void EnterARFish()
    {    
		Debug.Log("Enter FishState");
        if (curFarmState == FarmState.ARFishState ||curFarmState == FarmState.NormalBegin)
        {
            return;
        }
        if (curFarmState == FarmState.Normal)
        {
            if (curFarmState == FarmState.Normal)
            {
                Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
                {
                    normalCamera.SetActive(false);
                    ARObj.gameObject.SetActive(true);
                    
                    if (useEasyTouch)
                    {
                        HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                    }

                    uiControl.EnterARFish();
                    SetFishObjsInFishState();
                    curFarmState = FarmState.ARFishState;
                    //播放声音
                    AudioManager.Instance.PlayBGMusic(fishBGMusic);
                    Singleton<ResourceManager>.Instance.ClearAssets();
                });
            }
        }
        else
        {
            Singleton<SceneChangeManager>.Instance.ShowNextScene(() =>
            {
                if (useEasyTouch)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.AddCamera(ARCamera);
                }

                uiControl.EnterARFish();
                SetFishObjsInFishState();
                curFarmState = FarmState.ARFishState;
                //播放声音
                AudioManager.Instance.PlayBGMusic(fishBGMusic);
                Singleton<ResourceManager>.Instance.ClearAssets();
            });
        }
    }

	/// <summary>
	/// Maps a tracking target name to its root object. It returns null for unknown names, and for
	/// the fish target before the fish prefab has been loaded.
	/// </summary>
	GameObject GetTargetObj(string targetName){
		if(targetName == landTargetName){
			return landObj;
		}
		if(targetName == pastureTargetName){
			return pastureObj;
		}
		if(targetName == fishTargetName){
			return fishObj;	
		}
		return null;
	}
	/// <summary>
	/// Each control is null until PreDesign or the first fish switch creates it, so early tracking
	/// events are ignored.
	/// </summary>
	public void HandleTrackFound(string targetName)
	{
		Debug.Log(targetName);
		if(targetName == landTargetName)
		{
			if(landControl!=null)
				landControl.Show();
		}
		else if(targetName == pastureTargetName)
		{
			if(pastureControl!=null)
				pastureControl.Show();
		}
		else if(targetName == fishTargetName)
		{
			if(fishControl!=null)
				fishControl.Show();
		}
	}
	/// <summary>
	/// Both selection events are broadcast for every lost target, including names that match no
	/// root.
	/// </summary>
	public void HandleTrackLost(string targetName)
	{
		GameObject targetObj = GetTargetObj(targetName);
		if(targetObj!=null)
		{
			targetObj.SetActive(false);
		}

		//取消当前选中
		EventCenter.Broadcast(EGameEvent.Event_FarmCancalSelect);
		EventCenter.Broadcast(EGameEvent.Event_FarmNothingSelect);
	}

	/// <summary>
	/// Tracking pose updates are received but nothing is applied to the roots.
	/// </summary>
	public	void	HandleTrackUpdate(string targetName,Vector3 targetPosition,Quaternion targetRotation)
	{
	}

	/// <summary>
	/// Calls QuitStore and QuitPasture only if PreDesign has already created the land and pasture
	/// controls.
	/// </summary>
	void OnApplicationQuit(){
		if(landControl!=null)
		{
			landControl.QuitStore();
		}
		
		if(pastureControl!=null)
		{
			pastureControl.QuitPasture();
		}
	}

	void OnApplicationPause()
	{
	}

}
