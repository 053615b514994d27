using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Log;
using QUARORIO.PrnShared.Canon.Ipf.Ipf3x0S;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;
using MLifter.Generics;
using SCH = QUARORIO.PrnShared.Canon.Ipf.Ipf3x0S.IpfSchedulerDefs;

namespace QUARORIO.PrnShared.Canon.Ipf
{
}
