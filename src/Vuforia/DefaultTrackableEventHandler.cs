/*
 * Links a Vuforia target to the tank flow. It registers with the TrackableBehaviour and treats
 * DETECTED, TRACKED and EXTENDED_TRACKED as found and every other status as lost. Found is ignored
 * until delay is set by the one-second coroutine, and while TankManager.GoFind is set. When
 * CanFind is true, a found target sets GoFind and asks ARTarget to validate; lost re-arms CanFind,
 * hides the child model and MessGO, and shows the scan image. OnEnd clears GoFind so that targets
 * can be found again.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour, 
                                                ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;
        /// <summary>
        /// Starts at its inspector value and becomes true on every OnTrackingLost, so a target
        /// validates at most once per loss.
        /// </summary>
        public bool CanFind;

        public bool delay;
        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS
        
        void Start()
        {
            // WaitForSeconds counts scaled time, so at a timeScale of 0.2 the delay takes five
            // real seconds.
            StartCoroutine(delays());
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        System.Collections.IEnumerator delays()
        {
            yield return new WaitForSeconds(1);
            delay = true;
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
            // GoFind lives on TankManager and is shared by every handler, so only one target can
            // be validating at a time.
            if (TankManager.instance.GoFind)
            {
                return;
            }

            if (!delay)
            {
                return;
            }

            if (CanFind)
            {
                Debug.Log("                11111111111111111111");
                // Cleared before ValidationModel, so repeated found events do not validate again
                // until the target is lost.
                CanFind = false;
                TankManager.instance.GoFind = true;
                GetComponent<ARTarget>().ValidationModel();
            }

            // Runs whether or not validation started. It needs a Parent_Effect with a modelDeal
            // somewhere in the children.
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                GetComponentInChildren<Parent_Effect>().modelDeal.ResectModel();
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " Find");
        }

        /// <summary>
        /// With Creat false the lost handling is skipped. Both paths clear GoFind, and the final
        /// call leaves the scan image hidden even though OnTrackingLost showed it.
        /// </summary>
        public void OnEnd(bool Creat = true)
        {
            Debug.Log("已经变成黑坦克");
            if (Creat)
            {
                OnTrackingLost();
            }
            TankManager.instance.GoFind = false;
            ARUI.instance.SetScanImageShow(false);
        }

        public void OnTrackingLost()
        {
            CanFind = true;

            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }

            // Both singletons are null-checked because either panel may be absent from the scene.
            if (EnterPanel.instance != null)
            {
                EnterPanel.instance.MessGO.SetActive(false);
            }

            if (ARUI.instance != null)
            {
                ARUI.instance.SetScanImageShow(true);
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
