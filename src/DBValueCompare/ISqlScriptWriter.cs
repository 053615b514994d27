namespace DBValueCompare
{
    /// <summary>
    /// Writer of a repair script for one engine (SQLiteScriptWriter, SqlCompactScriptWriter), as the
    /// engine accessors hand it out.
    /// </summary>
    public interface ISqlScriptWriter
    {
    }
}
