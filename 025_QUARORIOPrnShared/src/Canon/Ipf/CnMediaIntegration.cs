using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Ipf.Ipf3x0S;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using CP;
using QUARORIO.CP.Printer;
using FileIO = System.IO.File;

namespace QUARORIO.PrnShared.Canon.Ipf
{
}
