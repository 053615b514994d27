using System;

namespace DBBraraNex5_0_0
{
  /// <summary>
  /// For each printer type / media combination a calibration container is assigned. In this case, the container points to printer type and media guids and a printer calibration. These combinations are marked as 'master'. If a measurement device is notified after measurement that no printer type/media container is available the new device/container combination is added as 'slave'.
  /// </summary>
  public class DBPrinterCaliContainerBindings : IDBPrinterCaliContainerBindings, IGetID
  {
    /// <summary>
    /// Primary key, also exposed through the explicit IGetID.ID below; both share this field.
    /// </summary>
    private Guid _iD;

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
    
    private string _hardware;
    public virtual string Hardware
    {
      get { return _hardware; }
      set { _hardware = value; }
    }
    private string _settings;
    public virtual string Settings
    {
      get { return _settings; }
      set { _settings = value; }
    }

    /// <summary>
    /// Stored as an int rather than a bool, so the values used to mark master and slave come from
    /// the code that writes it.
    /// </summary>
    private int _isMaster;
    /// <summary>
    /// Marks a calibration container as master or slave (only master containers are used). A slave container is used to verify master calibrations.
    /// </summary>
    public int IsMaster
    {
      get { return _isMaster; }
      set { _isMaster = value; }
    }

    /// <summary>
    /// Key of the bound container; Container holds the same container as an object, and the two are
    /// set independently here.
    /// </summary>
    private Guid _container;
    public Guid ContainerGuid
    {
      get { return _container; }
      set { _container = value; }
    }
    private IDBPrinterCaliContainer _iIDBPrinterCaliContainer;
    public IDBPrinterCaliContainer Container
    {
      get { return _iIDBPrinterCaliContainer; }
      set { _iIDBPrinterCaliContainer = value; }

    }

    /// <summary>
    /// PrinterTypeGuid and PaperTypeGuid hold the keys of the printer and paper type this binding
    /// applies to, next to the PrinterType and PaperType objects.
    /// </summary>
    private Guid _printerTypeGuid;
    public Guid PrinterTypeGuid
    {
      get { return _printerTypeGuid; }
      set { _printerTypeGuid = value; }
    }

    private Guid _paperTypeGuid;
    public Guid PaperTypeGuid
    {
      get { return _paperTypeGuid; }
      set { _paperTypeGuid = value; }
    }

    private IDBPrinterType _iPrinterType;
    public IDBPrinterType PrinterType
    {
      get { return _iPrinterType; }
      set { _iPrinterType = value; }
    }

    private IDBPaperType _iPaperType;
    public IDBPaperType PaperType
    {
      get { return _iPaperType; }
      set { _iPaperType = value; }
    }

    /// <summary>
    /// Explicit IGetID implementation reading and writing the same field as ID.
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
