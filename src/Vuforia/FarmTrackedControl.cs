/*
 * Ties the farm land object to this image target and reacts as Vuforia reports the target found or
 * lost. Awake moves the land object from NewFarmSceneControl under this transform at zero local
 * offset and deactivates it. Start registers for tracking events and keeps re-requesting
 * continuous autofocus. On each state change, every child renderer and collider is enabled or
 * disabled, and LandControl's Show or Hide runs only while the farm state is ARLandState.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class FarmTrackedControl : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES

        private GameObject farmObj;
        private LandControl landControl;
        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Awake()
        {
            // Awake needs NewFarmSceneControl.Instance to exist with landObj and landControl
            // already set.
            farmObj = NewFarmSceneControl.Instance.landObj;
            farmObj.transform.SetParent(transform);
            farmObj.transform.localPosition = Vector3.zero;
            farmObj.transform.localRotation = Quaternion.identity;
            farmObj.SetActive(false);
            landControl = NewFarmSceneControl.Instance.landControl;
        }
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
            // Autofocus is first requested after one second and then again every ten seconds.
            InvokeRepeating("SetCameraFocus", 1, 10);
        }
        void SetCameraFocus()
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS

        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                        TrackableBehaviour.Status previousStatus,
                        TrackableBehaviour.Status newStatus)
        {
            // DETECTED, TRACKED and EXTENDED_TRACKED count as visible, and any other status is
            // handled as lost.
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

        #endregion // PUBLIC_METHODS




        #region PRIVATE_METHODS
        private void OnTrackingFound()
        {
            // Passing true includes inactive children, so components under the deactivated land
            // object are switched as well.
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
            // Renderers and colliders are switched in every state, but the land is shown only in
            // ARLandState.
            if (NewFarmSceneControl.Instance.CurFarmState != FarmState.ARLandState) return;
            landControl.Show();
        }


        /// <summary>
        /// This mirrors OnTrackingFound by disabling every child renderer and collider, inactive
        /// ones included.
        /// </summary>
        private void OnTrackingLost()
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

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
            // Outside ARLandState the land is not hidden here, only its renderers and colliders
            // are disabled.
            if (NewFarmSceneControl.Instance.CurFarmState != FarmState.ARLandState) return;
            landControl.Hide();
        }

        #endregion // PRIVATE_METHODS
    }
}
