using System;

namespace QUARORIO.BasicTools.ExternalFiles
{
  /// <summary>
  /// Id of an external file: a Guid when the text is one, otherwise the file name. ToString gives the
  /// text form that the constructor reads back.
  /// </summary>
  public class ExternalFileId : IExternalFileId
  {
    private readonly bool _isGuid;
    private readonly Guid _guid;
    private readonly string _text;

    public ExternalFileId(Guid guid)
    {
      _isGuid = true;
      _guid = guid;
      _text = guid.ToString("B").ToUpperInvariant();
    }

    public ExternalFileId(string id)
    {
      _text = id ?? string.Empty;
      _isGuid = Guid.TryParse(_text.Trim(), out _guid);
      if (_isGuid)
        _text = _guid.ToString("B").ToUpperInvariant();
    }

    public bool IsGuid
    {
      get { return _isGuid; }
    }

    public Guid IdAsGuid
    {
      get { return _guid; }
    }

    public string IdAsString
    {
      get { return _text; }
    }

    public override string ToString()
    {
      return _text;
    }
  }
}
