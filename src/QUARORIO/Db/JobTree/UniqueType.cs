namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// The kinds of unique numbers drawn with JobDbUtil.GetNextUniqueID; each value is the number
    /// of digits the number is given (serial numbers are 4 digits wide, as those of new jobs).
    /// </summary>
    public enum UniqueType
    {
        SerialNumber = 4
    }
}
