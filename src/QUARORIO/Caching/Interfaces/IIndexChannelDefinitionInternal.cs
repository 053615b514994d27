/*
 * Holds a settable index channel definition and is validated under the Strip update base.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.Caching.Interfaces
{
    [ValidationBase(Base = UpdateBase.Strip)]
    public interface IIndexChannelDefinitionInternal
    {     
        IIndexChannelDefinition IndexChannel { get; set; }
    }
}
