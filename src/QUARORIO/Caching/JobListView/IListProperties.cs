/*
 * Lets list views read column values by an ID string; IListHeader adds header status, message and
 * progress.
 */
namespace QUARORIO.Caching.JobListView
{
    public interface IListProperties
    {
        string GetColumnValue(string columnID);
    }

    public interface IListHeader : IListProperties
    {
        int HeaderStatus { get; }
        string HeaderMessage { get; }
        int HeaderProgress { get; }
    }
}
