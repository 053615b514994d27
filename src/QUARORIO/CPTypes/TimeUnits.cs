/*
 * Time units with a fixed Guid for COM. The first four carry QUARORIOLabel resource keys and
 * search values. Weeks and Months use Weekly and Monthly as label keys but plural search values.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes
{
    [Guid("6191A23F-51A6-4764-9CBC-90892B65E5CE")]
    public enum TimeUnits
    {
        [QUARORIOLabel("Days", ResourceType = typeof(Resources), SearchValue = "Days")]
        Days,
        [QUARORIOLabel("Hours", ResourceType = typeof(Resources), SearchValue = "Hours")]
        Hours,
        [QUARORIOLabel("Weekly", ResourceType = typeof(Resources), SearchValue = "Weeks")]
        Weeks,
        [QUARORIOLabel("Monthly", ResourceType = typeof(Resources), SearchValue = "Months")]
        Months,
        /// <summary>
        /// Minutes has no QUARORIOLabel, so code reading that attribute finds none for this value.
        /// </summary>
        Minutes,
    }
}
