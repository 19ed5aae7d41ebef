/*
 * Each frame, moves a fishing pole between the AR camera rig and the pond, depending on how low
 * the camera is and how it is tilted, and clears a catch once the fish rises out of the water.
 * Awake deactivates the whole object, so nothing runs until Show is called. The isOnCamera flag
 * records where the pole currently sits, and the two pole-moving methods keep it in step.
 * ShowRealFish starts a catch, and HideRealFish ends it after a delay that Update schedules.
 */
using UnityEngine;

public class FishPondControl : MonoBehaviour {

    GameObject poleObj;
    GameObject realFishObj;
    Animator poleAnimator;

    GameObject hookObj;

    Vector3 initPosition = new Vector3(0.2f, -0.35f, 0.7f);
    Vector3 initRotation = new Vector3(340, 0, 0);

    Vector3 initWaterPosition = new Vector3(0.2f, 0.2f, -1.5f);
    Vector3 initWaterRotation = new Vector3(340, 0, 0);

    float maxFishAngle = 45;
    float maxDistance = 2;

    bool isOnCamera = false;

    Transform fishPoint;

    float curDistance;

    float angleToWater;

    Vector3 lastCameraPosition;
    Vector3 curCameraPosition;

    void Awake() {
        fishPoint = transform.FindChild("FishPoint");
        poleObj = transform.FindChild("FishPole").gameObject;
        poleAnimator = poleObj.transform.FindChild("Pole").GetComponent<Animator>();
        realFishObj = poleObj.transform.FindChild("Hook/RealFish").gameObject;
        hookObj = poleObj.transform.FindChild("Hook").gameObject;
        realFishObj.gameObject.SetActive(false);
        // Deactivating here keeps Update from running before Show.
        gameObject.SetActive(false);
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        curDistance = FarmSceneControl.Instance.ARCamera.transform.position.y;
        // Angle from up is 90 when the camera faces the horizon and 180 when it looks straight
        // down, so subtracting 90 gives 0 and 90; any upward tilt gives a negative value and also
        // passes the 45 limit.
        angleToWater = Vector3.Angle(Vector3.up, FarmSceneControl.Instance.ARCamera.transform.forward) - 90;
        // The isOnCamera check stops the pole's pose from being reset every frame while it is
        // already attached.
        if (curDistance <= maxDistance && angleToWater <= maxFishAngle && !isOnCamera) {

            SetPoleOnCamera();

        } else if (curDistance > maxDistance || angleToWater > maxFishAngle) {

            if (isOnCamera) {
                SetPoleOutCamera();
            }
        }

        if (realFishObj.activeSelf) {
            if (realFishObj.transform.position.y >= 0 && !IsInvoking("HideRealFish")) {
                WaveTexture.Instance.alwaysAddWave = false;
                poleAnimator.SetTrigger("back");
                // The 3-second delay lets the "back" animation play before the fish is hidden and
                // the bite flag cleared.
                Invoke("HideRealFish", 3);
            }
        }

        if (isOnCamera) {

            Ray ray = new Ray(hookObj.transform.position - Vector3.up*0.1f, Vector3.up*0.2f);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1, LayerMask.GetMask("Water"))) {
                print("AAA");
            }
        }

    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Lost()
    {
        SetPoleOutCamera();
    }

    void FindFishPole() {
        poleObj = FarmSceneControl.Instance.ARCamera.transform.parent.FindChild("FishPole").gameObject;
    }

    void SetPoleOnCamera() {
        poleObj.transform.SetParent(FarmSceneControl.Instance.ARCamera.transform.parent);
        // The offsets are relative to the camera's parent.
        poleObj.transform.localPosition = initPosition;
        poleObj.transform.localRotation = Quaternion.Euler(initRotation);
        isOnCamera = true;
    }

    void SetPoleOutCamera() {
        // Reparenting under this object returns the pole to the pond pose.
        poleObj.transform.SetParent(transform);
        poleObj.transform.localPosition = initWaterPosition;
        poleObj.transform.localRotation = Quaternion.Euler(initWaterRotation);
        isOnCamera = false;
    }

    public void ShowRealFish() {
        realFishObj.SetActive(true);
        poleAnimator.SetTrigger("smallbend");
    }

    public void HideRealFish() {
        realFishObj.SetActive(false);
        WaveTexture.Instance.HasFishBite = false;
    }
}
