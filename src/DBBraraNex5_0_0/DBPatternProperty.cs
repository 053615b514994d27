/*
 * Assigns a value to a property ID, optionally tied to a pattern, a pattern part and a lookup
 * entry.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBPatternProperty : IDBPatternProperty, IGetID
  {
    private Guid _iD;
    public virtual Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private Guid _propertyGuid;
    
    public Guid PropertyGuid
    {
      get { return _propertyGuid; }
      set { _propertyGuid = value; }
    }
    /// <summary>
    /// PatternGuid, PatternPartGuid and LookupGuid are nullable, so any of them can be absent. ID
    /// and PropertyGuid always hold a Guid and default to Guid.Empty.
    /// </summary>
    private Nullable<Guid> _patternGuid;
    public Nullable<Guid> PatternGuid
    {
      get { return _patternGuid; }
      set { _patternGuid = value; }
    }

    private Nullable<Guid> _patternPartGuid;
    public Nullable<Guid> PatternPartGuid
    {
      get { return _patternPartGuid; }
      set { _patternPartGuid = value; }
    }

    private string _value;
    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    private Nullable<Guid> _lookupGuid;
    public Nullable<Guid> LookupGuid
    {
      get { return _lookupGuid; }
      set { _lookupGuid = value; }
    }

  }
}
