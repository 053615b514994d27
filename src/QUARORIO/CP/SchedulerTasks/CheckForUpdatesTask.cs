/*
 * Runs as a scheduled task that, at most once per calendar day, reads a patch description XML and
 * compares its version with the installed one. When the patch is newer, it downloads the patch
 * executable into the temp folder. Execute drives the chain in order: NeedToVerify, then
 * AreUpdatesAvailable (which calls GetLatestVesionNumber to fill the patch fields and records the
 * check date), then DownloadThePatch, which reads the URL those fields hold. Shared state lives in
 * the database under the "CheckForUpdates" section as VersionVerifiedOn, PatchURL,
 * UpdatesAvailable and CloseCP.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.GUITools;
using QUARORIO.Db;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace QUARORIO.CP.SchedulerTasks
{
  [Log("AutoPatch")]
  public class CheckForUpdatesTask: TraceBase<CheckForUpdatesTask>,ITask
  {
    #region Constant
    /// <summary>
    /// The patch is saved in the temp folder under this name; the Name element read from the XML
    /// does not change it.
    /// </summary>
    private const string PATCHNAME = "ColorProofPatchx64.exe";
    #endregion

    #region fields

    /// <summary>
    /// These fields are filled during a run. The URL and name keep their previous values when the
    /// XML lacks those elements.
    /// </summary>
    private ICPSystem _cpSystem;
    private string _prodCurVersion;
    private string _prodLatestPatchVersion;
    private string _patchURL;
    private string _patchName;

    #endregion

    #region ctors

    public CheckForUpdatesTask(ICPSystem cpSystem)
    {
      _cpSystem = cpSystem;
    }

    #endregion

    #region ITask Members

    /// <summary>
    /// Returns true when no check date is stored or the stored day differs from today. For one OEM
    /// partner value, it returns false unless the OEMPatchEnabler setting is on.
    /// </summary>
    private bool NeedToVerify()
    {
      //---------IN CASE OF OEM PARTNER, DON'T PERFORM THE CHECK FOR UPDATE, IF OEMPatchEnabler IS FALSE
      if (_cpSystem.ProductInfo.OEMPartner == CPTypes.ProductInfo.OEMPartners.Dravonor
                && !Settings.Default.OEMPatchEnabler)
      {
        return false;
      }

      string strLastVersionVerifiedDate;
      _cpSystem.SystemDB.DBCommon.ReadDbInfo("CheckForUpdates", "VersionVerifiedOn", out strLastVersionVerifiedDate);
      if (String.IsNullOrEmpty(strLastVersionVerifiedDate))
      {
        Trace(TraceLevels.Info, "VersionVerifiedOn in DB is EMPTY.");
        return true;
      }

      // Today is formatted dd/MM/yyyy like the stored value, and both dates are parsed day-first
      // with en-GB, so an earlier check on the same day compares equal. A stored value in another
      // format makes Parse throw, and Execute logs the exception.
      DateTime curDate = DateTime.Parse(DateTime.Now.ToString("dd\\/MM\\/yyyy"), new CultureInfo("en-GB", true));
      DateTime lastCheckedDate = DateTime.Parse(strLastVersionVerifiedDate.Trim(), new CultureInfo("en-GB", true));
      String temp = String.Empty;
      if (DateTime.Compare(curDate, lastCheckedDate) != 0)
      {
        Trace(TraceLevels.Info, "Current date and DB date are NOT same.");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Clears the version first, so any load or parse failure leaves it empty and
    /// AreUpdatesAvailable then skips the comparison. DTD content is ignored and no XML resolver is
    /// set.
    /// </summary>
    private void GetLatestVesionNumber()
    {
      System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
      doc.XmlResolver = null;
      this._prodLatestPatchVersion = string.Empty;
      Trace(TraceLevels.Info, "Expected Path for Patch :" + this._cpSystem.AmazonService.Settings.PatchInfoURL);
      try
      {
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        readerSettings.DtdProcessing = DtdProcessing.Ignore;
        using (XmlReader reader = XmlReader.Create(_cpSystem.AmazonService.Settings.PatchInfoURL, readerSettings))
          doc.Load(reader);

        System.Xml.XmlNode node = doc.SelectSingleNode("SetupInfo/PatchInfo/Version");
        if (node != null)
          _prodLatestPatchVersion = node.InnerText.Trim();

        Trace(TraceLevels.Info, "LatestVersion: " + _prodLatestPatchVersion);

        node = doc.SelectSingleNode("SetupInfo/PatchInfo/URL");

        if (node != null)
        {
          this._patchURL = node.InnerText.Trim();
          // The URL is also persisted as PatchURL.
          this._cpSystem.SystemDB.DBCommon.WriteDbInfo("CheckForUpdates", "PatchURL", this._patchURL);
        }
        Trace(TraceLevels.Info, "Path URL: " + _patchURL);

        node = doc.SelectSingleNode("SetupInfo/PatchInfo/Name");
        if (node != null)
          _patchName = node.InnerText.Trim();
        
        Trace(TraceLevels.Info, "Path Name: " + _patchName);

      }
      catch (Exception e)
      {
        Logging.LogException(e);
        Trace(TraceLevels.Info, "Patch does not exist: " + e.Message);
      }
    }
    private bool UpdateVersionVerifiedDate()
    {
      string date = DateTime.Now.ToString("dd\\/MM\\/yyyy");

      Trace(TraceLevels.Info, "VersionVerifiedOn: " + date);
      
      return _cpSystem.SystemDB.DBCommon.WriteDbInfo("CheckForUpdates", "VersionVerifiedOn", date);
    }


    /// <summary>
    /// The "0" written up front clears any flag from an earlier run; the flag becomes "1" only when
    /// the installed version is strictly lower. Example: installed "5.0.1" against patch "5.1"
    /// compares lower and sets "1".
    /// </summary>
    private bool AreUpdatesAvailable()
    {
      bool retVal = false;
      GetLatestVesionNumber();
      _cpSystem.SystemDB.DBCommon.WriteDbInfo("CheckForUpdates", "UpdatesAvailable", "0");

      _prodCurVersion = _cpSystem.AmazonService.Settings.CurrentCPVersion;

      Trace(TraceLevels.Info, "Before comparison :: curVer -> " + _prodCurVersion + "\tproductionVer -> " + _prodLatestPatchVersion);

      // System.Version needs two to four numeric parts, so other text throws to Execute, and the
      // check date is then not written.
      if (!String.IsNullOrEmpty(_prodLatestPatchVersion) && !String.IsNullOrEmpty(_prodCurVersion))
      {
        // Installed version
        Version cur_Version = new Version(_prodCurVersion);

        // Latest patch version
        Version production_Version = new Version(_prodLatestPatchVersion);

        Trace(TraceLevels.Info, "cur_Version: " + cur_Version + "\tproduction_Version: " + production_Version);
        
        if (cur_Version.CompareTo(production_Version) < 0)
        {
          _cpSystem.SystemDB.DBCommon.WriteDbInfo("CheckForUpdates", "UpdatesAvailable", "1");
          Trace(TraceLevels.Info, "Updates are available.");
          retVal = true;
        }
      }
      // The date is written whether or not an update was found, so later runs that day stop at
      // NeedToVerify.
      UpdateVersionVerifiedDate();
      return retVal;
    }

    // Download the patch into the temporary folder
    private bool DownloadThePatch()
    {
      // The Uri is built outside the try, so a missing URL throws to Execute instead of showing a
      // message box. Any older file at the target is deleted first.
      Uri url = new Uri(_patchURL);
      string tempPath = Path.Combine(Path.GetTempPath(), PATCHNAME);

      try
      {
        if (File.Exists(tempPath))
          File.Delete(tempPath);
        
        WebClient client = new WebClient();
        client.DownloadFile(url, tempPath);
        
        return true;
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
      }
      return false;
    }

    /// <summary>
    /// Always returns success, even when the download fails or an exception is logged.
    /// </summary>
    public IQuarorioResult Execute(ISchedulerEventArgs ea)
    {
      try
      {
        Trace(TraceLevels.Info, "************ ColorProof-CheckForUpdatesTask ************");

        if (NeedToVerify())
        {
          Trace(TraceLevels.Info, "Need to verify.");

          if (AreUpdatesAvailable())
          {
            Trace(TraceLevels.Info, "Downloading the patch.");
            if (!DownloadThePatch())
            {
              Trace(TraceLevels.Warning, "Unable to download the patch.");
              return QuarorioResultFactory.GetSuccess();
            }
            Trace(TraceLevels.Info, "Downloaded the patch.");
            // CloseCP is set only after a successful download.
            bool returnValue = _cpSystem.SystemDB.DBCommon.WriteDbInfo("CheckForUpdates", "CloseCP", "yes");
            Trace(TraceLevels.Info, "Updating DB for CloseCP :" + returnValue);
          }
          else {
            Trace(TraceLevels.Info, "Updates are NOT available.");
          }
        }
        else {
            Trace(TraceLevels.Info, "Need NOT to verify.");
          }
        }
      catch (Exception ex)
      {
        Logging.LogException(ex);
        
      }
      return QuarorioResultFactory.GetSuccess();
    }



    #endregion
  }
}
