namespace QUARORIO.CPTypes.Cutting
{
    /// <summary>
    /// implements interface to combine cutting infos to one layer - bleeds, crossmarks and so on
    /// </summary>
    public interface ICuttingPathCombiner
    {
        /// <summary>
        /// Both input and output are XML passed as plain strings.
        /// </summary>
        string CombinePaths(string inXml);
    }
}
