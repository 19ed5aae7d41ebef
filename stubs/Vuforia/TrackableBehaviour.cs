// Stand-in for Vuforia's trackables: a target's tracking status and the handlers told when it changes.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        string trackableName;
        public string TrackableName { get { return trackableName ?? name; } set { trackableName = value; } }
        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }
        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return handlers.Remove(handler); }

        // Stand-in hook for the start: the camera found or lost this target; handlers hear of a change.
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            if (previous == status) return;
            CurrentStatus = status;
            foreach (var handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public abstract class VuMarkAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }
}
