/*
 * Holds a calibration container: its name, version, description, creator, calibration rule text,
 * printer ICC data, activation and install details, and four sets of bindings, details, standard
 * details and spot color details tied to it. Generator attributes tag some columns per use case
 * with a fixed literal or mark them to be ignored. One field holds the record ID, and both the
 * public ID and the explicit IGetID.ID read and write it.
 */
using System;
using System.Collections.Generic;

using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
  /// <summary>
  /// For each printer type / media combination a calibration container is assigned. This container keeps device itself and corresponding printer calibration (porperties list) of printer type / media combination 
  /// </summary>
  public class DBPrinterCaliContainer : IDBPrinterCaliContainer, IGetID
  {
    private Guid _iD;
    /// <summary>
    /// Primary key
    /// </summary>
    public virtual Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private string _name;
    public virtual string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    private string _version;
    public virtual string Version
    {
      get { return _version; }
      set { _version = value; }
    }

    private string _description;
    public virtual string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    private Nullable<Guid> _creator;
    /// <summary>
    /// Nullable here, unlike the Guid Creator in DBPaperType, so a container can have no creator.
    /// The insert-script use case still tags it with a fixed quoted value.
    /// </summary>
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
    public virtual Nullable<Guid> Creator
    {
      get { return _creator; }
      set { _creator = value; }
    }

    /// <summary>
    /// CalibrationRules and CustomizedCalibrationRules are separate strings, and setting one does
    /// not touch the other.
    /// </summary>
    private string _calibrationRules;
    public virtual string CalibrationRules
    {
      get { return _calibrationRules; }
      set { _calibrationRules = value; }

    }

    private string _printerICC;
    public virtual string PrinterICC
    {
      get { return _printerICC; }
      set { _printerICC = value; }
    }

    private string _activationStatus;
    /// <summary>
    /// Ignored for duplicate comparison and fixed for insert-script generation, the same as in
    /// DBPaperType.
    /// </summary>
    [IgnoreColumn4UseCase("DuplicateCompare")]
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'Deactivated'")]
    public virtual string ActivationStatus
    {
      get { return _activationStatus; }
      set { _activationStatus = value; }
    }

    private string _customizedCalibrationRules;
    public virtual string CustomizedCalibrationRules
    {
      get { return _customizedCalibrationRules; }
      set { _customizedCalibrationRules = value; }

    }

    /// <summary>
    /// InstallationVersion, InstallationDate and AccountName are not virtual, unlike most
    /// properties above, so subclasses cannot override them.
    /// </summary>
    private string _installationVersion;
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
    public string InstallationVersion
    {
      get { return _installationVersion; }
      set { _installationVersion = value; }
    }

    private Nullable<DateTime> _installationDate;
    [IgnoreColumn4UseCase("UpdateManager_InsertScriptGeneration")]
    public Nullable<DateTime> InstallationDate
    {
      get { return _installationDate; }
      set { _installationDate = value; }
    }

    private string _accountName;
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
    public string AccountName
    {
      get { return _accountName; }
      set { _accountName = value; }
    }


    /// <summary>
    /// None of the four sets is initialised, so each reads null until assigned. Callers must check
    /// or set a set before adding items to it.
    /// </summary>
    private ISet<DBPrinterCaliContainerBindings> _printerCaliContainerBindings;
    public virtual ISet<DBPrinterCaliContainerBindings> PrinterCaliContainerBindings
    {
      get { return _printerCaliContainerBindings; }
      set { _printerCaliContainerBindings = value; }
    }

    private ISet<DBPrinterCaliContainerDetails> _printerCaliContainerDetails;
    public virtual ISet<DBPrinterCaliContainerDetails> PrinterCaliContainerDetails
    {
      get { return _printerCaliContainerDetails; }
      set { _printerCaliContainerDetails = value; }
    }

    private ISet<DBStandardDetailsCaliContainers> _standardDetailsCaliContainers;
    /// <summary>
    /// Set of standards details containers
    /// </summary>
    public ISet<DBStandardDetailsCaliContainers> StandardDetailsCaliContainers
    {
      get { return _standardDetailsCaliContainers; }
      set { _standardDetailsCaliContainers = value; }
    }

    private ISet<DBSpotColorDetailsCaliContainer> _spotColorDetailsCaliContainer;
    /// <summary>
    /// Set of spot color details containers
    /// </summary>
    public ISet<DBSpotColorDetailsCaliContainer> SpotColorDetailsCaliContainer
    {
      get { return _spotColorDetailsCaliContainer; }
      set { _spotColorDetailsCaliContainer = value; }
    }

    /// <summary>
    /// The explicit IGetID implementation goes straight to _iD, so a subclass that overrides the
    /// virtual ID property does not change what IGetID.ID returns.
    /// </summary>
    Guid IGetID.ID
    {
      get
      {
        return this._iD;
      }

      set
      {
        this._iD = value;
      }
    }
  }
}
