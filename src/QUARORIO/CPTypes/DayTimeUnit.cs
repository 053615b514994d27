/*
 * Time units for intervals, marked with a COM Guid; Seconds through Days carry localized labels
 * keyed by their own names, Month has none, and the values run from 0 to 4.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  [Guid("25AB3E5A-8E60-4e60-962E-AFF1A6A331F4")]
  public enum DayTimeUnit
  {
    [QUARORIOLabel("Seconds", SearchValue = "Seconds", ResourceType = typeof(Properties.Resources))]
    Seconds,

    [QUARORIOLabel("Minutes", SearchValue = "Minutes", ResourceType = typeof(Properties.Resources))]
    Minutes,

    [QUARORIOLabel("Hours", SearchValue = "Hours", ResourceType = typeof(Properties.Resources))]
    Hours,

    [QUARORIOLabel("Days", SearchValue = "Days", ResourceType = typeof(Properties.Resources))]
    Days,
    Month,
  }
}
