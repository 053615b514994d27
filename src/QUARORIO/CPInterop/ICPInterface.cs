/*
 * Declares the interop surface to the processing back end: IInterop bundles accessors for the
 * frame sizer, the spot color database, HFTools, screen sets, the ICC processing wrapper and the
 * CPU capabilities. Some of these hand out further objects with their own lifetime through
 * IDisposable, such as the measurement and transfer sessions from IInteropSpotColor. Many methods
 * exchange data as XML strings in and out parameters rather than as typed objects. The file also
 * defines the InGamut result, the ProcDlgOperation callback shape, the SpotColorParams value
 * struct and the SimdLevel scale.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.Definitions;
using Definitions = QUARORIO.BasicTypes.Definitions;

using System;
using System.Runtime.InteropServices;

using QUARORIO.CP.Patterns;
using System.Collections.Generic;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CPInterop
{
  /// <summary>
  /// Result type of IInteropMeasureSpotColor.IsInGamut; Yes, No and Boundary carry localized labels
  /// looked up by resource key, while NotDefined has no label attribute.
  /// </summary>
  [Serializable]
  public enum InGamut
  {
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Yes", SearchValue = "SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Yes", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources))]
    Yes = 0,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("No", SearchValue = "SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_No", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources))]
    No = 1,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Boundary", SearchValue = "SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Boundary", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources))]
    Boundary = 2,
    NotDefined = 3
  };

  /// <summary>
  /// Shape of IInteropHFTools.classDelegate: the parameters and their type descriptions go in as
  /// strings, and the result comes back through an out string.
  /// </summary>
  public delegate void ProcDlgOperation(string inParameters, string inTypesParams, out string outParameters);

  public interface IInterop
  {
    IInteropLabelAndStrip FrameSizer { get; }

    IInteropSpotColor SpotColorDB { get; }

    IInteropHFTools HFTools { get; }

    IInteropScreenSet ScreenSet { get; }

    IGMGIccProcessingWrapper QUARORIOIccProcessingWrapper { get; }

    IInteropCpuCapabilities CpuCapabilities { get; }
  }

  /// <summary>
  /// SimdSupportLevel reports a single level, and the two predicates test a candidate SimdLevel
  /// against the implementation's optimal and acceptable levels.
  /// </summary>
  public interface IInteropCpuCapabilities
  {
    SimdLevel SimdSupportLevel { get; }
    bool IsSimdLevelOptimal(SimdLevel s);
    bool IsSimdLevelAcceptable(SimdLevel s);
  }

  /// <summary>
  /// Configures ICC processing from a profile file or from an XML property set; the getters hand
  /// back the XML and the rendering-intent use through out parameters.
  /// </summary>
  public interface IGMGIccProcessingWrapper
  {
    void Set(string iccProfileFile);

    void SetXml(string iccPropertiesXml);

    void GetXml(out string iccPropertiesXml);

    void SetRenderingIntentUse(int renderingIntentUse);

    void GetRenderingIntentUse(out int renderingIntentUse);
  }

  public interface IInteropLabelAndStrip
  {
    void GetParams(System.Xml.XmlDocument inXml, out string outXml);
    Guid GetCOMCLSID();
  }

  public interface IInteropScreenSet
  {
    void GetScreenSetList(string path, out string xmlList);
  }

  public interface IInteropLanguage
  {
    void ShowDialog();
  }

  public interface IInteropHFTools
  {
    /// <summary>
    /// Returns both the pattern XML and a validity flag through out parameters, with the flag typed
    /// as int rather than bool.
    /// </summary>
    void MakeNewPattern(Guid iPatternID, string iPatternName, string iDescription, out string iPatternXml, out int iIsValid);

    /// <summary>
    /// The two overloads differ only in how the pattern is described, as a string expression or as
    /// a PatternData object, and both return a list of TestPatternResult for the given files.
    /// </summary>
    void ProcDlgSettings(Guid id, string iExpression, List<string> fileNames, out List<TestPatternResult> lTestPatternResults);
    void ProcDlgSettings(Guid id, PatternData data, List<string> fileNames, out List<TestPatternResult> lTestPatternResults);
    void ImageGetParams(string inXml, out string outXml);
    void ImageGetParamsCombination(string inXml, out string outXml);
    /// <summary>
    /// Reports its outcome through the returned IQuarorioResult and also hands back the images and
    /// the error details as XML strings; the two trailing parameters pass processing options.
    /// </summary>
    IQuarorioResult CombineFilesToImages(Dictionary<string, QUARORIO.CPTypes.Interfaces.Dialog.IPageSelectionInfo> fileNames, Guid patternID, string typesXml, out string imagesXml, out string errorResponseXml, bool dontRipPhotoshopEPS, QUARORIO.Caching.Interfaces.IAdvancedRipProperties workflowConstraints);

    byte[] GetPreviewDirect(string previewXML);

    QUARORIO.Caching.Interfaces.IReadPreview GetIReadPreview();
    void AdaptiveScreenSearch(int searchMode, string imageTreeXml, out string xmlOut);
    /// <summary>
    /// Converts the input buffer according to the color and image XML and returns the converted
    /// bytes plus three single-byte r, g, b components; ColorConvertPreviewA also returns a second
    /// converted buffer.
    /// </summary>
    int ColorConvertPreview(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out byte r, out byte g, out byte b);
    int ColorConvertPreviewA(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out byte[] rawConvertedAImageData, out byte r, out byte g, out byte b);
    void MakeStrip(string inXml, out string errorXml);
    void StripPreview(Guid id, string inXml);
    /// <summary>
    /// Returns the page count, the page labels and flags for a required password and for disabled
    /// high-quality printing, all through out parameters, with errors as XML.
    /// </summary>
    void GetPageCount(string file, string password, bool useCache, Guid patternID, string typesXml, out int pageCount, out string[] pageNumbers, out bool isPasswordRequired, out bool isHighQualityPrintingDisabled, out string errorResponseXml);

    IPrinterProfileAccess ProfileAccess { get; }
    ProcDlgOperation classDelegate { get; }
  }

  /// <summary>
  /// GetProfileParams has three overloads: by product info and profile name, by a prepared
  /// InputParams, or by profile path with explicit CMYK color lists and a channel-name map, where
  /// preserveXml defaults to false.
  /// </summary>
  public interface IPrinterProfileAccess
  {
    MxcData GetMxcData(string filename);

    string GetGammutFile(string profile);
    void SetGammutFile(string profile, string gammutFile);
    ProfileCOMInfo.OutputParams GetProfileParams(QUARORIO.CPTypes.ProductInfo.IProductInfo info, string profile);
    ProfileCOMInfo.OutputParams GetProfileParams(ProfileCOMInfo.InputParams inParams);
    ProfileCOMInfo.OutputParams GetProfileParams(string profilePath, List<List<double>> cmykColors, Dictionary<string, string> multiChannelMap, bool preserveXml = false);
    string CreateProofControlStandard(string inputProfile, string proofControlStandardTemplate, bool isDotProof = false);
    string GetStandardXmlFileName(string standardTemplatesDir, string inputProfileName, string standardTemplateName);
    bool VerifyGamutFile(string filepathname);
  }

  /// <summary>
  /// Most calls address the database through a SpotAccessDescriptor; GetSpotSets also has a
  /// path-based overload that returns its list through an out parameter.
  /// </summary>
  public interface IInteropSpotColor
  {
    string SearchColors(SpotAccessDescriptor context, string spotSetName);
    string GetSpotColor(SpotAccessDescriptor context, string spotSetName, string optionalGamutOrEvaluationConstraintsXml, string spotColorName);

    void GetSpotSets(string pathDB, out List<string> spotColorSets);
    /// <summary>
    /// Retrieves a collection of all the spot sets.
    /// </summary>
    /// <returns>All of the available spot color sets</returns>
    List<string> GetSpotSets(SpotAccessDescriptor context);
    List<ISpotSetItem> GetSpotSetsWithType(SpotAccessDescriptor context);
    bool SetGradation(SpotAccessDescriptor context, string spotSetName, string spotColorName, string gradationFile);

    /// <summary>
    /// Opens a measurement session bound to a database, a gamut file and a paper tint; the returned
    /// object is disposable.
    /// </summary>
    IInteropMeasureSpotColor GetSpotMeasure(string dbPath, string gamutfile, CMYK paperTint, bool ignorePaperTone);
    IInteropSpotColorTransfer CreateTransferInterop();
  }

  /// <summary>
  /// Equals(string, string, CMYK) takes the same three values as GetSpotMeasure, so a caller can
  /// test an existing session against a requested database, gamut file and tint.
  /// </summary>
  public interface IInteropMeasureSpotColor : IDisposable
  {
    void SetMeasurementValues(string spotName, string setName, string xml);
    void CalculateMeasurement(string spotName, string setName, Definitions.ColorDifferenceCalculationSpace calculationSpace);
    void ResetMeasurement(string spotName, string setName, string origSpotDb);

    /// <summary>
    /// Classifies a color against a lower and an upper threshold under the chosen difference
    /// metric, and returns one of the InGamut values.
    /// </summary>
    InGamut IsInGamut(string colorName, string setName, Definitions.ColorDifferenceMetric metric, double lowerThreshold, double upperThreshold);

    MeasureStep.t_StatisticEx[] GetStatistics(string spotName, string setName);
    Definitions.t_AvgStatistic[] GetDifferences(string spotName, string setName, Definitions.ColorDifferenceMetric diffMethod, Definitions.ColorDifferenceCalculationSpace colorDifferenceCalculationSpace);
    Definitions.t_AvgStatistic GetAverageDifferences(string spotName, string setName, Definitions.ColorDifferenceMetric diffMethod, Definitions.ColorDifferenceCalculationSpace colorDifferenceCalculationSpace);

    string GamutFile { get; }
    string DbPath { get; }
    CMYK PaperTint { get; }

    void Save();
    void Close();

    bool Equals(string dbFile, string gamutFile, CMYK paperTint);
  }

  /// <summary>
  /// Disposable. Init, Transfer and Cleanup each report through IQuarorioResult.
  /// </summary>
  public interface IInteropSpotColorTransfer : IDisposable
  {
    /// <summary>
    /// Init takes the template and the destination; Transfer takes only the source, so the
    /// destination comes from Init, and it returns the final name of the transferred spot color.
    /// </summary>
    IQuarorioResult Init(string templateSpotColorDB, string destinationSpotColorDB, string destinationSpotColorSet);
    IQuarorioResult Transfer(string sourceSpotColorDB, string sourceSpotColorSet, string sourceSpotColor, out string finalNameForTransferedSpotColor);
    IQuarorioResult Cleanup();
  }

  /// <summary>
  /// Value struct of per-spot settings; Calibrated, White, Multiply, CSCMode and WithColorProfile
  /// are held as int, and the double fields hold coverage, the key range start and max, and
  /// opacity.
  /// </summary>
  public struct SpotColorParams
  {
    public int Calibrated;
    public int White;
    public double WhiteCoverage;
    public int Multiply;
    public int CSCMode;
    public int WithColorProfile;
    public double cscModeKeyByLS_start;
    public double cscModeKeyByLS_max;
    public double Opacity;
  };

  /// <summary>
  /// Values rise with each later instruction set extension, from None at 0 to Avx at 8, so levels
  /// can be compared numerically; None has no display label.
  /// </summary>
  public enum SimdLevel
  {
    None = 0,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("MMX")]
    Mmx = 1,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSE")]
    Sse = 2,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSE2")]
    Sse2 = 3,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSE3")]
    Sse3 = 4,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSSE3")]
    Ssse3 = 5,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSE4.1")]
    Sse41 = 6,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("SSE4.2")]
    Sse42 = 7,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("AVX")]
    Avx = 8,
  }
}
