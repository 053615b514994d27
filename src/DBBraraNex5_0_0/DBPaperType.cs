/*
 * Describes a paper type with its name, aliases, priority, install and activation data, and the
 * sets of paper size types and printer type papers tied to it. Attributes from GeneratorAttributes
 * mark, per named use case, columns to skip or to fill with a fixed literal, so one class can
 * serve several generators.
 */
using System;
using System.Collections.Generic;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
  public class DBPaperType : IDBPaperType, IGetID
  {
    private Guid _iD;
    public Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private string _name;
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    private bool _userDefined;
    public bool UserDefined
    {
      get { return _userDefined; }
      set { _userDefined = value; }
    }
    /// <summary>
    /// A plain int, so an unset priority reads 0.
    /// </summary>
    private int _priority;
    public int Priority
    {
      get { return _priority; }
      set { _priority = value; }
    }

    private string _nameAliases;
    public string NameAliases
    {
      get { return _nameAliases; }
      set { _nameAliases = value; }
    }

    private Guid _creator;
    /// <summary>
    /// Tagged with a fixed single-quoted value for the "UpdateManager_InsertScriptGeneration" use
    /// case. AccountName and InstallationVersion below follow the same pattern.
    /// </summary>
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
    public Guid Creator
    {
      get { return _creator; }
      set { _creator = value; }
    }

    private string _accountName;
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
    public string AccountName
    {
      get { return _accountName; }
      set { _accountName = value; }
    }

    private string _installationVersion;
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
    public string InstallationVersion
    {
      get { return _installationVersion; }
      set { _installationVersion = value; }
    }

    private Nullable<DateTime> _installationDate;
    /// <summary>
    /// Marked to be ignored for the insert-script use case rather than given a value.
    /// </summary>
    [IgnoreColumn4UseCase("UpdateManager_InsertScriptGeneration")]
    public Nullable<DateTime> InstallationDate
    {
      get { return _installationDate; }
      set { _installationDate = value; }
    }

    private string _activationStatus;
    /// <summary>
    /// Marked to be ignored when comparing for duplicates, and given a fixed value for the
    /// insert-script use case.
    /// </summary>
    [IgnoreColumn4UseCase("DuplicateCompare")]
    [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'Deactivated'")]
    public string ActivationStatus
    {
      get { return _activationStatus; }
      set { _activationStatus = value; }
    }
    /// <summary>
    /// Both sets start empty, so they are non-null until a setter assigns null.
    /// </summary>
    private ISet<DBPaperSizeType> _paperSizeTypes = new HashSet<DBPaperSizeType>();

    public ISet<DBPaperSizeType> PaperSizeTypes
    {
      get { return _paperSizeTypes; }
      set { _paperSizeTypes = value; }
    }

    private ISet<DBPrinterTypePaper> _printerTypePaper = new HashSet<DBPrinterTypePaper>();

    public ISet<DBPrinterTypePaper> PrinterTypePapers
    {
      get { return _printerTypePaper; }
      set { _printerTypePaper = value; }
    }

    public override string ToString()
    {
      return GetType().ToString() + " " + this._iD + " " + this._name;
    }
    
    /// <summary>
    /// These two fields carry no generator attributes, and ToString does not use them.
    /// </summary>
    bool newPaperNameInUse_;
    public bool NewPaperNameInUse
    {
      get { return newPaperNameInUse_; }
      set { newPaperNameInUse_ = value; }
    }
    string newPaperName_;
    public string NewPaperName
    {
      get { return newPaperName_; }
      set { newPaperName_ = value; }
    }
  }
}
