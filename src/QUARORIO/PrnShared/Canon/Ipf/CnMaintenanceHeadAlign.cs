/*
 * Maintenance action for head alignment; its only data of its own is the public Mode field, which
 * chooses the alignment type.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    public class CnMaintenanceHeadAlign : CpActionBase, IcpMaintenance
    {
        public HeadAlignType Mode;
    }
}
