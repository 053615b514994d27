/*
 * Lists the purposes a print job can have; the fixed Guid attribute gives the enum a stable COM
 * identity, and the values run from zero in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes
{
    [Guid("4FDAF1CB-00A0-4216-80FF-7D495AEB8CC3")]
    public enum PrintJobPurpose
    {
        Regular,
        Calibration,
        Cut,
        PaperFeedAdjustment,
        CalibrationCheck,
        Standard,
        JobTypeA,
        SideChannel,
        PreLin,
        Proof,
        Printing,
        Overprint,
        PJP_DEFAULT,
        VirtualProof,
        undefined,
    }
}
