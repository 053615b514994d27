/*
 * Declares usage tracking that is set up from a system object, started and stopped, and records
 * grouped named events (optionally with an object or XML) and exceptions.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Revulytics
{
    public interface IRevulytics
    {
        bool Init(ICPSystem system);
        bool StartTracking();
        void StopTracking();
        bool TrackEvent(EventGroup group, EventName eventName);
        bool TrackEvent(EventGroup group, EventName eventName, object obj);
        bool TrackEvent(EventGroup group, EventName eventName, string xml);
        bool TrackException(string eventInfo, Exception ex);
    }
}
