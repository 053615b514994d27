/*
 * Owns the stream writer behind each repair script writer, opened on construction and released by
 * Close, and supplies the comment and blank-line output shared by subclasses.
 */
namespace DbSetup.ScriptEngine.RepairSriptWriters {
  using System.IO;

  using DBValueCompare;

  using DbSetup.XMLDBSetup;

  using QUARORIO;

  internal class SqlScriptWriterBase {
    protected readonly TextWriter TextWriter;

    public SqlScriptWriterBase(string filePath) {
      this.TextWriter = new StreamWriter(filePath);
    }

    public void WriteComment(string comment) {
      string commentLine = string.Format("/* {0} */", comment);
      this.TextWriter.WriteLine(commentLine);
    }

    public void WriteEmptyLine() {
      this.TextWriter.WriteLine(string.Empty);
    }

    public void Close() {
      this.TextWriter.Close();
    }

  }
}
