namespace QUARORIO.PrnShared.Common.Serialization
{
    /// <summary>
    /// Serialization container interface
    /// </summary>
    public interface ISerializationContainer
    {
        /// <summary>
        /// Gets a value indicating whether is empty
        /// </summary>
        bool IsEmpty { get; }
    }
}
