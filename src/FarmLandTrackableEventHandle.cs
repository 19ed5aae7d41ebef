/*
 * Handles Vuforia tracking for one image target, whose object name selects the farm state it
 * belongs to. Tracking callbacks toggle the target's child renderers and colliders and record the
 * state. Update turns that record into EventCenter broadcasts: found and per-frame updates go out
 * only while the scene's current farm state matches, and lost goes out when it does not. On the
 * first matching found it instead builds a camera that renders the Water layer into a texture
 * shown on boxTop. Every frame it also passes boxTran's model-view-projection matrix to that
 * material.
 */
using UnityEngine;
using Vuforia;

public class FarmLandTrackableEventHandle : MonoBehaviour, ITrackableEventHandler
{
  
    private TrackableBehaviour mTrackableBehaviour;
    private bool isTracked;
    private bool needInform;
    private GameObject containerObj;
    private FarmState relatedState;

    private Transform plane;
    private Vector3 leftTop;
    private Vector3 leftBottom;
    private Vector3 rightTop;
    private Vector3 rightBottom;

    private RenderTexture renderTex;
    private Camera texCamera;
    public Transform[] cubes;

    private Transform boxTran;
    private Transform boxTop;

    private bool isFirst=true;

    private Vector3 localLeftTop=new Vector3(-0.5f,0,0.5f);
    private Vector3 localLeftBottom = new Vector3(-0.5f, 0, -0.5f);
    private Vector3 localRightTop = new Vector3(0.5f, 0, 0.5f);
    private Vector3 localRightBottom = new Vector3(0.5f, 0, -0.5f);

    private Vector2 topLeftScreen;
    private Vector2 topRightScreen;
    private Vector2 bottomLeftScreen;
    private Vector2 bottomRightScreen;



    void Start()
    {
        // Any name other than the three known targets logs an error and leaves relatedState at the
        // enum's default value.
        if (transform.name == "LandTarget")
        {
            relatedState = FarmState.ARLandState;
        }
        else if (transform.name == "PastureTarget")
        {
            relatedState = FarmState.ARPastureState;
        }
        else if (transform.name == "FishTarget")
        {
            relatedState = FarmState.ARFishState;
        }
        else
        {
            Debug.LogError("Error!!!");
        }
        plane = transform.FindChild("Quad");

        // Both box transforms are read once here, so later changes on landControl are not seen by
        // this handler.
        boxTran = FarmSceneControl.Instance.landControl.boxTran;
        boxTop = FarmSceneControl.Instance.landControl.boxTop;
    }

    void OnEnable()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
       
    }

    void OnDisable()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
        
    }

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Detected, tracked and extended-tracked all count as found; every other status is handled
        // as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }

        else
        {
            OnTrackingLost();
        }
    }

    void OnTrackingFound()
    {
        // Passing true includes components on inactive children.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        isTracked = true;
        // The found event is not sent here; Update sends it once the scene's farm state matches
        // this target.
        needInform = true;

      

    }


    void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        needInform = false;


        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        isTracked = false;

        // Lost is broadcast at once, whatever the current farm state.
        EventCenter.Broadcast(EGameEvent.Event_FarmTrackLost, transform.name);

    }

    private void Update()
    {

        // On the first matching frame the render texture is built and needInform stays set. The
        // found event then goes out on the next frame through the second branch, which clears the
        // flag.
        if (relatedState == FarmSceneControl.Instance.CurFarmState && needInform && isTracked && isFirst)
        {
            CreateRenderTexture();
            isFirst = false;
        }
        else if (relatedState == FarmSceneControl.Instance.CurFarmState && needInform && isTracked && !isFirst)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackFound, transform.name);
            needInform = false;
        }
        
        // Leaving the matching farm state while tracked sends lost and clears isTracked. Found is
        // not sent again until OnTrackingFound runs anew, even if the state switches back.
        if (relatedState != FarmSceneControl.Instance.CurFarmState && isTracked)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackLost, transform.name);
            isTracked = false;
            
        }

        if (isTracked)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackUpdate, transform.name, transform.position, transform.rotation);
        }

        if (boxTran != null)
        {
            // The flag false asks for the projection used when drawing to the screen rather than
            // into a texture. The product P * V * M applies the model matrix first, then view,
            // then projection, and the order cannot be swapped.
            Matrix4x4 P = GL.GetGPUProjectionMatrix(FarmSceneControl.Instance.ARCamera.projectionMatrix, false);
            Matrix4x4 V = FarmSceneControl.Instance.ARCamera.worldToCameraMatrix;
            // Reading material gives the renderer its own material instance, so these values reach
            // only boxTop.
            boxTop.GetComponent<Renderer>().material.SetFloat("_xScale", 1f);
            boxTop.GetComponent<Renderer>().material.SetFloat("_yScale", 1f);
            Matrix4x4 M = boxTran.localToWorldMatrix;
            Matrix4x4 MVP = P * V * M;
            boxTop.GetComponent<Renderer>().material.SetMatrix("_MATRIX_MVP", MVP);
        }
      

       

    }

    void OnDestroy()
    {
        // The camera and texture created in CreateRenderTexture are owned here and released with
        // this component.
        if (texCamera != null) Destroy(texCamera.gameObject);
        Destroy(renderTex);
    }

    private bool CheckInScreen()
    {
        // The four corners of a unit square in the target's local XZ plane, centred on its origin,
        // are moved to world space and then projected to screen pixels.
        leftTop = transform.TransformPoint(localLeftTop);
        leftBottom = transform.TransformPoint(localLeftBottom);
        rightTop = transform.TransformPoint(localRightTop);
        rightBottom = transform.TransformPoint(localRightBottom);


        topLeftScreen = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(leftTop);
        topRightScreen = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(rightTop);
        bottomLeftScreen = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(leftBottom);
        bottomRightScreen = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(rightBottom);

        if (IsInScreen(topLeftScreen) && IsInScreen(topRightScreen) &&IsInScreen(bottomLeftScreen) && IsInScreen(bottomRightScreen))
        {
            return true;
        }
        Debug.Log("false");
        return false;
    }

    private bool IsInScreen(Vector2 pos)
    {
        // Bounds are exclusive: a point exactly on an edge, such as x = 0, counts as off screen.
        if (pos.x>0 && pos.x <Screen.width && pos.y>0 && pos.y<Screen.height)
        {
            return true;
        }
        return false;
    }


    public void CreateRenderTexture()
    {
        GameObject obj = new GameObject("TextureCamera");
        // Parented with zero offset and given the same field of view, the texture camera sees what
        // the AR camera sees. Its culling mask keeps only the Water layer.
        obj.transform.SetParent(FarmSceneControl.Instance.ARCamera.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        texCamera = obj.AddComponent<Camera>();
        texCamera.fieldOfView= FarmSceneControl.Instance.ARCamera.fieldOfView;
        texCamera.clearFlags =CameraClearFlags.SolidColor;
        texCamera.farClipPlane = 2000;
        texCamera.nearClipPlane = 0.05f;
        texCamera.cullingMask = LayerMask.GetMask("Water");

        // A 1920 by 1080 target with no depth buffer.
        renderTex =new RenderTexture(1920, 1080, 0);
      
        texCamera.targetTexture = renderTex;

        boxTop.GetComponent<Renderer>().material.mainTexture = renderTex;
    }

    private void SetTexture()
    {
        

        // Repeats the per-frame matrix work of Update together with assigning the render texture.
        boxTop.GetComponent<Renderer>().material.mainTexture = renderTex;
        Matrix4x4 P = GL.GetGPUProjectionMatrix(FarmSceneControl.Instance.ARCamera.projectionMatrix, false);
        Matrix4x4 V = FarmSceneControl.Instance.ARCamera.worldToCameraMatrix;
        boxTop.GetComponent<Renderer>().material.SetFloat("_xScale", 1f);
        boxTop.GetComponent<Renderer>().material.SetFloat("_yScale", 1f);
        Matrix4x4 M = boxTran.localToWorldMatrix;
        Matrix4x4 MVP = P * V * M;
        boxTop.GetComponent<Renderer>().material.SetMatrix("_MATRIX_MVP", MVP);

       
    }

  
}
