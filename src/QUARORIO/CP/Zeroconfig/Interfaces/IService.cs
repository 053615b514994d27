/*
 * Service identity: name, registration type, reply domain, and a settable TXT record.
 */
namespace QUARORIO.CP.Zeroconfig.Interfaces
{
    public interface IService
    {
        string Name { get; }
        string RegType { get; }
        string ReplyDomain { get; }
        ITxtRecord TxtRecord { get; set; }
    }
}
