using System.Collections.Generic;

namespace ObviVo.Unity.Base.Implementations.Tracking
{
    /// <summary>
    /// Builds tracking events; nothing is sent until Track is called on the event.
    /// </summary>
    public class EvvanorTracking
    {
        public static EvvanorTrackingEvent LevelStart(string level)
        {
            return new EvvanorTrackingEvent("levelStart", level);
        }

        public static EvvanorTrackingEvent LevelComplete(string level)
        {
            return new EvvanorTrackingEvent("levelComplete", level);
        }

        public static EvvanorTrackingEvent LevelFailed(string level)
        {
            return new EvvanorTrackingEvent("levelFailed", level);
        }

        public static EvvanorTrackingEvent TransitionToMenu()
        {
            return new EvvanorTrackingEvent("transitionToMenu", null);
        }
    }

    /// <summary>
    /// One tracking event: a name and, for level events, a "level" parameter.
    /// </summary>
    public class EvvanorTrackingEvent
    {
        private string eventName;
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public EvvanorTrackingEvent(string eventName, string level)
        {
            this.eventName = eventName;
            if (level != null)
            {
                parameters.Add("level", level);
            }
        }

        public void Track()
        {
            Evvanor.Instance.TrackEvent(eventName, parameters);
        }
    }
}
