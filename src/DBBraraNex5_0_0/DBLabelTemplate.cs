/*
 * Carries a label template's settings: its name, category, a designer file path, the template XML,
 * whether a user defined it, and that user's name.
 */
using System;

namespace DBBraraNex5_0_0
{
  public class DBLabelTemplate : IDBLabelTemplate, IGetID
  {
    private Guid _id;

    public Guid ID
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Nullable, so unlike ID it reads null rather than Guid.Empty until a value is set.
    /// </summary>
    private Guid? _contextId;
    public Guid? ContextId
    {
      get { return _contextId; }
      set { _contextId = value; }
    }

    private string _name;
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    private string _categoryType;
    public string CategoryType
    {
      get { return _categoryType; }
      set { _categoryType = value; }
    }

    private string _labelDesignerFilepath;
    public string LabelDesignerFilepath
    {
      get { return _labelDesignerFilepath; }
      set { _labelDesignerFilepath = value; }
    }

    private string _labelTemplateXml;
    public string LabelTemplateXml
    {
      get { return _labelTemplateXml; }
      set { _labelTemplateXml = value; }
    }

    /// <summary>
    /// UserDefined and DefinedUserName are independent fields, and nothing here keeps the name
    /// empty when the flag is false.
    /// </summary>
    private bool _userDefined;
    public bool UserDefined
    {
      get { return _userDefined; }
      set { _userDefined = value; }
    }

    private string _definedUserName;
    public string DefinedUserName
    {
      get { return _definedUserName; }
      set { _definedUserName = value; }
    }
  }
}
