namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// A client that reaches the cloud with the credentials of the signed-in program, such as the
    /// storage clients and the cloud service itself.
    /// </summary>
    public interface IAmazonAuthClient
    {
    }
}
