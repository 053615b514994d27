using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.CP.Printer;
using FileIO = System.IO.File;

namespace QUARORIO.PrnShared.Canon.Ipf
{
}
