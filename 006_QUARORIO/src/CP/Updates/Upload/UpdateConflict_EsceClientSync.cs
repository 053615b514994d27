using QUARORIO.CPTypes.Updates.EditStructures;
using QUARORIO.CPTypes.Updates.Upload;

namespace QUARORIO.CP.Updates.Upload
{
}
