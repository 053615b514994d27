/*
 * Redeclares ProcessDefinition with a setter, hiding the read-only base property through new.
 */
using QUARORIO.CPTypes.Classes.JobTicket;

namespace QUARORIO.Caching.Interfaces
{
    public interface IWritebleSourceImageDescription : ISourceImageDescription
    {
        new ProcessDefinition ProcessDefinition { get; set; }
    }
}
