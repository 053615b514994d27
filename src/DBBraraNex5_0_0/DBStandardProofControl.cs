/*
 * Links a standard, held as both an object reference and its ID, to filter, backing and proof
 * control standard strings and an optional priority.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBStandardProofControl : IDBStandardProofControl, IGetID
  {

    private Guid _iD = Guid.Empty;

    public virtual Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private IDBStandard _standard;

    public virtual IDBStandard Standard
    {
      get { return _standard; }
      set { _standard = value; }
    }
    /// <summary>
    /// StandardGuid is stored apart from Standard, so setting one does not update the other.
    /// </summary>
    private Guid _standardGuid;
    public virtual Guid StandardGuid
    {
      get { return _standardGuid; }
      set { _standardGuid = value; }
    }


    /// <summary>
    /// Filter, Backing and ProofControlStandard start as empty text, not null.
    /// </summary>
    private string _filter = string.Empty;
    public string Filter
    {
      get { return _filter; }
      set { _filter = value; }
    }

    private string _backing = string.Empty;
    public string Backing
    {
      get { return _backing; }
      set { _backing = value; }
    }

    private string _proofControlStandard = string.Empty;
    public string ProofControlStandard
    {
      get { return _proofControlStandard; }
      set { _proofControlStandard = value; }
    }

    private Nullable<int> _priority;
    public Nullable<int> Priority
    {
      get { return _priority; }
      set { _priority = value; }
    }

    /// <summary>
    /// Writes the same _iD field as ID but bypasses any subclass override of the virtual ID
    /// property.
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
