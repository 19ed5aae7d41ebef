/*
 * Runs the fishing pole and what happens after a bite. SetHasRealFish draws a random catch,
 * records it in FarmStoreInfo, shows its model on the hook and starts the shake animation. Update
 * waits until the fish is lifted above y = 2 during the shake, then stops the shake and detaches
 * the rope. When the animator reaches "Empty", it runs ShowFishToCamera, which shows the fish to
 * the AR camera, drops it toward the barrel position, then resets it and clears FarmFishControl's
 * bite flag. The renderer helpers hide or show the pole, float, hook and rope line together.
 */
using UnityEngine;
using System.Collections;
using System;

public class PoleControl : MonoBehaviour {
    public static PoleControl Instance;

    public enum PoleState{
        eNoFish = 0,
        eHasFish
    }

    private GameObject poleObj;
    private Animator poleAnimator;

    private GameObject ropeObj;

    public Transform piaoTran;
    private Transform[] realFishs;
    private Transform curRealFish;

    /// <summary>
    /// Local offsets and angles under the AR camera for the two display steps of ShowFishToCamera.
    /// </summary>
    private Vector3 fishShowPos = new Vector3(-1.5f, 0f, 10f);
    private Vector3 fishShowRot = new Vector3(70f, -65f, 35f);

    private Vector3 fishBarrelPos = new Vector3(-5f, -2f, 10f);

    public Renderer[] renderers;

    private Transform hookTran;

    private PoleState curState;
    public PoleState CurState{
        get { return curState; }
    }

    public Transform ropeStart;

    /// <summary>
    /// Set when the shake stops, so ShowFish runs once when the animator reaches "Empty" rather
    /// than on every frame spent there.
    /// </summary>
    private bool isChanged = false;

    void Awake() {
        Instance = this;
        poleObj = transform.FindChild("Pole").gameObject;
        poleAnimator = poleObj.GetComponent<Animator>();

        ropeObj = transform.FindChild("Rope").gameObject;
        piaoTran = ropeObj.transform.FindChild("RopeObj/Piao");

        // Slot k holds the model for fish id k+1. Slot 6 is null, which matches fish 7 never being
        // drawn by CheckNextFish.
        realFishs = new Transform[10];
        realFishs[0] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish1");
        realFishs[1] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish2");
        realFishs[2] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish3");
        realFishs[3] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish4");
        realFishs[4] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish5");
        realFishs[5] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish6");
        realFishs[6] = null;
        realFishs[7] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish8");
        realFishs[8] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish9");
        realFishs[9] = ropeObj.transform.FindChild("RopeObj/Hook/Hook/Link/RealFish10");

        realFishs[0].gameObject.SetActive(false);
        realFishs[1].gameObject.SetActive(false);
        realFishs[2].gameObject.SetActive(false);
        realFishs[3].gameObject.SetActive(false);
        realFishs[4].gameObject.SetActive(false);
        realFishs[5].gameObject.SetActive(false);
        realFishs[7].gameObject.SetActive(false);
        realFishs[8].gameObject.SetActive(false);
        realFishs[9].gameObject.SetActive(false);

        ropeStart = poleObj.transform.FindChild("joint1/joint2/joint3/joint4/joint5/joint6/joint7/Rope Start");

        hookTran = ropeObj.transform.FindChild("RopeObj/Hook");
        // Reads other singletons in Awake, so NewFarmSceneControl.Instance and
        // LineRendererDraw.Instance must already be assigned.
        arCameraTran = NewFarmSceneControl.Instance.arCameraTran;

        renderers = new Renderer[3];
        renderers[0] = poleObj.transform.FindChild("yugan").GetComponent<Renderer>();
        renderers[1] = piaoTran.transform.FindChild("Link_Rusty/Link").GetComponent<Renderer>();
        renderers[2] = hookTran.FindChild("Hook/Link").GetComponent<Renderer>();

        LineRendererDraw.Instance.InitLine(2);
    }

    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // Only applies while a fish is hooked; curRealFish is set by SetHasRealFish before this
        // state starts.
        if (curState == PoleState.eHasFish){
            if (curRealFish.transform.position.y > 2f){
                // Lifting the caught fish above y = 2 during the shake stops it, turns the float's
                // collider back on and releases the rope into world space.
                if (poleAnimator.GetCurrentAnimatorStateInfo(0).IsName("NormalBendShake")){
                    isChanged = true;
                    poleAnimator.SetBool("shake", false);
                    piaoTran.GetComponentInChildren<Collider>().enabled = true;
                    SetRopeOnNull();
                }
            }

            if (poleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Empty") && isChanged){
                ShowFish();
                isChanged = false;
            }
        }
    }

    public void Init() {
    }

    public void SetRopeOnPole() {
        if (ropeObj != null){
            ropeObj.transform.SetParent(ropeStart);
        }
    }

    private Transform arCameraTran;

    public void SetRopeOnCamera() {
        ropeObj.transform.SetParent(arCameraTran);
    }

    public void SetRopeOnNull(){
        ropeObj.transform.SetParent(null);
    }

    private int CheckNextFish()
    {
        int fishIndex = 0;
        // The integer Random.Range excludes the upper bound, so randNum is 1–34.
        int randNum = UnityEngine.Random.Range(1, 35);

        // Weighted table out of 34. Values 1–20 give fish 1–4, five each, e.g. 13 → (13+4)/5 = 3.
        // Values 21–29 give 5 (21–23), 6 (24–26) or 7 (27–29). Values 30–33 give 8 (30–31) or 9
        // (32–33), and 34 gives 10.
        if (randNum <= 20)
        {
            fishIndex = (randNum + 4) / 5;
        }
        else if (randNum <= 29)
        {
            fishIndex = (randNum - 20 + 2) / 3 + 4;
            if (fishIndex == 7)
            {
                fishIndex = 0; 
            }
        }
        else if (randNum <= 33)
        {
            fishIndex = (randNum - 29 + 1) / 2 + 7; 
        }
        else if (randNum == 34)
        {
            fishIndex = 10;
        }
        else
        {
            fishIndex = 0;
        }

        // A draw of 7 becomes 0 and triggers a redraw, so effective odds are out of 31 and the
        // result is always 1–6 or 8–10.
        return fishIndex == 0 ? CheckNextFish() : fishIndex; // there is no fish 7: draw again
    }

    private void UpdateFishInfo()
    {
    }

    private void AddActiveFish(int index)
    {
        string fishInfo = FarmStoreInfo.GetFishStoreInfo();

        // Each fish owns the character at 2·index − 2 in the stored string; e.g. fish 3 uses
        // character 4. If it is already '1', nothing is written.
        if (fishInfo[2 * index - 2] == '1')
        {
            return;
        }
        else
        {
            // The string is rebuilt around that single character; for fish 3, characters 0–3 and
            // everything from 5 on are kept, and character 4 becomes '1'.
            string subString1 = fishInfo.Substring(0, 2 * index - 2);
            string subString2 = fishInfo.Substring(2 * index - 1);

            fishInfo = subString1 + '1' + subString2;

            FarmStoreInfo.SetFishStoreInfo(fishInfo);
        }
    }

    public void SetHasRealFish() {
        curState = PoleState.eHasFish;
        SetRopeOnPole();

        int curFishId = CheckNextFish();
        Debug.Log(curFishId);

        AddActiveFish(curFishId);

        curRealFish = realFishs[curFishId - 1];
        curRealFish.gameObject.SetActive(true);
        // The float's collider is off while a fish is hooked; it is turned back on in Update when
        // the shake ends.
        piaoTran.GetComponentInChildren<Collider>().enabled = false;

        poleAnimator.SetBool("shake", true);
    }

    public void SetNoHasRealFish(){
        curState = PoleState.eNoFish;
        SetRopeOnCamera();
        curRealFish.gameObject.SetActive(false);
    }

    public void ShowFish() {
        FarmFishControl.Instance.StartCoroutine(ShowFishToCamera());
        AudioManager.Instance.PlayEffect(Singleton<ResourceManager>.Instance.LoadAudioClipSync("audio", "putong"));
    }

    public void HideAllRenderer(){
        if (renderers == null){
            return;
        }

        for (int i = 0; i < renderers.Length; i++) {
            if (renderers[i] != null) {
                renderers[i].enabled = false;
            }
        }

        LineRendererDraw.Instance.GetComponent<LineRenderer>().enabled = false;
        // Hiding also parents the rope to the pole, and showing releases it, so the rope follows
        // the pole only while it is hidden.
        Instance.SetRopeOnPole();
    }

    public void ShowAllRenderer(){
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }

        LineRendererDraw.Instance.GetComponent<LineRenderer>().enabled = true;
        Instance.SetRopeOnNull();
    }

    IEnumerator ShowFishToCamera(){
        curRealFish.transform.SetParent(NewFarmSceneControl.Instance.ARCamera.transform);
        // Under the camera the fish is scaled to 100, shrunk to 50 on the way to the barrel, and
        // set back to 100 when it returns to the hook.
        curRealFish.transform.localScale = Vector3.one * 100;
        FarmFishControl.Instance.HideAllFishObjs();

        Vector3 initPos = curRealFish.transform.localPosition;
        Vector3 targetPos = fishShowPos;
        float showTime = 0.5f;
        Vector3 initRot = curRealFish.transform.localRotation.eulerAngles;
        Vector3 targetRot = fishShowRot;

        float timer = 0;
        // The timer can step past showTime, so the final pose is also assigned after each loop to
        // land exactly on target.
        while (timer <= showTime){
            timer += Time.deltaTime;
            curRealFish.transform.localPosition = Vector3.Lerp(initPos, targetPos, timer / showTime);
            curRealFish.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(initRot), Quaternion.Euler(targetRot), timer / showTime);
            yield return null;
        }

        curRealFish.transform.localPosition = targetPos;
        curRealFish.transform.localRotation = Quaternion.Euler(targetRot);

        // Holds the fish in front of the camera for one second before moving it to the barrel
        // position.
        yield return new WaitForSeconds(1);

        initPos = targetPos;
        targetPos = fishBarrelPos;

        timer = 0;
        Vector3 initScale = curRealFish.transform.localScale;
        Vector3 targetScale = Vector3.one * 50;

        while (timer <= showTime){
            timer += Time.deltaTime;
            curRealFish.transform.localScale = Vector3.Lerp(initScale, targetScale, timer / showTime);
            curRealFish.transform.localPosition = Vector3.Lerp(initPos, targetPos, timer / showTime);
            yield return null;
        }

        curRealFish.transform.localPosition = targetPos;
        curRealFish.transform.localScale = targetScale;

        yield return null;

        // Returns the model under the hook with a zero local pose and hides it, ready for a later
        // catch.
        curRealFish.transform.SetParent(hookTran);
        curRealFish.transform.localPosition = Vector3.zero;
        curRealFish.transform.localRotation = Quaternion.identity;
        curRealFish.transform.localScale = Vector3.one * 100;
        curRealFish.gameObject.SetActive(false);
        FarmFishControl.Instance.ShowAllFishObjs();

        // Clearing HasBite here allows fish to take the hook again; FishItem only claims a bite
        // while it is false.
        curState = PoleState.eNoFish;
        FarmFishControl.Instance.HasBite = false;
    }
}
