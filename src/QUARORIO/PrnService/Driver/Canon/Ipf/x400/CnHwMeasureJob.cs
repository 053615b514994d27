/*
 * Prints measurement charts and later reads back their spectral and Lab results from the printer's
 * spectro server. StartJob gives the job an ID and marks each chart valid or invalid by where it
 * lies on the page. If at least one chart is valid, it builds a measuring Garo and a Cpca, then
 * writes a start block, the image command and an end block to the job stream. EndJob reads the
 * measurement buffer, fills each valid chart's data wrapper, then runs the update and write steps.
 * _garo must exist before the timing properties are read, so they depend on StartJob having run.
 */
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.Types;
using QUARORIO.Measurement;
using QUARORIO.PrnService.Driver.Canon.Ipf.x400;
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400 
{
  internal class CnHwMeasureJob : HwMeasureJobBase
  {
    /// <summary>
    /// Set in StartJob to a CnGaroMeasure. MeasurementTime and DryingTime cast it back to that
    /// type, so reading either before StartJob throws on the null field.
    /// </summary>
    private CnGaro _garo;
    /// <summary>
    /// Set in StartJob and released by DoDispose, which StartWaitingForResult triggers once the
    /// print data has been sent.
    /// </summary>
    private CnCpca _cpca;

    public override bool StartJob( IcpPrintJob job)
    {
      // The ID is assigned before validation so the log lines for invalid charts can carry it.
      job.MeasurementJob.MeasureJobID = Guid.NewGuid();
      Logger.LogMessage("HwMeasureJob: job started. ID = {0}.", job.MeasurementJob.MeasureJobID);

      _job = job;

      // Only the first page is used for settings, paper and margins; any later pages are ignored.
      IcpPage page = job.Pages[0];
      IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;

      ICnPaper paper = caliSettings.Paper as ICnPaper;
      ICnPrintMode printMode = caliSettings.Printmode as ICnPrintMode;
      ICnPrinting printingData = job.Printer.GetPrintingCapabilities() as ICnPrinting;
      ICnData dataTable = printingData.GetProcessingData(paper, printMode);
      int channels = printMode.ChannelCount.InputChannels;

      // The printer's minimum paper length is applied to the page size before the page is used to
      // build the image.
      page.HwPageSettings.PaperSize.SetPageMinLength(printingData.MinPaperLength);

      ValidateCharts(page);
      // ValidateCharts has just set each chart's Valid flag. If none passed, the job stops here
      // with nothing written to a stream.
      if (Array.Exists(_job.MeasurementJob.Charts, (x) => x.Valid) == false)
      {// no charts to measure
        return false;
      }

      CreateGaro(printMode, paper, page, dataTable);

      CreateCpca(job, page);

      byte[] data = null;
      // StartImage fills data with the start block, which must reach the stream before the image
      // command.
      if (_cpca.StartImage(ref data) == false)
        throw new Exception("Cpca StartImage failed.");

      // When the executing device is a CnHwDevice, the cast binds the call to that class's own
      // AllocJobStream. Otherwise the base device's member is used.
      var canonDevice = ExecutingOn as CnHwDevice;
      _stream = canonDevice != null
        ? canonDevice.AllocJobStream(ExecutionContext)
        : ExecutingOn.AllocJobStream(ExecutionContext);

      _stream.Write(data, 0, data.Length);

      byte[] image = null;
      byte[] command = null;

      // The Garo renders the chart image bytes, and the Cpca wraps them into the command bytes
      // that are written after the start block.
      _garo.StartImage(ref image);
      _cpca.WriteData(image, ref command);

      _stream.Write(command, 0, command.Length);

      // data is cleared so that EndImage hands back a fresh end block through the ref parameter
      // instead of the start block.
      data = null;
      _cpca.EndImage(ref data);
      _stream.Write(data, 0, data.Length);

      _stream.Flush();

      return true;
    }

    public override void StartWaitingForResult()
    {
      // Once the print data is out, this class's DoDispose releases only the Cpca. _garo and _job
      // are left in place for EndJob and the timing properties.
      Dispose();
    }

    public override void EndJob()
    {
      // The order matters: AcquireMeasurement fills each chart's DataWrapper before the update and
      // write steps read it.
      AcquireMeasurement(_job);
      UpdateMeasurementData(_job);
      WriteMeasurementData(_job);
      Logger.LogMessage("HwMeasureJob: job ended. ID = {0}.", _job.MeasurementJob.MeasureJobID);
    }

    public override int MeasurementTime
    {
      get { return ((CnGaroMeasure)_garo).MeasurementTime; }
    }

    public override int DryingTime
    {
      get { return ((CnGaroMeasure)_garo).DryingTime; }
    }

    protected override void DoDispose(bool disposing)
    {
      if (disposing)
      {
        if (_cpca != null)
        {
          _cpca.Dispose();
          _cpca = null;
        }
      }
      base.DoDispose (disposing);
    }

    /// <summary>
    /// Marks each chart valid only if its right edge stays left of the right sensor limit and its
    /// top lies below the top sensor limit. Example: paper 600 mm wide (not below 550, so 90 is
    /// subtracted) with a 5 mm left margin gives a right limit of 505. A 10 mm top margin gives a
    /// top limit of 100. A chart of 10 patches of 6 mm at OffsetX 20 and StartX 10 ends at 96 and
    /// passes in X. It then needs OffsetY plus StartY above 100 to pass in Y.
    /// </summary>
    private void ValidateCharts(IcpPage page)
    {
      PaperSize size = page.HwPageSettings.PaperSize;

      double measurableLimitRightMm = size.Width;
      measurableLimitRightMm -= size.Width < 550 ? 30 : 90; // right sensor offset from left bound (see manual)
      measurableLimitRightMm -= page.HwPageSettings.PageMargins.Left;

      double measurableLimitTopMm = 110; // top sensor offset from carriage return (see manual)
      measurableLimitTopMm -= page.HwPageSettings.PageMargins.Top;

      Array.ForEach(_job.MeasurementJob.Charts, (chart) =>
      {
        // The width counts one patch more than PatchCountX; for example, 10 patches of 6 mm give
        // 66 mm.
        double width = (chart.PatchCountX * chart.PatchSizeX) + chart.PatchSizeX;
        CpMeasureChart cpChart = chart as CpMeasureChart;
        // Both comparisons are strict, so a chart that lies exactly on either limit is invalid.
        cpChart.Valid = (chart.OffsetX + chart.StartX + width < measurableLimitRightMm)
          && (chart.OffsetY + chart.StartY > measurableLimitTopMm)
          ;

        // Log the details of the invalid chart and calculation.
        if (!cpChart.Valid)
        {
          Logger.LogMessage("HwMeasureJob: invalid measurement job. ID = {0}", _job.MeasurementJob.MeasureJobID);
          // DiffX is the right limit minus the chart width, without the offsets. DiffY is how far
          // the chart's top lies past the top limit, so it is zero or negative when the top check
          // fails.
          Logger.LogMessage("HwMeasureJob: OffsetX = {0} StartX = {1} DiffX = {2}.",
            chart.OffsetX, chart.StartX, measurableLimitRightMm - width);
          Logger.LogMessage("HwMeasureJob: OffsetY = {0} StartY = {1} DiffY = {2}.",
            chart.OffsetY, chart.StartY, chart.OffsetY + chart.StartY - measurableLimitTopMm);
        }
      });
    }

    protected void CreateGaro(
      ICnPrintMode printMode, 
      ICnPaper paper, 
      IcpPage page, 
      ICnData table)
    {
      // The measurement job is passed in so the Garo can lay out its charts; the result is kept in
      // _garo for the timing properties.
      _garo = new CnGaroMeasure(printMode, paper, page, table, _job.MeasurementJob);
    }

    protected void CreateCpca(IcpPrintJob job, IcpPage page)
    {
      _cpca = new CnCpcaSJob(job, page);
      // The wrapper is initialised here, before StartJob calls StartImage on this Cpca.
      _cpca.InitWrapper(false);
    }

    /// <summary>
    /// Reads the device buffer once and fills charts in ValidCharts order. The unmanaged buffer is
    /// freed on every path. When GetMeasurementData fails before allocating, dataBuffer stays
    /// IntPtr.Zero, and freeing that does nothing.
    /// </summary>
    private void AcquireMeasurement(IcpPrintJob job)
    {
      // Chart data in the library is indexed from 1 and advances once per valid chart, so a
      // skipped chart does not shift the data read for the following charts.
      int nIndex = 1;
      IntPtr dataBuffer = IntPtr.Zero;
      int nError = GetMeasurementData(ref dataBuffer);
      if (nError == 0)
      {
        CanonChartLib charts = new CanonChartLib(dataBuffer);
        // An empty chart ID list means the buffer holds no usable charts, so every chart is left
        // without data.
        if (charts.GetChartIDList().Length == 0)
        {
          Logger.LogError("HwMeasureJob: cannot acquire chart id list. ID = {0}", _job.MeasurementJob.MeasureJobID);
          ReleaseMeasurementData(dataBuffer);
          return;
        }

        // Any mismatch below skips only the current chart, which keeps its previous DataWrapper.
        foreach (IcpMeasureChart chart in job.MeasurementJob.ValidCharts)
        {
          SpectroData spectroData = charts.GetSpectroData(nIndex++);
          if (spectroData.Length == 0)
          {
            Logger.LogError("HwMeasureJob: cannot acquire measurement data. ID = {0}.", _job.MeasurementJob.MeasureJobID);
            continue;
          }
          Logger.LogMessage("HwMeasureJob: Patches Read = {0}. ID = {1}.", spectroData.Length, _job.MeasurementJob.MeasureJobID);

          // FillSpectroData indexes patches and samples by the same position, so their counts must
          // be equal.
          if (chart.Patches.Length != spectroData.Length)
          {
            Logger.LogError("HwMeasureJob: incorrect number of patches {0} != {1}. ID = {2}.", 
              chart.Patches.Length, spectroData.Length, _job.MeasurementJob.MeasureJobID);
            continue;
          }
          
          List<Lab> labList = charts.GetLabData(spectroData);
          // The Lab list is indexed alongside the samples in FillSpectroData, so it must have one
          // entry per sample.
          if (labList.Count != spectroData.Length)
          {
            Logger.LogError("HwMeasureJob: incorrect number of lab sambles {0} != {1}. ID = {2}.", 
              labList.Count, spectroData.Length, _job.MeasurementJob.MeasureJobID);
            continue;
          }
          FillSpectroData(job, chart, spectroData, labList);
          Logger.LogMessage("HwMeasureJob: Total patches read = {0}. ID = {1}.", 
            chart.Patches.Length, _job.MeasurementJob.MeasureJobID);
        }
      }
      else
      {
        Logger.LogError("HwMeasureJob: no measurement data. ID = {0} Error = {1}.", _job.MeasurementJob.MeasureJobID, nError);
      }
      ReleaseMeasurementData(dataBuffer);
    }

    /// <summary>
    /// Asks the spectro server for the data size, allocates that many unmanaged bytes, then has the
    /// server fill them. The caller treats 0 as success. Returns -1 without allocating when the
    /// executing device is not a CnHwDevice.
    /// </summary>
    private int GetMeasurementData(ref IntPtr dataBuffer)
    {
      CnHwDevice cnDevice = ExecutingOn as CnHwDevice;
      if (cnDevice == null)
        return -1;
      ICanonSpectroServer server = cnDevice.GetSpectroServer(ExecutionContext);
      int dataBufferSize = server.GetMeasurementDataSize();
      // The buffer is allocated before the fill result is known, so the caller frees it whether or
      // not the fill succeeded.
      dataBuffer = Marshal.AllocHGlobal(dataBufferSize);
      return server.GetMeasurementData(dataBuffer, dataBufferSize);
    }

    private void ReleaseMeasurementData(IntPtr dataBuffer)
    {
      Marshal.FreeHGlobal(dataBuffer);
    }

    /// <summary>
    /// Loads every chart, valid or not, from per-chart debug files instead of from the device.
    /// </summary>
    private void AcquireMeasurementDebug(IcpPrintJob job)
    {
      foreach (IcpMeasureChart chart in job.MeasurementJob.Charts)
      {
        ReadDebugResults(job, chart);
      }
    }

    /// <summary>
    /// Builds a wrapper with the D50 and twoDegree strings and the chosen filter, then sizes it
    /// from the spectral header. For each sample position i, it stores the spectrum, the patch's
    /// channel values c to ch8, and Lab entry i. Finally it attaches the wrapper to the chart.
    /// </summary>
    private void FillSpectroData(IcpPrintJob job, IcpMeasureChart chart, SpectroData spectroData, List<Lab> labList)
    {
      MeasurementDataWrapper2 wrapper = new MeasurementDataWrapper2(
        D50ConstStr,
        TwoDegreeConstStr,
        (ushort)GetFilter(job, chart),
        0,
        true);

      wrapper.InitData(spectroData.Length, spectroData.WaveCount, spectroData.Start, spectroData.Step, spectroData.Range);
      Array.ForEach(spectroData.Samples, (s) =>
      {
        // The sample's position is also used to index the chart's patches and the Lab list.
        int index = Array.IndexOf(spectroData.Samples, s);
        wrapper.SetSpectrumResults(index, s.Levels);
        t_labResult2 patch = chart.Patches[index];
        wrapper.SetIndexResults(index, patch.c, patch.m, patch.y, patch.k, patch.ch5, patch.ch6, patch.ch7, patch.ch8);
        wrapper.SetLabResults(index, labList[index].L, labList[index].a, labList[index].b);
      });
      chart.DataWrapper = wrapper;
    }


    /// <summary>
    /// A chart that prefers D65 or D50 keeps that filter. Any other preference falls back to the
    /// page's measurement device: a D50 device gives D50, and anything else gives D65.
    /// </summary>
    public override StandardProofControlFilter GetFilter(IcpPrintJob job, IcpMeasureChart chart)
    {
      StandardProofControlFilter filter;
      if (chart.PreferedSoftwareFilter == StandardProofControlFilter.D65
        || chart.PreferedSoftwareFilter == StandardProofControlFilter.D50)
      {
        filter = chart.PreferedSoftwareFilter;
      }
      else
      {
        // PDFX: use value from CPCA since ExecuteCustomPreferences-PS is called after the page is converted in spooler
        filter = ((job.Pages[0].HwPageSettings as CnCpPrintJobPageHwSettings).MeasurementDevice == InternalMeasurementDevices.InternalMeasurementDeviceD50)
          ? StandardProofControlFilter.D50
          : StandardProofControlFilter.D65;
      }
      Logger.LogMessage("HwMeasureJob: Used Filter = {0}.", filter);
      return filter;
    }

    public override string GetBacking()
    {
      // Any backing other than WhiteBacking is reported as "Black".
      return (_job.Pages[0].HwPageSettings as CnCpPrintJobPageHwSettings).MeasurementDeviceBacking != 
        InternalMeasurementDeviceBackings.WhiteBacking 
          ? "Black" 
          : "White";
    }

    public override string GetDeviceName()
    {
      return "Canon X-Rite ILS25";
    }

    /// <summary>
    /// Writes a chart's results only when its debug file already exists, so the file acts as a
    /// switch. For example, chart index 3 uses DEBUG_WriteResults_03.txt. The file gets a header
    /// line with size, spectrum size, start, step and range, then one semicolon-separated spectrum
    /// line per row.
    /// </summary>
    private void WriteDebugResults(IcpPrintJob job)
    {
      string path = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ProofControl");
      Array.ForEach(job.MeasurementJob.Charts, (chart) => 
      {
        int index = Array.IndexOf(job.MeasurementJob.Charts, chart);
        string file = Path.Combine(path, string.Format("DEBUG_WriteResults_{0:D2}.txt", index));
        if (File.Exists(file))
        {
          StringBuilder desc = new StringBuilder();
          desc.Append(chart.DataWrapper.GetSize()).Append(";");
          desc.Append(chart.DataWrapper.GetSpectrumSize()).Append(";");
          desc.Append(chart.DataWrapper.GetSpectrumStart()).Append(";");
          desc.Append(chart.DataWrapper.GetSpectrumStep()).Append(";");
          desc.Append(chart.DataWrapper.GetSpectrumRange()).Append(";");
          // WriteAllText replaces any earlier content, so the rows appended below follow a fresh
          // header.
          File.WriteAllText(file, desc.Append("\n").ToString());

          int size = chart.DataWrapper.GetSize();
          for (int row = 0; row < size; row++)
          {
            double[] rowData = chart.DataWrapper.GetSpectrum(row);
            StringBuilder rowDesc = new StringBuilder();
            Array.ForEach(rowData, (s) => 
            {
              rowDesc.Append(s).Append(";");
            });
            File.AppendAllText(file, rowDesc.Append("\n").ToString());
          }
        }
      });
    }

    /// <summary>
    /// Reads the layout that WriteDebugResults produces: a five-value header line, then one
    /// spectrum line per patch. Lab values come from the wrapper and are copied into both the
    /// patches and the wrapper. If the file is missing, has the wrong line count or fails to parse,
    /// the chart gets zero spectra instead.
    /// </summary>
    private void ReadDebugResults(IcpPrintJob job, IcpMeasureChart chart)
    {
      int index = Array.IndexOf(job.MeasurementJob.Charts, chart);
      string file = Path.Combine(
        Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ProofControl"),
        string.Format("DEBUG_ReadResults_{0:D2}.txt", index));

      bool resultsReaded = false;
      chart.DataWrapper = new MeasurementDataWrapper2(
        D50ConstStr,
        TwoDegreeConstStr,
        (ushort)GetFilter(job, chart),
        0,
        true);
      if (File.Exists(file))
      {
        try
        {
          string[] lines = File.ReadAllLines(file);
          List<double[]> valueList = new List<double[]>();
          foreach (string line in lines)
          {
            // Empty fields are dropped, which removes the one left by the trailing separator on
            // each line.
            double[] values = Array.ConvertAll(
              Array.FindAll(line.Split(new char[] { ';' }), (t) => { return !string.IsNullOrEmpty(t); }),
              (n) => { return double.Parse(n, CultureInfo.InvariantCulture); });

            valueList.Add(values);
          }

          // The header takes one line, so a chart of 20 patches needs exactly 21 lines.
          if (valueList.Count - 1 == chart.Patches.Length)
          {
            valueList.ForEach((values) => 
            {
              // Each line is its own array, so IndexOf, which compares references, returns that
              // line's exact position.
              int ind = valueList.IndexOf(values);
              if (ind == 0)
              {
                // The header values map in order to size, wave count, start, step and range, as in
                // FillSpectroData's InitData call.
                chart.DataWrapper.InitData((int)values[0], (int)values[1], (int)values[2],
                  (int)values[3], (int)values[4]);
              }
              else
              {
                chart.DataWrapper.SetSpectrumResults(ind - 1, values);

                // The wrapper computes Lab from the spectrum just stored, and the result
                // overwrites the patch's Lab.
                double[] labValues = chart.DataWrapper.GetLab(ind - 1, 0);
                chart.Patches[ind - 1].L = labValues[0];
                chart.Patches[ind - 1].a = labValues[1];
                chart.Patches[ind - 1].b = labValues[2];
              }
            });
            // Lab results are copied into the wrapper only after every spectrum line has been
            // processed.
            Array.ForEach(chart.Patches, (lab) => 
            {
              int ind = Array.IndexOf(chart.Patches, lab);
              chart.DataWrapper.SetLabResults(ind, lab.L, lab.a, lab.b);
            });
            resultsReaded = true;
          }
        }
        catch (Exception ex)
        {
          Logger.LogException(ex, "CnHwMeasureJob.ReadDebugResults");
        }
      }
      if (!resultsReaded)
      {
        // The fallback sizes the wrapper to the patch count with 31 waves, start 400, step 10 and
        // range 1. Each patch then gets a zero spectrum, so later steps still find data of the
        // right size.
        chart.DataWrapper.InitData(chart.Patches.Length, 31, 400, 10, 1);
        for (int i = 0; i < chart.Patches.Length; i++)
        {
          double[] values = new double[31];
          chart.DataWrapper.SetSpectrumResults(i, values);
        }
      }
    }

    #region CnStrings
    /// <summary>
    /// These two constants are the first two arguments of every MeasurementDataWrapper2 built in
    /// this class.
    /// </summary>
    private const string D50ConstStr = "D50";
    private const string TwoDegreeConstStr = "twoDegree";
    #endregion CnStrings
  }
}
