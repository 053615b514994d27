/*
 * Declares string reads and writes addressed by an id and a key, each reporting an
 * IQuarorioResult.
 */
using System;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.System
{
    public interface IInfoTablePool
    {
        IQuarorioResult Init();
        IQuarorioResult ReadInfo(String id, String key, out String valueStr);
        IQuarorioResult WriteInfo(String id, String key, String valueStr);
    }
}
