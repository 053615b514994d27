namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// The MXN (multi-colour) profile settings of a standard.
    /// </summary>
    public interface IMxnProperties
    {
    }
}
