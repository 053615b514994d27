using System;

namespace QUARORIO.BasicTypes.Interfaces
{
    /// <summary>
    /// The action table shared by the program and the print service: rows by id, each column holding
    /// a serialized object, synchronised with the database on request.
    /// </summary>
    public interface IDbClientServerActions
    {
        void Initialize(string[] updatableColumns);

        bool Update(Guid id, object source, string columnName);

        void Create(Guid id, object source, string columnName);

        bool Delete(Guid id);

        object Load(Guid id, string columnName);

        void SyncToDb();

        bool SyncFromDb(Guid[] restrictToIds);

        Guid[] GetDbChangedIDs();

        Guid[] GetDbAddedIDs();

        void AcceptDbChangesForId(Guid id);

        EssentialJobInfo GetEssentialJobInfo(Guid jobId);
    }
}
