/*
 * Handles Vuforia tracking for one image target, mapping its object name to a farm state. Tracking
 * callbacks toggle the target's child renderers and colliders and record whether it is tracked.
 * Update turns that record into EventCenter found, lost and per-frame update broadcasts. Found and
 * update are sent only while the scene's current farm state matches.
 */
using UnityEngine;
using Vuforia;

public class FarmSceneTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
  
    private TrackableBehaviour mTrackableBehaviour;
    private bool isTracked;
    private bool needInform;
    private GameObject containerObj;
    private FarmState relatedState;
   

    void Start()
    {
        // An unknown target name logs an error and leaves relatedState at the enum's default.
        if (transform.name == "LandTarget")
        {
            relatedState = FarmState.ARLandState;
        }
        else if (transform.name == "PastureTarget")
        {
            relatedState = FarmState.ARPastureState;
        }
        else if(transform.name=="FishTarget")
        {
            relatedState = FarmState.ARFishState;
        }
        else
        {
            Debug.LogError("Error!!!");
        }
    }

    /// <summary>
    /// Registering on enable and unregistering on disable means tracking callbacks arrive only
    /// while this component is enabled.
    /// </summary>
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
        // Only detected, tracked and extended-tracked count as found.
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
        // needInform defers the found event to Update, which waits until the farm state matches.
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

        // Unlike found, lost is broadcast straight away, whatever the farm state.
        EventCenter.Broadcast(EGameEvent.Event_FarmTrackLost,transform.name);
      
    }

    private void Update()
    {
        
        // The found event is sent once per found callback, because needInform is cleared right
        // after broadcasting.
        if (relatedState == FarmSceneControl.Instance.CurFarmState && needInform && isTracked)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackFound, transform.name);
            needInform = false;
        }
        
        // A state change away from this target's state ends tracking here. Found comes again only
        // after Vuforia reports the target found anew.
        if (relatedState != FarmSceneControl.Instance.CurFarmState && isTracked)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackLost, transform.name);
            isTracked = false;
            
        }

        if(isTracked)
        {
            // Broadcast every frame while tracked, so listeners can follow the target's pose.
            EventCenter.Broadcast(EGameEvent.Event_FarmTrackUpdate, transform.name, transform.position, transform.rotation);
        }

       

    }

    
}
