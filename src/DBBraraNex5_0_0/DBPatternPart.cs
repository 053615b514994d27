using System;

namespace DBBraraNex5_0_0
{
  /// <summary>
  /// Database class to store Quarorio pattern parts
  /// </summary>
  public class DBPatternPart : IDBPatternPart, IGetID
  {
    /// <summary>
    /// Primary key, exposed also through IGetID.
    /// </summary>
    private Guid _iD;
    /// <summary>
    /// ID of the pattern part
    /// </summary>
    public Guid ID
    {
      get { return _iD; }
      set { _iD = value; }
    }

    private Guid _patternGuid;
    /// <summary>
    /// Id of pattern this part belongs to
    /// </summary>
    public Guid PatternGuid
    {
      get { return _patternGuid; }
      set { _patternGuid = value; }
    }

    private string _description;
    /// <summary>
    /// Description of this pattern part
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    private string _value;
    /// <summary>
    /// Value of this pattern part can be xml
    /// </summary>
    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Null when the part is not bound to a channel.
    /// </summary>
    private Nullable<int> _channel;
    /// <summary>
    /// stores the channel (opt.) e.g. for a part that is connected with a color
    /// </summary>
    public Nullable<int> Channel
    {
      get { return _channel; }
      set { _channel = value; }
    }

    /// <summary>
    /// Null when the part has no type; interpreted together with Channel.
    /// </summary>
    private Nullable<int> _type;
    /// <summary>
    /// Type (opt.) e.g. for a part that is connected with a color, this is the type of the color
    /// </summary>
    public Nullable<int> Type
    {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Null when no colour system is bound; otherwise a part can be checked against the pattern's
    /// ImageTypeGuid.
    /// </summary>
    private Nullable<Guid> _imageTypeGuid;
    /// <summary>
    /// ID of the connected color system, (e.g. cmyk), to prevent type mismatching
    /// </summary>
    public Nullable<Guid> ImageTypeGuid
    {
      get { return _imageTypeGuid; }
      set { _imageTypeGuid = value; }
    }

    /// <summary>
    /// Parts of one pattern are ordered by this value; equal values leave their order undefined.
    /// </summary>
    private int _sort;
    /// <summary>
    /// Number to set the correct order of pattern parts in a pattern
    /// </summary>
    public int Sort
    {
      get { return _sort; }
      set { _sort = value; }
    }
  }
}
