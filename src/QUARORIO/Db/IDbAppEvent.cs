/*
 * Reads application events and source names, and clears either all events or those older than a
 * date.
 */
using System;
using QUARORIO.CPTypes.AppEvent;


namespace QUARORIO.Db
{
    public interface IDbAppEvent
    {
        AppEvent[] Get();
        AppEvent Get(Guid id);
        string[] GetAllSources();
        bool ClearAll();
        bool ClearEventsOlderThan(DateTime date);        
    }
}
