/*
 * Holds one conversion record: its own ID, a type and a version string, the source and target IDs
 * it links, and an optional description, exposed through IDBEntityConversion and IGetID.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBEntityConversion : IDBEntityConversion, IGetID
  {
    private Guid _id;

    public Guid ID
    {
      get { return _id; }
      set { _id = value; }
    }

    private string _version;
    public string Version
    {
      get { return _version; }
      set { _version = value; }
    }

    private string _type;
    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }

    private Guid _sourceID;
    public Guid SourceID
    {
      get { return _sourceID; }
      set { _sourceID = value; }
    }

    private Guid _targetID;
    public Guid TargetID
    {
      get { return _targetID; }
      set { _targetID = value; }
    }


    private string _description;
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// Joins the runtime type name, type and version with spaces, and adds ': ' and the description
    /// only when the description is non-empty. For example, type "X", version "2" and no
    /// description give "DBBraraNex5_0_0.DBEntityConversion X 2".
    /// </summary>
    public override string ToString()
    {
      if (string.IsNullOrEmpty(_description))
      {
        return GetType().ToString() + " " + this._type + " " + this._version;
      }
      else
      {
        return GetType().ToString() + " " + this._type + " " + this._version + ": " + this._description;
      }
    }

  }

}
