/*
 * Tracks the AR camera's height and treats it as the distance to the water. At 3 or less the pole
 * is activated and follows the camera; at 3 or more it is deactivated. While active, the pole
 * sways with the camera's sideways motion.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishPoleControl : MonoBehaviour {
    public static FishPoleControl Instance;

    private Animator poleAnimator;

    private Transform poleTran;

    /// <summary>
    /// The camera-relative and water poses and angleToWater are never read in the code shown.
    /// </summary>
    private Vector3 poleInitCameraPosition = new Vector3(0.2f, -0.35f, 0.7f);
    private Vector3 poleInitCameraRotate = new Vector3(340f, 0, 0);

    private Vector3 poleInitWaterPosition;
    private Vector3 poleInitWaterRotate;

    private float maxDistance = 3;

    private bool isOnCamera = false;

    private float distanceToWater;
    private float curDistance;
    private float angleToWater;

    private Vector3 lastCameraPosition;
    private Vector3 curCameraPosition;

    public Text distanceText;

    void Awake(){
        Instance = this;
        poleTran = transform.FindChild("Pole");
        poleAnimator = poleTran.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        lastCameraPosition = curCameraPosition;
        curCameraPosition = NewFarmSceneControl.Instance.ARCamera.transform.position;
        // Only the camera's world y is used as the distance, and it is printed to distanceText
        // every frame.
        curDistance = curCameraPosition.y;
        distanceText.text = curDistance.ToString(); 

        if (!isOnCamera){
            // Both thresholds are maxDistance, so at exactly 3 the pole is attached on one frame
            // and switches back to the water on the next.
            if (curDistance <= maxDistance){
                SetParentARCamera();
            }
        }
        else{
            // The sideways camera movement this frame, times 15 and clamped to ±10 degrees,
            // becomes the pole's roll. Example: moving 0.4 right gives 6°, and 1.0 right clamps to
            // 10°.
            float pt = Vector3.Dot(curCameraPosition - lastCameraPosition, Vector3.right) * 15;
            pt = Mathf.Clamp(pt, -10, 10);
            poleTran.localRotation = Quaternion.Euler(0, 170, pt);
            // The Slerp then eases that roll slightly toward level by deltaTime within the same
            // frame.
            poleTran.localRotation = Quaternion.Slerp(poleTran.localRotation, Quaternion.Euler(0, 170, 0), Time.deltaTime);

            if (curDistance >= maxDistance){
                SetParentWater();
            }
        }
    }

    public void SetParentARCamera(){
        isOnCamera = true;
        this.gameObject.SetActive(true);
    }

    public void SetParentWater(){
        isOnCamera = false;
        this.gameObject.SetActive(false);
    }
}
