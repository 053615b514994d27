/*
 * Holds a pattern's name, description, editor parameters, image type ID and expression, plus a
 * user-defined flag.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBPattern : IDBPattern, IGetID
  {
    private Guid _iD;
    /// <summary>
    /// Only ID, Name and Description are virtual, so a subclass can override these three but none
    /// of the other properties.
    /// </summary>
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

    private string _description;
    public virtual string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    private bool _userDefined;
    public bool UserDefined
    {
      get { return _userDefined; }
      set { _userDefined = value; }
    }

    private string _editorParams;
    public string EditorParams
    {
      get { return _editorParams; }
      set { _editorParams = value; }
    }

    private Guid _imageTypeGuid;
    public Guid ImageTypeGuid
    {
      get { return _imageTypeGuid; }
      set { _imageTypeGuid = value; }
    }

    /// <summary>
    /// Kept as raw text, and nothing here parses or checks it.
    /// </summary>
    private string _expression;
    public string Expression
    {
      get { return _expression; }
      set { _expression = value; }
    }
  }
}
