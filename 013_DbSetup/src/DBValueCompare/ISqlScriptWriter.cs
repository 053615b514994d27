using System;

namespace DBValueCompare
{
    /// <summary>
    /// Writes a repair script: comments and empty lines, a header and footer, print lines, and the
    /// insert, update and delete statements, until Close releases the file.
    /// </summary>
    public interface ISqlScriptWriter
    {
        void WriteHeader();
        void WriteFooter();
        void WriteComment(string comment);
        void WriteEmptyLine();
        void WritePrintLine(string printLine);
        void WriteInsertStatement(Guid id, string tableName, string insertStatement);
        void WriteUpdateStatement(string updateStatement);
        void WriteDeleteStatement(string deleteStatment);
        void Close();
    }
}
