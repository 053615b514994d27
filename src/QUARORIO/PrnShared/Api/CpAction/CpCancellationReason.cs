/*
 * Bit flags for who requested a cancel; CreatorDriven|ServiceDriven combines to 3.
 */
using System;

namespace QUARORIO.PrnShared.Api.CpAction
{
  [Flags]
  public enum CpCancellationReason : short
  {
    None = 0,
    CreatorDriven = 1,
    ServiceDriven = 2
  }
}
