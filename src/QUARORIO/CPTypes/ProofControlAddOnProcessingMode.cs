/*
 * Processing mode for a proof control add-on, marked with a COM Guid; only Always, Never and
 * IfVerificationPassed carry localized labels. Values follow declaration order, so Always is 0 and
 * DevicePriority is 14.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  [Guid("3A51A437-A4F8-42e5-BF97-426A7A03EB8F")]
  public enum ProofControlAddOnProcessingMode
  {
    [QUARORIOLabel("Always", SearchValue = "ProofControlAddOnProcessingMode_Always", ResourceType = typeof(Properties.Resources))]
    Always,

    [QUARORIOLabel("Never", SearchValue = "ProofControlAddOnProcessingMode_Never", ResourceType = typeof(Properties.Resources))]
    Never,

    [QUARORIOLabel("Only if Verification Passed", SearchValue = "ProofControlAddOnProcessingMode_IfVerificationPassed", ResourceType = typeof(Properties.Resources))]
    IfVerificationPassed,
    /// <summary>
    /// None is 3 here, not 0, so a default-initialized value of this enum is Always.
    /// </summary>
    None,
    Changed,
    OnPass,
    Passed,
    NoLabelsAdded,
    Targets,
    Both,
    CuttingDevice,
    MeasurementOnly,
    CutStrip,
    Off,
    DevicePriority,
  }
}
