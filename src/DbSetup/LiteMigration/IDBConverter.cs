/*
 * Contract for a converter that generates a target database and copies tables, with progress
 * callbacks.
 */
using System;

namespace DbSetup.LiteMigration
{
    public interface IDBConverter
    {
        bool CopyTables(Action progress);
        void GenerateDatabase(Action progress);
        string TargetDatabasePath { get; }
        void Dispose();
    }
}
