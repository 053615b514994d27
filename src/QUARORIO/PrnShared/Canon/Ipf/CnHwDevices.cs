using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf
{
}
