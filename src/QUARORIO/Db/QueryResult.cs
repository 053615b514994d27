namespace QUARORIO.Db
{
    /// <summary>
    /// The special row counts that IDbModify.Insert, Update and Delete return: -1 when the
    /// statement failed, 0 when it touched no row.
    /// </summary>
    public enum QueryResult
    {
        Error = -1,
        Nothing = 0
    }
}
