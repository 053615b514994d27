// Stand-in for Canon's chart library, which decodes the measurement data buffer of the printer's
// built-in spectrophotometer into charts, spectra and Lab values. The buffer format is the
// printer's and the library is not present here, so the buffer yields no charts and the
// measurement job logs that it cannot acquire a chart id list.
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
  internal class CanonChartLib
  {
    private readonly IntPtr _data;

    public CanonChartLib(IntPtr data)
    {
      _data = data;
    }

    /// <summary>
    /// Ids of the charts in the buffer; none without the Canon library.
    /// </summary>
    public int[] GetChartIDList()
    {
      return new int[0];
    }

    /// <summary>
    /// Spectra of the chart with the given 1-based index; no samples without the Canon library.
    /// </summary>
    public SpectroData GetSpectroData(int index)
    {
      return new SpectroData(0, 0, 0, new SpectroData.Sample[0]);
    }

    /// <summary>
    /// Lab values of the samples; none without the Canon library.
    /// </summary>
    public List<Lab> GetLabData(SpectroData spectroData)
    {
      return new List<Lab>();
    }
  }
}
