/*
 * Plain property bag holding the user-editable TD strip settings: name, device, type, import
 * folder and ChartData entry fields.
 */
using System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Strip.StripsTD
{
   public class ViewStripParamsTD
   {
      public string StripName { get; set; }

      public Guid MeasurementDeviceId { get; set; }

      public StripType StripType { get; set; }

      public string ImportFolder { get; set; }

      public string Manufacturer { get; set; }

      public string ChartEntryName { get; set; }

      public string TplFileDestination { get; set; }
   }
}
