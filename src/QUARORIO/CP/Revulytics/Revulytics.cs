using System;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Revulytics
{
    /// <summary>
    /// Usage tracking of the program. Events are tracked only while tracking runs, which it does
    /// once the system is known and the user has allowed analytics (IsAnalyticsEnabled of the
    /// system defaults). No usage analytics service is connected here, so tracked events go to
    /// the program's log.
    /// </summary>
    public class Revulytics : IRevulytics
    {
        private ICPSystem _system;
        private bool _tracking;

        public bool Init(ICPSystem system)
        {
            _system = system;
            return StartTracking();
        }

        public bool StartTracking()
        {
            _tracking = _system != null && _system.SystemDefaults != null && _system.SystemDefaults.IsAnalyticsEnabled;
            return _tracking;
        }

        public void StopTracking()
        {
            _tracking = false;
        }

        public bool TrackEvent(EventGroup group, EventName eventName)
        {
            return Track(group + "." + eventName, string.Empty);
        }

        public bool TrackEvent(EventGroup group, EventName eventName, object obj)
        {
            return Track(group + "." + eventName, obj != null ? obj.ToString() : string.Empty);
        }

        public bool TrackEvent(EventGroup group, EventName eventName, string xml)
        {
            return Track(group + "." + eventName, xml);
        }

        public bool TrackException(string eventInfo, Exception ex)
        {
            return Track(eventInfo, ex != null ? ex.ToString() : string.Empty);
        }

        private bool Track(string name, string data)
        {
            if (!_tracking)
            {
                return false;
            }

            global::BasicTools.Logging.Logging.Log("Usage event " + name + (string.IsNullOrEmpty(data) ? string.Empty : ": " + data));
            return true;
        }
    }
}
