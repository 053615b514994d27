/*
 * Connects one printer model to the application and keeps its status, ink set and on-printer media
 * data in step with the device. The class attributes pair each base configuration type with the
 * variant used for this model, several of them nested below. ReConnectPrinter starts two status
 * requests. One feeds StatusChanged with status, error, ink and paper updates. The other feeds
 * DashboardChanged, which stores the printer's local media data under _statusLock. That stored
 * data is then read by bank or slot number (1-based) to report the current medium, list
 * synchronised media and create EMX media and calibration sets. Ink checks switch the printer
 * between its saved status and an UnsupportedInkSet error, and the nested classes supply model
 * capabilities, the ink-set option, print-mode settings and roll-only job settings.
 */
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

using BasicTools.Logging;
namespace QUARORIO
{
using QUARORIO.CPTypes.QuarorioResult; using QUARORIO.CPTypes.Printer.Paper; using QUARORIO.CPTypes.System; using QUARORIO.CP.Printer; using BasicTypes.States; using QUARORIO.CP.CaliContainers; using QUARORIO.CPTypes;
using QUARORIO.Printers.Epson.P20500;
using System;namespace Printers
{using PrnShared.Epson.SCP20500.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.SCP20500.CpAction;
using QUARORIO.PrnShared.Epson.SCP20500.Capabilities;
using QUARORIO.PrnShared.Epson.SCP20500; using QUARORIO.PrnShared.Epson;using QUARORIO.PrnShared; using QUARORIO.Printers.Epson.EMX; using QUARORIO.Printers.Adapter; using QUARORIO.Printers.Epson; using QUARORIO.PrnShared.Printer;using QUARORIO.Tools.Attributes;

  // The FactoryProductVariant attributes pair each base type with the type to use for this model,
  // so the nested classes below and the listed hardware and advanced-paper types stand in for
  // their bases.
  [QUARORIOLabel("Epson SCP20500", ResourceType=typeof(global::QUARORIO.Localized.Resources.Properties.Resources), SearchValue="EpsonSCP20500"), QUARORIO.Tools.Attributes.QUARORIOId("7851157E-2BA3-4F71-A680-0AD1BE686894"), QUARORIO.Tools.Attributes.QUARORIOLicense(1547u), QUARORIO.Tools.Attributes.QUARORIOImage("Epson_SCP20500"), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESC_P20500.PrinterModelCapabilities)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(ESC_P20500.InstanceConfigurationForCaliset)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.MediaConfiguration), typeof(ESC_P20500.MediaConfiguration)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(ESC_P20500.PrintmodeConfigurationForCaliset)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(ESC_P20500.JobSettings)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(global::QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings), typeof(global::QUARORIO.PrnShared.Epson.SCP20500.CpAction.EpCpPrintJobPageCalisetHwSettings)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(global::QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageHwSettings), typeof(global::QUARORIO.PrnShared.Epson.SCP20500.CpAction.EpCpPrintJobPageHwSettings)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(global::QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(global::QUARORIO.Printers.Epson.P20500.EpsonSCP20500AdvancedPaper)), QUARORIO.Tools.Attributes.FactoryProductVariant(typeof(global::QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(global::QUARORIO.PrnShared.Epson.SCP20500.CpAction.EpCpAdvancedPaper))] internal class ESC_P20500 : EpsonAdapterBase {
  // Snapshot of the printer's bank and media data, replaced whole by DashboardChanged and null
  // until the first dashboard response arrives; readers index its lists with a 1-based bank number
  // minus one.
  protected QUARORIO.PrnShared.Epson.EMX.EpPrinterLocalData _printerLocalData;
  // Default thresholds returned until a setter changes them; the setters store negative input as
  // 0.0.
  protected double mMaxPreLinDeltaE = 4.0;
  protected double mAveragePreLinDeltaE = 3.0;
  // Static, so every construction of this class overwrites the value shared by all instances;
  // PrinterModelCapabilities.InkColorDomain and the print-mode fallback both return it.
  protected static IInkColorDomain s_inkColorDomain; 
  protected static IInkColorDomain s_inkColorDomainEpson; 
  // GetExtra hands out this same list instance, not a copy.
  protected List<BiDirItemBase> _extraInfo = new List<BiDirItemBase>();

  // InfoRequestList starts empty so that the first ReConnectPrinter creates the status requests.
  // The two subscriptions route paper-size changes and ink-set option changes of the instance
  // configuration into this object.
  public ESC_P20500() {
   InfoRequestList = new List<StatusRequestBase>();
   s_inkColorDomain = InkColorDomainFactory.Create(new string[] { "o", "g", "v" });
   s_inkColorDomainEpson = InkColorDomainFactory.Create(new string[] { });
   Media.PaperSizeChanged += new EventHandler(Media_PaperSizeChanged);
   CurrentInstanceConfigurationForCalisetCasted.OptionsChanged += new EventHandler(OnInkSetChanged);
  }
  // The getter creates the list lazily, so it never returns null; assigning null only makes the
  // next read create a fresh empty list.
  [QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute(NodePath="Extra|PrinterSpecifics", IsSubXML=true, IsOptional=true)]
  public override List<PrinterMaintenanceBase> MaintenanceList {
   get {
    if (_maintenanceList == null)
     _maintenanceList = new List<PrinterMaintenanceBase>();
    return _maintenanceList;
   }
   set {
    _maintenanceList = value;
   }
  }

  public override double PreLinearizationMaxDeltaE {
   get {
    return mMaxPreLinDeltaE;
   }
   set {
    // Negative input is clamped, so setting -1.5 stores 0.0, while 0.0 and positive values are
    // stored unchanged.
    if (value < 0.0) {
     mMaxPreLinDeltaE = 0.0;
     return;
    }
    mMaxPreLinDeltaE = value; 
   }
  }

  public override double PreLinearizationAverageDeltaE {
   get {
    return mAveragePreLinDeltaE;
   }
   set {
    if (value < 0.0) {
     mAveragePreLinDeltaE = 0.0;
     return;
    }
    mAveragePreLinDeltaE = value; 
   }
  }

  public override List<BiDirItemBase> GetExtra() {
   return _extraInfo;
  }

  public override string PrinterMedium {
   get {
    // Taken with the same lock DashboardChanged uses, so the bank number and the Cps entry come
    // from one snapshot.
    lock (_statusLock) {
     if (this.GetStatus() == BiDirInfoStatus.NoConnection)
      return global::QUARORIO.Localized.Resources.Properties.Resources.Output_FastArea_MediaNotAvailable;

     if (_printerLocalData != null && _printerLocalData.CpsList != null) {
      // CurrentBankNo is 1-based: with bank 2 active the name comes from Cps[1] and the text reads
      // "[2] name".
      int currentBankNo = _printerLocalData.CpsList.CurrentBankNo;
      return string.Format("[{0}] {1}", currentBankNo, _printerLocalData.CpsList.Cps[currentBankNo - 1].CpsName);
     }
  
     return global::QUARORIO.Localized.Resources.Properties.Resources.Output_FastArea_MediaNotAvailable;
    }
   }
  }

  protected override void ReConnectPrinter() {
   base.ReConnectPrinter();
   // The requests are created only while the list is empty, so later reconnects reuse the running
   // requests instead of adding duplicates.
   if (InstalledPrinter !=null && InfoRequestList.Count == 0) {
    var request = new StatusRequestBase(this, InstalledPrinter.GetStatusRequestCapabilities().PrinterStatus,
                                        StatusChanged);
    request.StartRequest();
    InfoRequestList.Add(request);

    // The status capabilities are cast to EpStatusRequest to reach DashboardStatus, whose
    // responses go to DashboardChanged.
    var localDataStatus = InstalledPrinter.GetStatusRequestCapabilities() as EpStatusRequest;
    var dashboardRequest = new StatusRequestBase(this, localDataStatus.DashboardStatus, DashboardChanged);
    dashboardRequest.StartRequest();
    InfoRequestList.Add(dashboardRequest);
   }
   // Connection types other than NetworkOrUsb get no live status, so the printer is forced to
   // Ready with all errors cleared.
   if (CurrentConnection.ConnectType != ConnectionType.NetworkOrUsb) {
    _printStatus = PrinterStatusEnum.Ready;
    ClearAllErrors();
    return;
   }
  }

  // Swaps the whole snapshot under _statusLock; a response that is not EpPrinterLocalData sets it
  // to null, after which PrinterMedium reports the media as not available.
  protected void DashboardChanged(object sender, ChangedEventArgs<IcpResponse> e) {
   lock (_statusLock) {
    _printerLocalData = e.Current as EpPrinterLocalData;
   }
  }

  // Responses of any other type are ignored; an EpPrinterStatus updates status, error, ink and
  // paper in that order, so the ink check in UpdateInk sees the status and error already updated.
  protected void StatusChanged(object sender, ChangedEventArgs<IcpResponse> e) {
   var epStatus = e.Current as EpPrinterStatus;
   if (epStatus != null) {
    UpdateStatus(epStatus.Status);
    UpdateError(epStatus.Error);
    UpdateInk(epStatus.InkStatus);
    UpdatePaper(epStatus.PaperStatus);
   }
  }

  // After the base update, either combined colour entry in the ink list triggers a check against
  // the CMYKLcLmLkLlkOGV set; if neither entry is present, the ink set is not checked.
  protected override void UpdateInk(PrinterStatusInkSet inkSetStatus) {
   base.UpdateInk(inkSetStatus);

   if (_inkInfo != null) {
    if (_inkInfo.Find(inkItem => inkItem.Color == InkColorEnum.lk_lc_lm_l_lk_o_g_v) != null) {
     CheckInkSet(Ep20500Ink.CMYKLcLmLkLlkOGV); 
    } else if (_inkInfo.Find(inkItem => inkItem.Color == InkColorEnum.lk_lc_lm_lk_o_v_g_m_y_c) != null) { 
     CheckInkSet(Ep20500Ink.CMYKLcLmLkLlkOGV); 
    } 
   }
  }

  // On a match the saved status and error come back, and a saved Error is raised again through
  // SwitchToError. On a mismatch the printer is forced into the UnsupportedInkSet error.
  // Connection types other than NetworkOrUsb skip the check and become Ready.
  protected void CheckInkSet(Ep20500Ink inkset) {
   if (CurrentConnection.ConnectType != ConnectionType.NetworkOrUsb) {
    _printStatus = PrinterStatusEnum.Ready;
    ClearAllErrors();
    return;
   }

   if (CurrentInstanceConfigurationForCaliset.InkSet == (int)inkset) {
    _printStatus = _printStatusSaved;
    _errorEx = _errorExSaved;
    if (_printStatus == PrinterStatusEnum.Error) {
     SwitchToError(_errorEx);
     return;
    }
    ClearAllErrors();
   } else {
    _printStatus = PrinterStatusEnum.Error;
    _errorEx = PrinterExtendedErrorStatus.UnsupportedInkSet;
    SwitchToError(_errorEx);
   }
  }

  // Only roll paper passes; a sheet size throws before the base class recalculates anything, which
  // also affects CopyData because it calls this.
  protected override void UpdatePaperSize() {
   if (!Media.IsPaperSizeRoll())
    throw new Exception("ESP20500 does not support sheet paper.");

   base.UpdatePaperSize();
  }

  // Runs when the InkSet option changes. It picks an ink entry by its display colour according to
  // the configured ink-set name, and any name outside the three cases leaves ink null and ends in
  // UnsupportedInkSet. When an entry is found, the saved status and error are restored as in
  // CheckInkSet.
  protected void OnInkSetChanged(object sender, EventArgs e) {
   if (CurrentConnection.ConnectType != ConnectionType.NetworkOrUsb) {
    _printStatus = PrinterStatusEnum.Ready;
    ClearAllErrors();
    return;
   }

   var inkset = CurrentInstanceConfigurationForCalisetCasted.ConfiguredPrinter.Options as EpInkSet;
   if (inkset != null) {
    BiDirItemBase ink = null;

    switch (inkset.Name) {
     case "CMYKLcLmLkOR": ink = _inkInfo.Find(inkItem => inkItem.InkColor == Color.Transparent); break;
     case "CMYKLcLmLkORMt": ink = _inkInfo.Find(inkItem => inkItem.InkColor == Color.White); break;
     case "CMYKLcLmLkORW": ink = _inkInfo.Find(inkItem => inkItem.InkColor == Color.FromArgb(0xff, 0x33, 0x33, 0x33)); break; // Color.FromArgb(51, 51, 51)
    }

    if (ink == null) {
     _printStatus = PrinterStatusEnum.Error;
     _errorEx = PrinterExtendedErrorStatus.UnsupportedInkSet;
     SwitchToError(_errorEx);
    } else {
     _printStatus = _printStatusSaved;
     _errorEx = _errorExSaved;
     if (_printStatus == PrinterStatusEnum.Error) {
      SwitchToError(_errorEx);
      return;
     }

     ClearAllErrors();
    }
   }
  }

  // Builds one container per Cps entry and pairs each with MpsCollection[BankNo - 1]. Later checks
  // overwrite earlier ones: an empty name gives Synchronized, invalid file-name characters give
  // InvalidName, and a name found in the paper pool gives Synchronized. That last result becomes
  // ExactParent when the pool paper's ParentPaper equals the entry's base-media id. For example, a
  // bank named "Gloss" whose pool paper has that parent ends as ExactParent. An exception is
  // logged and the entries added so far are returned.
  public virtual List<global::QUARORIO.CPTypes.Printer.Paper.SyncMediaGUIContainer> GetSyncMedia(){
   var capPrinting = (Model.PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting);

   List<global::QUARORIO.CPTypes.Printer.Paper.SyncMediaGUIContainer> result = new List<SyncMediaGUIContainer>();
   try {
    if (_printerLocalData != null && _printerLocalData.CpsList != null) {     
     foreach (var cps in _printerLocalData.CpsList.Cps) {
      var syncStatus = MediaSyncStatus.None;

      if (cps.CpsName.Equals(string.Empty)) {
       syncStatus = MediaSyncStatus.Synchronized;
      }

      if (cps.CpsName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) {
       syncStatus = MediaSyncStatus.InvalidName;
      }

      var guid = capPrinting.GetBaseMediaId((EpPaperBaseMedia)cps.BaseMedia);
      var pt = this.PaperPool.GetPaperType(cps.CpsName);
      if (pt != null) {
       syncStatus = MediaSyncStatus.Synchronized;
       var pObj = PrinterPaperPool.GetPrinterInstancePaper(pt.ID, this.Model.PrinterTypeID, Guid.Empty);
       if (pObj.AdvancedSettings is IAdvancedPaperWithParent && (pObj.AdvancedSettings as IAdvancedPaperWithParent).ParentPaper == guid) {
        syncStatus = MediaSyncStatus.ExactParent;
       }
      }

      result.Add(new SyncMediaGUIContainer(cps.BankNo, cps.CpsName, cps.ID, ((EpPaperBaseMedia)cps.BaseMedia).ToString(), guid,
       _printerLocalData.MpsCollection[cps.BankNo - 1].TimeStamp,
       _printerLocalData.MpsCollection[cps.BankNo - 1].ModeInfo != null,
       syncStatus));
     }
    }
   } catch(Exception e) {
    QUARORIO.PrnShared.Uitls.Logger.LogException(e, "ESC_P20500.GetSyncMedia");
   }

   return result;
  }

  // Indexes the list by CurrentBankNo - 1, which relies on GetSyncMedia adding one entry per Cps
  // in bank order.
  public virtual SyncMediaGUIContainer GetActiveMedia() {
   List<global::QUARORIO.CPTypes.Printer.Paper.SyncMediaGUIContainer> list = GetSyncMedia();
   if (list.Count > 0) 
    return list[_printerLocalData.CpsList.CurrentBankNo - 1];
   
   return null;
  }

  // slotNo is 1-based. The result is Guid.Empty when there is no local data, the media name has
  // invalid file-name characters or any step throws; otherwise it is the id returned by
  // EmxImporter, with a null timestamp passed on as an empty string.
  public virtual Guid CreateEmxMedia(int slotNo, ICPSystem system) {
   try {
    if (_printerLocalData == null)
     return Guid.Empty;

    var mediaName = _printerLocalData.MpsCollection[slotNo - 1].CpsName;
    if (mediaName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) {
     global::BasicTools.Logging.Logging.Log(
      string.Format("Media Name ({0}) contains invalid characters", mediaName));
     return Guid.Empty;
    }

    var baseMedia = (Model.PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting).GetBaseMediaId((EpPaperBaseMedia)_printerLocalData.CpsList.Cps[slotNo - 1].BaseMedia);
    int mpsId = _printerLocalData.CpsList.Cps[slotNo - 1].ID; 
    var timestamp = "";
    if (_printerLocalData.MpsCollection[slotNo - 1].TimeStamp != null)
     timestamp = _printerLocalData.MpsCollection[slotNo - 1].TimeStamp;

    return EmxImporter.CreateEmxMeida(mediaName, baseMedia, mpsId, timestamp, system, this.PrinterTypeID);

   }catch(Exception e) {
    global::BasicTools.Logging.Logging.LogException(e);
   }
   
   return Guid.Empty;
  }
 
  // Returns null for an invalid name, a database mismatch or an exception, and an empty list when
  // the slot's media carries no ModeInfo. Otherwise it groups the ModeInfo entries by ICC profile
  // name and creates one caliset per group, so profiles A, A and B give two groups and at most two
  // calisets.
  public virtual List<global::QUARORIO.CP.CaliContainers.CaliContainer> CreateCalisets(int slotNo, Guid paperId, ICPSystem system) {
   try {
    List<global::QUARORIO.CP.CaliContainers.CaliContainer> resultList = new List<CaliContainer>(); 

    var mediaName = _printerLocalData.MpsCollection[slotNo - 1].CpsName;
    if (mediaName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) {
     global::BasicTools.Logging.Logging.Log(
      string.Format("Media Name ({0}) contains invalid characters", mediaName));
     return null;
    }

    var paper = system.SystemPools.PaperPool.GetPaperType(mediaName);
    // The paper must exist under the slot's media name and have exactly the id the caller passed;
    // otherwise nothing is created.
    if (paper == null || paper.ID != paperId) {
     global::BasicTools.Logging.Logging.Log(
      string.Format("Error in DB, mediaName: {0}, paperId: {1}", mediaName, paperId));
     return null;
    }

    var incompleteMaps = new Dictionary<string, List<global::QUARORIO.PrnShared.Epson.EMX.ModeInfo>>();
    if (_printerLocalData.MpsCollection[slotNo - 1].ModeInfo == null) {
     global::BasicTools.Logging.Logging.Log(
      string.Format("{0} is not based on EMX", mediaName));
     return resultList;
    }

    foreach (var item in _printerLocalData.MpsCollection[slotNo - 1].ModeInfo) {
     if (!incompleteMaps.ContainsKey(item.IccProfileName)) {
      incompleteMaps.Add(item.IccProfileName, new List<ModeInfo>());
     }

     incompleteMaps[item.IccProfileName].Add(item);
    }
    // Calibration files go to system path, then the model's relative caliset directory, then the
    // media name; the folder is created if missing.
    var calisetDirectory = System.IO.Path.Combine(system.PathTranslator.SystemPath,
            Model.GetRelativePrinterCalisetDirectory(), mediaName);

    if (!System.IO.Directory.Exists(calisetDirectory))
     System.IO.Directory.CreateDirectory(calisetDirectory);

    var capPrinting = (Model.PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting);

    foreach (var item in incompleteMaps) {
     // A failure while starting the ICC write job is logged, and the loop still goes on to create
     // the caliset for this profile.
     try {
      var paperWriteIccMaintenance = (InstalledPrinter.GetMaintenanceCapabilities() as EpMaintenance).WriteIcc;

      var writeIccDashboard = InstalledPrinter.CreateMaintenanceJob(paperWriteIccMaintenance) as EpDashboardWriteIcc;
      writeIccDashboard.SlotNo = slotNo;
      // Each group holds at least one entry, because a list is created only when its first item is
      // added, so the first entry's print-mode index stands for the whole group.
      writeIccDashboard.PrintModeIndex = item.Value[0].Pmi;
      writeIccDashboard.ProfileDirectory = calisetDirectory;

      InstalledPrinter.BeginExecute(writeIccDashboard);
      System.Diagnostics.Trace.WriteLine(string.Format("Reached state '{0}'", writeIccDashboard.State));
     }catch(Exception e) {
      QUARORIO.PrnShared.Uitls.Logger.LogException(e, "ESC_P20500.CreateCalisets");
     }

     var time = _printerLocalData.MpsCollection[slotNo - 1].TimeStamp;
     // The caliset file is named after the profile key inside the caliset directory, the same
     // directory given to the ICC write job.
     var caliFileFullPath = System.IO.Path.Combine(calisetDirectory, item.Key);

     // A null result means EmxImporter produced no caliset for this profile; it is logged and the
     // other profiles are still processed.
     var caliCollection = EmxImporter.CreateCaliset(paperId, caliFileFullPath, time, item.Value.ToArray(), system, this.PrinterTypeID, capPrinting.PrintModes);
     if (caliCollection != null) {

      resultList.Add(caliCollection);
     } else {
      global::BasicTools.Logging.Logging.Log(string.Format("All print modes inside {0} are not supported ColorProof.", item.Key));
     }
    }

    return resultList;

   } catch (Exception e) {
    global::BasicTools.Logging.Logging.LogException(e);
   }

   return null;
  }

  // from must be an ESC_P20500, or the casts throw. The copied paper dimensions are re-applied
  // through UpdatePaperSize, which throws unless the media is a roll.
  public override void CopyData(global::QUARORIO.CP.Printer.PrinterBase from) {
   base.CopyData(from);
   _printerPaperWidth = ((ESC_P20500)from)._printerPaperWidth;
   _printerPaperHeight = ((ESC_P20500)from)._printerPaperHeight;
   UpdatePaperSize();
  }

  // Model-wide capabilities; it also provides the EMX import and the compatible-binding creation
  // for calisets.
  public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities, global::QUARORIO.CP.Printer.IEmxFileManager, global::QUARORIO.CP.Printer.ICompatiblePrinterCalisetBindingProvider 
  { private const string RELATIVE_PRINTER_CALISET_DIR = "Calibrations\\Epson\\SCP20500";
   public override string GetRelativePrinterCalisetDirectory() {
    return RELATIVE_PRINTER_CALISET_DIR;
   }

   public override bool HorizBorderlessWithoutVertical {
     get {
      return true;
     }
   }

    public override bool HaveCaliCreationWizard {
     get {
      return false;
     }
    }

   public override bool IsAdvancedPaperSupported() {
    return true;
   }

   public override IInkColorDomain InkColorDomain {
    get {
     return s_inkColorDomain;
    }
   }

   public override PreLinType PrinterTypeNeedsPreLinForCalibration {
    get {
     return PreLinType.Manual;
    }
   }

   /// <summary>
   /// Errors are logged and returned as a result built from the exception instead of being thrown
   /// to the caller.
   /// </summary>
   public IQuarorioResult ImportEmx(ICPSystem system, string emxFile) {
    try {
     var pCapabilities = PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting;
     var emxImport = new EmxImporter(system, PrinterTypeID, emxFile, pCapabilities.PrintModes, pCapabilities.Papers, GetRelativePrinterCalisetDirectory());
     return emxImport.ConfigureMediaCali();
    } catch(Exception e) {
     global::BasicTools.Logging.Logging.LogException(e);
     return QuarorioResultFactory.GetErrorFromException(e);
    }
   }

   /// <summary>
   /// The master binding always comes first. The selected print mode, the first "PrinterTypePaper"
   /// property instance and its ParentPaper (read by reflection) are all looked up before the
   /// QuarorioPrintMode return, so a missing one throws there. For each matching print mode of the
   /// parent paper, one binding is added per Ep20500Ink value other than the master's, for example
   /// N - 1 extra bindings for an enum of N values.
   /// </summary>
   public List<PrinterCalisetBinding> CreateCompatibleBindings(PrinterCalisetBinding masterBinding, ICPSystem system) {
    var result = new List<PrinterCalisetBinding>();
    result.Add(masterBinding);

    var selectedPmId = masterBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid;
    var pCapabilities = PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting;
    var selectedPm = pCapabilities.PrintModes.First(pm => pm.Id.Equals(selectedPmId)) as EpPrintMode;

    var propertyInstances = system.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(
             masterBinding.Media.PaperType, this.PrinterTypeID, Guid.Empty).GetPropertyInstances("PrinterTypePaper");
    var pTypePaper = propertyInstances[0];
    var parentPaperPropertyInfo = pTypePaper.GetType().GetProperty("ParentPaper");
    var parentPaperId = (Guid)parentPaperPropertyInfo.GetValue(pTypePaper);
    var parentPaper = pCapabilities.Papers.First(p => p.Id == parentPaperId);

    // Print modes flagged QuarorioPrintMode get no compatible bindings; only the master binding is
    // returned.
    if (selectedPm.QuarorioPrintMode) 
     return result;
            
    foreach (var pm in pCapabilities.GetPrintmodes(parentPaper)) {
     if ((pm as EpPrintMode).Id.Equals(selectedPmId)) {
     
      foreach (var inkset in Enum.GetValues(typeof(Ep20500Ink))) {
       if (masterBinding.CurrentInstanceConfigurationForCaliset.InkSet != (int)inkset) {
        var compatibleBinding = system.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(this.PrinterTypeID);
        // The copy takes the master's paper type, hardware XML and settings XML; only the ink set
        // is changed afterwards.
        compatibleBinding.SetXml(masterBinding.Media.PaperType, masterBinding.GetHardwareXml(), masterBinding.GetSettingsXml());
        compatibleBinding.CurrentInstanceConfigurationForCaliset.InkSet = (int)inkset;
        result.Add(compatibleBinding);
       }
      }
     }
    }

    return result;
   }

   /// <summary>
   /// First throws when no print mode has the id. A mode that is not an EpPrintMode gives false,
   /// and otherwise only non-Quarorio print modes are valid.
   /// </summary>
   public bool IsValidPrintMode4CCW(Guid pmId) {
    var pCapabilities = PrinterModel.GetPrintingCapabilities(null, null) as EpPrinting;
    var ePrintMode = (pCapabilities.PrintModes.First(pm => pm.Id.Equals(pmId))) as EpPrintMode;
    if (ePrintMode == null)
     return false;

    return !ePrintMode.QuarorioPrintMode;
   }

  }

  // Setting InkSet raises OptionsChanged, which ESC_P20500 handles in OnInkSetChanged. The getter
  // reports any negative stored value as 0.
  public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset {
   [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName="GetInks", Priority=(ushort)6, ResourceType=typeof(global::QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue="PrinterSettings", DisplayNameSearchValue="InkSet", DisplayDescriptionSearchValue="TypeOfInk"), QUARORIOEnumGroup(new string[] { "HardwareEx" }), QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute(NodeName="InkSet")]
   public override int InkSet {
    get {
     if (_ink < 0)
      return 0; 
     return _ink;
    } 
    set {
     _ink = value;
     OnOptionsChanged();
    }
   }

   /// <summary>
   /// Offers a single choice with value 0, which matches the 0 the InkSet getter returns for
   /// negative values.
   /// </summary>
   public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property) {
    return new QUARORIOPropertyItemCollection() {{ global::QUARORIO.Localized.Resources.Properties.Resources.InkType_Epson_CMYKLcLmLkLlkOGV, 0 }};
   }

   /// <summary>
   /// The option's name is the display name at position InkSet in GetInks, and OnInkSetChanged
   /// later matches that name against its cases.
   /// </summary>
   protected override System.Collections.Generic.IEnumerable<ICapOption> Options {
    get {
     if (InkSet < 0)
      return null;

     ICapOption[] options;
     var inkset = new EpInkSet(GetInks(null, null)[InkSet].DisplayName);
     options = new ICapOption[] { inkset };
     return options;
    }
   }
  }

  public class MediaConfiguration : AdapterBase.MediaConfiguration 
  {}

  public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset, IDynamicEnumGroups {
   protected override PreLinType RequiredPrelinTypeInternal {
    get {
     return PreLinType.Mpp;
    }
   }

   /// <summary>
   /// Reads and writes the hardware settings' BiDirection by enum name. The setter parses
   /// case-insensitively, so "on" and "ON" both work, and a name that BiDirection does not define
   /// throws.
   /// </summary>
   [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.", Priority=(ushort)4, SourceName="GetPrintingDirections", ShortDescSource="GetPrintingDirectionShortDesc", ResourceType=typeof(global::QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue="PrinterSettings", DisplayNameSearchValue="PrintingDirection", DisplayDescriptionSearchValue="UniOrBiDirPrinting"), QUARORIOEnumGroup(new string[] { "Settings" })]
   public string BiDirectionActive {
    get {
     return EpHwCalisetSettings.BiDirection.ToString(); 
    } 
    set {
      EpHwCalisetSettings.BiDirection =(BiDirection) Enum.Parse(typeof(BiDirection), value, true);
    }
   }

   /// <summary>
   /// Anything other than OFF, ignoring case, counts as bidirectional.
   /// </summary>
   public string GetPrintingDirectionShortDesc() {
    if (!BiDirectionActive.Equals(global::QUARORIO.PrnShared.Printer.BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
     return global::QUARORIO.Localized.Resources.Properties.Resources.Bidir;
        
    return global::QUARORIO.Localized.Resources.Properties.Resources.Unidir;
   }

   public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property) {
    return new QUARORIOPropertyItemCollection() {
     { global::QUARORIO.Localized.Resources.Properties.Resources.Unidirectional, "OFF"},
     { global::QUARORIO.Localized.Resources.Properties.Resources.Bidirectional, "ON"},
    };
   } 
 
   /// <summary>
   /// When the hardware settings have no paper, the first fallback paper of the media is used to
   /// choose the print modes.
   /// </summary>
   public override QUARORIO.PrnShared.Api.Capabilities.ICapPrintmode[] GetPrintmodesWithFallback() {
    var printing = InstanceConfiguration.GetPrintingCapabilitiesWithFallback();
    var paper = EpHwCalisetSettings.Paper;
    if(paper == null)
     paper = Media.GetPapersWithFallback()[0];
                
    return printing.GetPrintmodes(paper);
   }

   /// <summary>
   /// With no print mode selected, DotProof is never available.
   /// </summary>
   public override bool IsDotProofAvailable() {
    var printmode = HwCalisetSettings.Printmode;
    if (printmode != null) { 
     // QuarorioPrintMode modes qualify with the DotProof licence; every mode, including these,
     // also qualifies with the spot varnish simulation licence.
     if (printmode.QuarorioPrintMode &&
             Environment.ProductInfo.IsLicenseAvailable(global::QUARORIO.CPTypes.ProductInfo.Licenses.DotProof))
      return true;

     return Environment.ProductInfo.IsLicenseAvailable(global::QUARORIO.CPTypes.ProductInfo.Licenses.MXProfileSimulationWithSpotVarnish); 
    }

    return false;
   }

   public override IInkColorDomain CurrentChoosenInkColorDomain {
    get {
     var printMode = (EpHwCalisetSettings.Printmode as EpPrintMode);
     // With no Epson print mode selected the o, g, v domain used by the model is returned;
     // non-Quarorio modes get an empty colour domain.
     if (printMode == null)
      return s_inkColorDomain;
            
     IInkColorDomain res = null;
     if (printMode.QuarorioPrintMode) {
      res = InkColorDomainFactory.Create(new string[] { "o", "g", "v" });
     } else {
      res = InkColorDomainFactory.Create(new string[] { });
     }

     return res;
    }
   }

   public override bool AreChannelsSupported(IEnumerable<global::QUARORIO.Caching.Interfaces.IChannel> channelCollection) {
    return true;
   }

   /// <summary>
   /// Null whenever the hardware settings are not the SCP20500 type.
   /// </summary>
   public EpCpPrintJobPageCalisetHwSettings EpHwCalisetSettings {
    get {
     return HwCalisetSettings as EpCpPrintJobPageCalisetHwSettings;
    }
   }

   protected InstanceConfigurationForCaliset InstanceConfiguration {
    get {
     return Environment.InstanceConfiguration as InstanceConfigurationForCaliset;
    }
   }

   /// <summary>
   /// Returns a new empty list on each call.
   /// </summary>
   public List<string> GetDynamicEnumGroups() {
    var res = new List<string>();

    return res;
   }
  }

  // The constructor stores Roll so that the backing field starts on the only supported path.
  public class JobSettings : AdapterBase.JobSettings {
   public JobSettings() {
    this._paperPath = PaperPath.Roll;
   }

   /// <summary>
   /// The getter always reports Roll whatever the setter stored, and GetPaperPathes offers Roll as
   /// the only choice.
   /// </summary>
   [QUARORIODisplay("Paper Path", "Advanced", "The path of the media on the printer.", SourceName="GetPaperPathes", UpdatePropertyName="PaperSize", Priority=(ushort)10, ResourceType=typeof(global::QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue="PaperPath", CategoryNameSearchValue="Advanced", DisplayDescriptionSearchValue="PathOfMedia", ReadOnlySource="LockManualPaperSelection"), QUARORIOEnumGroup(new string[] { "Processing" }), QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute(NodeName="PaperPath")]
   public override PaperPath PaperPath {
    get {
     return PaperPath.Roll;
    }
    set {
     _paperPath = value;
    }
   }

   public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property) {
    return new QUARORIOPropertyItemCollection() {{ global::QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll}};
   }
  }
 }
}
}
