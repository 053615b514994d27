using System;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Stores measurement and evaluation results and reads control and label settings from the
  /// database.
  /// </summary>
  public interface IcpMeasurementDbAdapter
  {
    // Roland VersaUv LEF20
    bool SetMeasurementResult(Guid frameId, Guid stripId, byte[] data, ulong size);


    // CICentral.ExecMeasureSingleItem
    /// <summary>
    /// responds to the measurement request. Used by the CP05 Xml protocol. On request The data's are stored
    /// in printer sdk field Measure Data as .NET byte[] objecte prepared by CICentral.Measure. 
    /// The data container declares a shared memory area for bitmap result. Checks procReq.flEnd if Cancelled is requested.
    /// </summary>
    /// <param name="frameId">Order identifier of this Spot in this image</param>
    /// <param name="measurementsXml">The measurement table required by the proof standard. Prepared by G7ASTMGenerator</param>
    /// <param name="data">Adistributed memory handle. ((Noll has to be checked)</param>
    /// <param name="size">The number of 16bit RGB samples. May be 0</param>
    /// <param name="resultsXml">
    /// The xml object which contains the body of the measure file
    /// Set by CICentral if the measurement succeded
    /// </param>
    /// <param name="bitmapFilePath">
    /// An address of shared distributed byte container containing bitmap produced 
    /// by Roland VersaUV LEF20 barcode measuring device.
    /// </param>
    /// <param name="errorMessage">
    /// In this case CICentral stores the drivers error message inside the ProcReq.errMsg.
    /// Set resultsXml = null This error message is displayed in the Error page in the BraraNex JMF interface
    /// </param>
    bool SetMeasurementResult(Guid frameId, Guid stripId, Guid standardId, string measurementsXml, byte[] data, ulong size, 
      ref string resultsXml, ref string bitmapFilePath, ref string errorMessage);

    /// <summary>
    /// Same as the overload above but without a standard id.
    /// </summary>
    bool SetMeasurementResult(Guid frameId, Guid stripId, string measurementsXml, byte[] data, ulong size, 
      ref string resultsXml, ref string bitmapFilePath, ref string errorMessage);


    /// <summary>
    /// If evaluation results has been determines calle by CICentral.cs. This results may be stored in the software database
    /// </summary>
    bool SetEvaluationResults(Guid stripID, Guid frameID, Guid standardID, Guid caliSetID, string evaluationResult);

    /// <summary>
    /// Accesses the database for CIControl settings. Used for I1 printers. object NetSTCC
    /// </summary>
    bool GetProofControlSettings(out string settings);

    /// <summary>
    /// Gets the print label settings at NetSTCC
    /// </summary>
    bool GetPrintLabelSettings(out string settings);
  }
}
