/*
 * Stores an info title with its key, info text, description and the set of detail entries that
 * belong to it.
 */
using System;
using System.Collections.Generic;

namespace DBBraraNex5_0_0
{
  public class DBInfoTitle : IDBInfoTitle, IGetID
  {
    private Guid _iD;

    public Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private string _titleKey;
    public string TitleKey
    {
      get { return _titleKey; }
      set { _titleKey = value; }
    }

    private string _info;
    /// <summary>
    /// This is description of the current title
    /// </summary>
    public string Info
    {
      get { return _info; }
      set { _info = value; }
    }

    private string _description;
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// Starts as an empty HashSet, so callers can add items without a null check. DBInfoDetails
    /// does not override Equals, so the set tells items apart by reference.
    /// </summary>
    private ISet<DBInfoDetails> _infoDetails = new HashSet<DBInfoDetails>();

    public ISet<DBInfoDetails> InfoDetails
    {
      get { return _infoDetails; }
      set { _infoDetails = value; }
    }

    /// <summary>
    /// Uses Description, not Info, for the optional suffix after ': '.
    /// </summary>
    public override string ToString()
    {
      if (string.IsNullOrEmpty(_description))
      {
        return GetType().ToString() + " " + this._iD + " " + this._titleKey;
      }
      else
      {
        return GetType().ToString() + " " + this._iD + " " + this._titleKey + ": " + this._description;
      }
    }
  }
}
