/*
 * Vuforia handler for the fishing image target. Tracking found enables every renderer and collider
 * beneath it and marks a pending notice. Tracking lost disables them and, when the farm is in the
 * fishing state, tells FarmFishControl. Update delivers the pending found notice once the farm is
 * in ARFishState, and broadcasts the target's pose every frame while tracked.
 */
using UnityEngine;

namespace Vuforia {
    public class FishTrackedEventHandler : MonoBehaviour, ITrackableEventHandler {
        private TrackableBehaviour mTrackableBehaviour;

        private bool isTracked = false;
        /// <summary>
        /// needInform holds a found event until the farm is in the fishing state, so the notice is
        /// sent once per detection.
        /// </summary>
        private bool needInform = false;

        private FarmState relatedState = FarmState.ARFishState;

        void Start() {

            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour) {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        public void OnTrackableStateChanged(
            TrackableBehaviour.Status previousStatus,
            TrackableBehaviour.Status newStatus) {
            // DETECTED, TRACKED and EXTENDED_TRACKED all count as found; any other status counts
            // as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
                OnTrackingFound();
            }
            else {
                OnTrackingLost();
            }
        }

        private void OnTrackingFound() {
            // The true argument includes inactive children, so their renderers and colliders are
            // enabled too.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents) {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents) {
                component.enabled = true;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

            isTracked = true;
            needInform = true;
        }

        private void OnTrackingLost() {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents) {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents) {
                component.enabled = false;
            }

            isTracked = false;
            needInform = false;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

            // Visuals are hidden whatever the farm state, but only the fishing state hears about
            // the loss.
            if (FarmSceneControl.Instance.CurFarmState != relatedState){
                return;
            }

            FarmFishControl.Instance.HandleTrackLost();
        }

        void Update(){
            // If tracking is found before the farm enters ARFishState, the notice waits here and
            // fires on the first frame both hold.
            if (relatedState == FarmSceneControl.Instance.CurFarmState && isTracked && needInform){
                FarmFishControl.Instance.HandleTrackFound();
                EventCenter.Broadcast(EGameEvent.Event_FarmTrackFound, transform.name);
                needInform = false;
            }

            // Sends the name, world position and rotation every tracked frame, whatever the farm
            // state.
            if (isTracked){
                EventCenter.Broadcast(EGameEvent.Event_FarmTrackUpdate
                , transform.name
                , transform.position
                , transform.rotation);
            }
        }
    }
}
