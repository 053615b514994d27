/*
 * Writes SQLite repair statements into the file the base class opens, each insert, update or
 * delete as its own line followed by a GO line.
 */
namespace DbSetup.ScriptEngine.RepairSriptWriters {
  using System;

  using DBValueCompare;

  using DbSetup.XMLDBSetup;

  using QUARORIO;

  internal class SQLiteScriptWriter : SqlScriptWriterBase, ISqlScriptWriter {
    public SQLiteScriptWriter(string filePath)
      : base(filePath) {
    }

    /// <summary>
    /// Header, footer and print lines are no-ops here, so the output holds only statements,
    /// comments and blank lines.
    /// </summary>
    public void WriteHeader() {
    }

    public void WriteFooter() {
    }

    public void WritePrintLine(string printLine) {
    }

    public void WriteInsertStatement(Guid id, string tableName, string insertStatement) {
      this.TextWriter.WriteLine(insertStatement);
      this.TextWriter.WriteLine("GO");
    }

    public void WriteUpdateStatement(string updateStatement) {
      this.TextWriter.WriteLine(updateStatement);
      this.TextWriter.WriteLine("GO");
    }

    public void WriteDeleteStatement(string deleteStatment) {
      this.TextWriter.WriteLine(deleteStatment);
      this.TextWriter.WriteLine("GO");
    }

  }
}
