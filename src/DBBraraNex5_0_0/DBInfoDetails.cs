/*
 * Stores one detail entry of a title: its own ID, the owning title's ID in TitleGuid, a key and a
 * description text.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBInfoDetails : IDBInfoDetails, IGetID
  {
    private Guid _iD;

    public Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private Guid _titleGuid;
    public Guid TitleGuid
    {
      get { return _titleGuid; }
      set { _titleGuid = value; }
    }

    private string _detailsKey;
    public string DetailsKey
    {
      get { return _detailsKey; }
      set { _detailsKey = value; }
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

    /// <summary>
    /// Prints the type name, ID and key, and adds ': ' and Info only when Info is non-empty.
    /// </summary>
    public override string ToString()
    {
      if (string.IsNullOrEmpty(_info))
      {
        return GetType().ToString() + " " + this._iD + " " + this._detailsKey;
      }
      else
      {
        return GetType().ToString() + " " + this._iD + " " + this._detailsKey + ": " + this._info;
      }
    }
  }
}
