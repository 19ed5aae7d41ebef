/*
 * Simulates one pond fish as a small state machine kept in curFishState, which Update reads each
 * frame. While idle the fish wanders and steers away from obstacles. While escaping it speeds away
 * until it is far enough out, then goes idle again. While trying to eat it swims toward the hook
 * it was given. The trigger callbacks and EnterEscape switch states from outside. On reaching the
 * hook it reports a bite to FarmFishControl and deactivates itself, and a coroutine hosted on
 * EngineDriver later restores its starting pose and sends it fleeing from the origin.
 */
using UnityEngine;
using System.Collections;

public class FishItem : MonoBehaviour {
    private WaveTexture parentWater;
    public float speed;
    private bool isSwim = false;

    private Vector3 targetIdlePos;
    private Vector3 targetEscapePos;
    private float escapeSpeed;

    /// <summary>
    /// Selects the Update branch: idle and escape share the movement and heading code, and
    /// try-to-eat has its own steering toward targetHook.
    /// </summary>
    private FishState curFishState;

    private FishAnimation fishAnim;

    /// <summary>
    /// initPos and initRot are the local pose captured in Awake; each revival after Sleep puts the
    /// fish back here.
    /// </summary>
    private Vector3 initPos;
    private Vector3 initRot;
    /// <summary>
    /// A positive sleepTime means the fish is waiting to reappear; Sleep sets it to 3–10 seconds.
    /// </summary>
    private float sleepTime;

    private bool fishIdleState;
    private float idleTime;

    /// <summary>
    /// Constant acceleration applied while escaping, set by EnterEscape with length 10 (zero if the
    /// fish sits exactly on dangerPos).
    /// </summary>
    private Vector3 escapeForce;

    private Transform targetHook;

    /// <summary>
    /// Length of each obstacle probe ray and the reference distance for the avoidance strength.
    /// </summary>
    private float spinLength = 2f;

    public Vector3 velocity = Vector3.zero;


    // -------------------------------------------------
    // Initialization
    // -------------------------------------------------
    void Awake() {
        // Captured in Awake, before Start or any state logic moves the fish, so the pose restored
        // later is the editor-placed one.
        initPos = this.transform.localPosition;
        initRot = this.transform.localRotation.eulerAngles;
    }

    void Start() {
         fishAnim = transform.FindChild("Fish").GetComponent<FishAnimation>();
         EnterIdle();
    }

    // -------------------------------------------------
    // Every Frame
    // -------------------------------------------------
    void Update() {
        // Counts down the sleep delay and restores the pose and active flag when it runs out;
        // FishLiveAgain performs the same reset.
        if (sleepTime > 0){
            sleepTime -= Time.deltaTime;

            if (sleepTime > 0){
                return;
            }
            else{
                sleepTime = 0;
                this.transform.localPosition = initPos;
                this.transform.localRotation = Quaternion.Euler(initRot);
                this.gameObject.SetActive(true);
            }
        }

        if (curFishState == FishState.eIdle || curFishState == FishState.eEscape){
            if (curFishState == FishState.eIdle){
                idleTime += Time.deltaTime;

                // EnterIdle seeds idleTime with a random 0–2 s, so the first re-roll of the idle
                // behavior comes after 0–2 s, and later ones about every 2 s.
                if (idleTime > 2){
                    SetIdleState();
                }

                if (fishAnim != null){
                    Vector3 force = Vector3.zero;

                    Vector3 p = transform.position;
                    Debug.DrawLine(p, p + spinLength * transform.forward, Color.green);
                    Debug.DrawLine(p, p + spinLength * (transform.forward - transform.right), Color.green);
                    Debug.DrawLine(p, p + spinLength * (transform.forward + transform.right), Color.green);

                    RaycastHit hitForward;
                    // Three probes (ahead, ahead-left, ahead-right) against layer 9 only. Each hit
                    // adds the surface normal scaled by how far the hit falls inside the probe
                    // length. Example: a wall 0.5 away ahead adds (2 − 0.5) = 1.5 × normal, so
                    // closer walls push harder.
                    if (Physics.Raycast(p, transform.forward, out hitForward, spinLength, 1 << 9)){
                            float distance = spinLength - (p - hitForward.point).magnitude;
                            force += distance * hitForward.normal;
                    }

                    RaycastHit hitForwardLeft;
                    if (Physics.Raycast(p, transform.forward - transform.right, out hitForwardLeft, spinLength, 1 << 9)){
                            float distance = spinLength - (p - hitForwardLeft.point).magnitude;
                            force += distance * hitForwardLeft.normal;
                    }

                    RaycastHit hitForwardRight;
                    if (Physics.Raycast(p, transform.forward + transform.right, out hitForwardRight, spinLength, 1 << 9)){
                            float distance = spinLength - (p - hitForwardRight.point).magnitude;
                            force += distance * hitForwardRight.normal;
                    }

                    // The summed push is scaled by 5 and integrated into velocity, so the fish
                    // curves away gradually rather than bouncing.
                    Vector3 avoidForce = force * 5;
                    velocity += avoidForce * Time.deltaTime;
                    transform.position += velocity * Time.deltaTime;
                }
                else{
                    velocity = Vector3.zero;
                    fishAnim.SetSwingSpeed(1);
                }
            }

            if (curFishState == FishState.eEscape){
                velocity += escapeForce * Time.deltaTime;
                transform.position += velocity * Time.deltaTime;

                // Escape ends once the fish is 8 or more units from the world origin; EnterIdle
                // then cuts the velocity to a tenth.
                if (Vector3.Magnitude(transform.position) >= 8){
                    EnterIdle();
                }
            }

            // The heading turns toward velocity at rate 5·deltaTime, with y zeroed so the fish
            // stays level. Very small speeds are skipped to avoid jitter.
            if (velocity.magnitude > 0.01f){
                Vector3 newForward = Vector3.Slerp(transform.forward, velocity, Time.deltaTime * 5);
                newForward.y = 0;
                transform.forward = newForward;
            }
        }
        else if (curFishState == FishState.eTryToEat){
            // Try-to-eat waits until a trigger callback has set targetHook.
            if (targetHook == null){
                return;
            }

            // The hook position is flattened to y = 0, so the fish chases the point under the hook
            // rather than the hook itself.
            Vector3 targetHookPos = targetHook.position;
            targetHookPos.y = 0;

            transform.forward = Vector3.Slerp(transform.forward, targetHookPos - transform.position, Time.deltaTime);

            // Moves at 1 unit per second toward the hook until within 1 unit.
            if (Vector3.Distance(targetHookPos, transform.position) > 1){
                transform.position = transform.position + (targetHookPos - transform.position).normalized * 1 * Time.deltaTime;
            }
            else{
                // Only the first fish to arrive while no bite is pending claims the bite; a later
                // fish keeps hovering in try-to-eat.
                if (!FarmFishControl.Instance.HasBite){
                    FarmFishControl.Instance.SetHasFishBite();
                    Sleep();
                }
            }
        }
    }

    void OnTriggerEnter(Collider collider) {
        // No fish reacts while the pole is out of the water or while it is escaping; otherwise
        // only an idle fish that meets a collider named "Hook" while no bite is pending starts
        // chasing it.
        if (FarmFishControl.Instance.CurPoleState == PoleState.eOutWater || curFishState == FishState.eEscape){
            return;
        }

        if (collider != null){
            if (collider.name == "Hook" && curFishState == FishState.eIdle && !FarmFishControl.Instance.HasBite){
                targetHook = collider.transform;
                EnterTryToEat();
            }
        }
    }

    /// <summary>
    /// Repeats the enter check every physics step, so a fish already overlapping the hook still
    /// reacts once the pole goes in or the pending bite clears.
    /// </summary>
    void OnTriggerStay(Collider collider){
        if (FarmFishControl.Instance.CurPoleState == PoleState.eOutWater || curFishState == FishState.eEscape){
            return;
        }

        if (collider != null) {
            if (collider.name == "Hook" && curFishState == FishState.eIdle && !FarmFishControl.Instance.HasBite){
                targetHook = collider.transform;
                EnterTryToEat();
            }
        }
    }

    void EnterIdle(){
        // Each call clears the hook and re-rolls idleTime.
        idleTime = Random.Range(0, 2.0f);
        targetHook = null;

        // The state only changes when coming from escape or eNull; otherwise curFishState is left
        // as it is.
        if (curFishState == FishState.eEscape || curFishState == FishState.eNull){
            curFishState = FishState.eIdle;
            velocity /= 10;
        }
    }

    void SetIdleState(){
        idleTime = 0;
        // About a 70% chance to swim with a random horizontal velocity, each component in [−2, 2],
        // at swing speed 2; otherwise the fish stops at swing speed 1.
        fishIdleState = Random.value >= 0.3f;
        if (fishIdleState){
            velocity = GetRandomVelocity();
            fishAnim.SetSwingSpeed(2);
        }
        else{
            velocity = Vector3.zero;
            fishAnim.SetSwingSpeed(1);
        }
    }

    public void EnterEscape(Vector3 dangerPos){
        targetHook = null;

        curFishState = FishState.eEscape;
        // Builds a normalized horizontal vector from the differences between the local position
        // and dangerPos, then scales it to length 10. The y component is zero, so the escape stays
        // in the horizontal plane.
        escapeForce = new Vector3(transform.localPosition.x - dangerPos.x, 0, transform.localPosition.y - dangerPos.y).normalized * 10;
        fishAnim.SetSwingSpeed(3);
    }

    Vector3 GetRandomVelocity(){
        float x = Random.Range(-2f, 2f);
        float z = Random.Range(-2f, 2f);

        return new Vector3(x, 0, z);
    }

    public void EnterTryToEat(){
        Debug.Log("Enter TryToEat!!!");
        curFishState = FishState.eTryToEat;
    }

    public void Sleep(){
        this.gameObject.SetActive(false);
        sleepTime = Random.Range(3f, 10f);

        // Because this object is now inactive, its own Update and coroutines no longer run, so the
        // revival coroutine is started on EngineDriver instead.
        EngineDriver.Instance.StartCoroutine(FishLiveAgain(sleepTime));
    }

    IEnumerator FishLiveAgain(float sleepTime){
        yield return new WaitForSeconds(sleepTime);

        // Revives only while the scene's fish control object is still present. After the reset the
        // fish escapes from the origin, which carries it out to the 8-unit radius before it goes
        // idle.
        if (NewFarmSceneControl.Instance.fishControl.gameObject != null){
            this.sleepTime = 0;
            this.transform.localPosition = initPos;
            this.transform.localRotation = Quaternion.Euler(initRot);
            this.gameObject.SetActive(true);
            EnterEscape(Vector3.zero);
        }
    }
}
