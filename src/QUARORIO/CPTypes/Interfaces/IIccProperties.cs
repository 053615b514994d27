namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// The ICC profile settings of a standard, as built by the wrapper factory from XML.
    /// </summary>
    public interface IIccProperties
    {
    }
}
