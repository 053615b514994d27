/*
 * Represents a transition from one state ID to another, carrying a job state string, with the pair
 * StateFrom and StateTo as its identity.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBFrameStateTransitions : IDBFrameStateTransitions
  {
    private Guid _stateFrom;

    public Guid StateFrom
    {
      get { return _stateFrom; }
      set { _stateFrom = value; }
    }

    private Guid _stateTo;

    public Guid StateTo
    {
      get { return _stateTo; }
      set { _stateTo = value; }
    }
    private string _jobStateTo;

    public string JobStateTo
    {
      get { return _jobStateTo; }
      set { _jobStateTo = value; }
    }

    /// <summary>
    /// JobStateTo is ignored, so two transitions with the same pair but different job states are
    /// equal and collapse to one entry in a set.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      DBFrameStateTransitions other = obj as DBFrameStateTransitions;

      if (other == null)
      {
        return false;
      }

      if (this.StateFrom == other.StateFrom && this.StateTo == other.StateTo)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Hashes the "from|to" text of the same two fields that Equals compares, so equal objects get
    /// equal hash codes.
    /// </summary>
    public override int GetHashCode()
    {
      return (this.StateFrom.ToString() + "|" + this.StateTo.ToString()).GetHashCode();
    }
  }
}
