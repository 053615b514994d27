/*
 * Exposes a single lookup of a StandardDetail by its Guid.
 */
using System;

using QUARORIO.CP.Standard;

namespace QUARORIO.CPTypes.System
{
    public interface IColorProcessRequest
    {
        StandardDetail GetStandardDetail(Guid standardDetailID);
    }
}
