/*
 * Drives the pasture of the farm scene. Awake finds the child objects, adds helper components to
 * the gift box and the visiting creatures, loads the stored animals into the ground and subscribes
 * to the create and free events. Show reveals the gift box on the first entry only. Tapping the
 * box starts the pasture animator and clears isFirst. While the scene is in the AR pasture state,
 * Update raycasts the first touch and routes the hit by tag to the shared ground reference, which
 * is replaced by any ground that is tapped. Animals are saved on QuitPasture and on application
 * quit.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Vuforia;

public class PastureControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static PastureControl Instance;

    /// <summary>
    /// Stays true until the gift box is tapped, and Show branches on it.
    /// </summary>
    public bool isFirst = true;
    /// <summary>
    /// Guards MagicAnimation so its body runs once for the lifetime of this component.
    /// </summary>
    bool isPlay;
    Transform pastureTran;
    Transform liHeTran;
    GroundControl ground;
    Transform groundTran;

    bool canTouch;
    AnimalControl selectAnimalCrl;
    Animator anim;
    FarmComputeControl compute;

    Transform foodTran;
    Transform catTran;
    Transform eagleTran;
    Transform mouseTran;

    /// <summary>
    /// Init fills these slots in order from the children of mouseTran and eagleTran, so those
    /// objects need at least 8 and 7 children.
    /// </summary>
    public Transform[] mouseTrans = new Transform[8];
    public Transform[] eagleTrans = new Transform[7];

    Transform mouseRuleTran;
    Transform eagleRuleTran;
    private void Awake()
    {
        Instance = this;
        Init();
    }

    void Start()
    {
        // Fetched in Start, after Awake's Init has set pastureTran, which is why OnDisable checks
        // anim for null.
        anim = pastureTran.gameObject.GetComponent<Animator>();
    }

    void OnDisable()
    {
        if (anim == null)
            return;
        anim.enabled = false;
    }

    void Update()
    {
        // Touch input is read only in the AR pasture state.
        if (NewFarmSceneControl.Instance.CurFarmState == FarmState.ARPastureState)
            PastureInputControl();
    }

    void AddEvents()
    {
        EventCenter.AddListener<AnimalItem>(EGameEvent.Event_FarmCreateAnimal, CreateAnimal);
        EventCenter.AddListener(EGameEvent.Event_FarmFreeCurAnimal, FreeAnimal);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<AnimalItem>(EGameEvent.Event_FarmCreateAnimal, CreateAnimal);
        EventCenter.RemoveListener(EGameEvent.Event_FarmFreeCurAnimal, FreeAnimal);
    }

    void Init()
    {
        pastureTran = transform.FindChild("Pasture");
        liHeTran = transform.FindChild("LiHe");

        liHeTran.localScale = Vector3.one * 15;
        liHeTran.gameObject.AddMissingComponent<ClickOrTapToExplode>();
        // The gift box stays hidden until Show.
        liHeTran.gameObject.SetActive(false);
        mouseRuleTran = pastureTran.FindChild("mouseTran");
        eagleRuleTran = pastureTran.FindChild("eagleTran");

        for (int i = 0; i < mouseTrans.Length; i++)
        {
            mouseTrans[i] = mouseRuleTran.GetChild(i);
        }
        for (int i = 0; i < eagleTrans.Length; i++)
        {
            eagleTrans[i] = eagleRuleTran.GetChild(i);
        }

        catTran = pastureTran.FindChild("Cat");
        eagleTran = pastureTran.FindChild("Eagle");
        mouseTran = pastureTran.FindChild("Mouse");

        catTran.gameObject.AddComponent<OtherAnimalEnterActive>();
        eagleTran.gameObject.AddComponent<OtherAnimalEnterActive>();
        mouseTran.gameObject.AddComponent<OtherAnimalEnterActive>();
        groundTran = pastureTran.FindChild("Ground");
        ground = groundTran.gameObject.AddMissingComponent<GroundControl>();
        // SetAnimalData leaves the ground unchanged when the stored list is null.
        List<AnimalGrowInfo> info = FarmStoreInfo.GetAnimalInfo();
        SetAnimalData(ground, info);

        AddEvents();
    }

    public void Show()
    {
        if (isFirst)
        {
            gameObject.SetActive(true);
            pastureTran.transform.localScale = Vector3.one * 10;
            liHeTran.gameObject.SetActive(true);
        }
        else
        {
            // On later entries the box reference is dropped and the "lihe" resource is unloaded,
            // so ExitPasture's null check skips hiding it.
            liHeTran = null;
            Singleton<ResourceManager>.Instance.UnLoadResource("lihe");
            gameObject.SetActive(true);
        }
        // Touch handling stays off until Show has run at least once.
        canTouch = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    IEnumerator MagicAnimation()
    {
        if (isPlay == false)
        {
            isPlay = true;
            yield return new WaitForSeconds(0.1f);
            anim.enabled = true;
        }
    }

    public void FreeAnimal()
    {
        ground.FreeSelectAnimal();
    }

    public void SetAnimalData(GroundControl ground, List<AnimalGrowInfo> info)
    {
        if (info == null)
        {
            return;
        }
        ground.SetData(info);
    }

    public void CreateAnimal(AnimalItem animal)
    {
        // Creation needs a ground and the pasture state, and otherwise only logs an error.
        if (ground == null || NewFarmSceneControl.Instance.CurFarmState != FarmState.ARPastureState)
        {
            Debug.LogError("AnimalError!!!Ground :" + ground + "CurState :" + NewFarmSceneControl.Instance.CurFarmState);
            return;
        }
        // With a limit of 10 and 10 animals already placed, the ground sends its warning and
        // nothing is created.
        if (ground.allAnimals.Count >= ground.maxAnimalCount)
        {
            ground.SendWarring();
            return;
        }
        ground.CreateAnimal(animal);
    }

    public void PastureInputControl()
    {
        if (!canTouch)
            return;
        if (Input.touchCount >= 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // A touch that lands on UI is dropped before any raycast.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    return;
                var ray = NewFarmSceneControl.Instance.ARCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null && hit.collider.tag == "LiHe")
                    {
                        isFirst = false;
                        StartCoroutine(MagicAnimation());
                        anim.enabled = false;
                    }
                    if (hit.collider != null && hit.collider.tag == "PastureGround")
                    {
                        // The tapped ground replaces the shared reference. Event_FarmGetGround is
                        // broadcast only when no animal is selected, and the selection is then
                        // cancelled.
                        ground = hit.collider.GetComponent<GroundControl>();
                        if (ground.selectAnimal == null)
                        {
                            EventCenter.Broadcast(EGameEvent.Event_FarmGetGround);
                        }
                        ground.CancelAnimal();
                    }
                    if (hit.collider != null && hit.collider.tag == "Mouse")
                    {
                        EventCenter.Broadcast<string>(EGameEvent.Event_FarmClickOtherAnimal, "Mouse");
                        ground.selectAnimal = null;
                    }
                    if (hit.collider != null && hit.collider.tag == "Eagle")
                    {
                        EventCenter.Broadcast<string>(EGameEvent.Event_FarmClickOtherAnimal, "Eagle");
                        ground.selectAnimal = null;
                    }
                    // The else-if below belongs only to this Cat test. A hit tagged LiHe,
                    // PastureGround, Mouse or Eagle therefore also reaches the final CancelAnimal.
                    if (hit.collider != null && hit.collider.tag == "Cat")
                    {
                        EventCenter.Broadcast<string>(EGameEvent.Event_FarmClickOtherAnimal, "Cat");
                        ground.selectAnimal = null;
                    }

                    else if (hit.collider != null && hit.collider.tag == "PastureAnimal")
                    {
                            Debug.Log("Click Animal");
                            ground.SelectAnimal(hit.collider.gameObject.GetComponent<AnimalControl>());
                    }
                    else
                    {
                        ground.CancelAnimal();
                    }
                }else
                {
                    ground.CancelAnimal();
                }
            }
        }
    }

    public void CancelCurSelect()
    {
        ground.CancelAnimal();
    }

    public void ExitPasture()
    {
        if (liHeTran != null)
        {
            liHeTran.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    public void QuitPasture()
    {
        if (ground != null)
        {
            FarmStoreInfo.SetAnimalInfo(ground);
        }
        // Passing true includes inactive children, so every renderer and collider under the
        // pasture is re-enabled.
        Renderer[] renders = GetComponentsInChildren<Renderer>(true);
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        foreach (Renderer render in renders)
        {
            render.enabled = true;
        }
        foreach (Collider coll in colliders)
        {
            coll.enabled = true;
        }
    }

    void OnApplicationQuit()
    {
        // Saves the ground's animals on application quit as well as in QuitPasture.
        if (ground != null)
        {
            FarmStoreInfo.SetAnimalInfo(ground);
        }
    }
}
