using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// Conversion runs GenerateDatabase first and then CopyTables into TargetDatabasePath. Dispose
    /// should be called afterwards to release connections even if copying fails.
    /// </summary>
    public interface IDBConverter
    {
        /// <summary>
        /// Copies all tables from the source to the target database
        /// </summary>
        /// <param name="progress">Progress callback</param>
        /// <returns>True if all tables were successfully copied</returns>
        bool CopyTables(Action progress);
        
        /// <summary>
        /// Generates the new target database
        /// </summary>
        /// <param name="progress">Progress callback</param>
        void GenerateDatabase(Action progress);
    
        /// <summary>
        /// Path to the temporarily generated target database
        /// </summary>
        string TargetDatabasePath { get; }

        /// <summary>
        /// Closes all connections and dispose the converter
        /// </summary>
        void Dispose();
    }
}
