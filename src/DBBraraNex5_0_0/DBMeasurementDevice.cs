using System;

namespace DBBraraNex5_0_0
{
  /// <summary>
  /// DataObject of MeasurementDevice
  /// </summary>
  public class DBMeasurementDevice : IDBMeasurementDevice, IGetID
  {
    /// <summary>
    /// Unique number of measurement device
    /// </summary>
    private Guid _iD;
    /// <summary>
    /// Primary key of the device record.
    /// </summary>
    public Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private string _name;
    /// <summary>
    /// Name of measurement device
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }


    /// <summary>
    /// Distinguishes an internal device from external ones.
    /// </summary>
    private bool _isInternal;
    /// <summary>
    /// If device is internal
    /// </summary>
    public bool IsInternal
    {
      get { return _isInternal; }
      set { _isInternal = value; }
    }
    
    private string _type;
    /// <summary>
    /// Type of measurement device
    /// </summary>
    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Null when no software-filter setting is stored for the device.
    /// </summary>
    private Nullable<bool> _softwareFilter;
    public Nullable<bool> SoftwareFilter
    {
      get { return _softwareFilter; }
      set { _softwareFilter = value; }
    }
  }
}
