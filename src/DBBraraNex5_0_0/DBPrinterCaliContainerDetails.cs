using System;

namespace DBBraraNex5_0_0
{
  /// <summary>
  /// For each printer type / media combination a calibration container is assigned. This container keeps device itself and corresponding printer calibration (porperties list) of printer type / media combination 
  /// </summary>
  public class DBPrinterCaliContainerDetails : IDBPrinterCaliContainerDetails, IGetID
  {

    /// <summary>
    /// Shared by ID and the explicit IGetID.ID below.
    /// </summary>
    private Guid _iD;

    public virtual Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    /// <summary>
    /// Properties, MeasurementProperties and InitialCalibration each hold XML text in a column of
    /// their own.
    /// </summary>
    private string _properties;
    /// <summary>
    /// XML Column Propeties
    /// </summary>
    public virtual string Properties
    {
      get { return _properties; }
      set { _properties = value; }
    }

    private string _measurementProperties;
    /// <summary>
    /// XML Column MeasurementProperties
    /// </summary>
    public virtual string MeasurementProperties
    {
      get { return _measurementProperties; }
      set { _measurementProperties = value; }

    }

    private string _initialCalibration;
    /// <summary>
    /// XML Column InitialCalibration
    /// </summary>
    public virtual string InitialCalibration
    {
      get { return _initialCalibration; }
      set { _initialCalibration = value; }

    }

    private string _fullGamutFile;
    public virtual string FullGamutFile
    {
      get { return _fullGamutFile; }
      set { _fullGamutFile = value; }

    }

    /// <summary>
    /// Key of the owning container; PrinterCaliContainer holds it as an object, and the two are set
    /// independently.
    /// </summary>
    private Guid _containerGuid;
    public virtual Guid ContainerGuid
    {
      get { return _containerGuid; }
      set { _containerGuid = value; }

    }

    private IDBPrinterCaliContainer _printerCaliContainer;
    public virtual IDBPrinterCaliContainer PrinterCaliContainer
    {
      get { return _printerCaliContainer; }
      set { _printerCaliContainer = value; }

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
