using System;
using System.Reflection;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.Interfaces;

namespace QUARORIO.Tools.ControlUtilties
{
  /// <summary>
  /// The creation of one prerequisite: an instance of the declared prerequisite type, initialised
  /// for its target. Tasks with the same prerequisite type and target share one prerequisite.
  /// </summary>
  internal class PrerequisitePortalTask
  {
    private readonly PrerequisiteAttribute _declaration;
    private readonly Type _target;

    public PrerequisitePortalTask(PrerequisiteAttribute declaration, Type target)
    {
      _declaration = declaration;
      _target = target;
    }

    public PrerequisiteAttribute Declaration
    {
      get { return _declaration; }
    }

    public Type Target
    {
      get { return _target; }
    }

    /// <summary>
    /// the prerequisite this task stands for (the same for tasks of equal key)
    /// </summary>
    public string Key
    {
      get { return _declaration.PrerequisiteType.AssemblyQualifiedName + "|" + _target.AssemblyQualifiedName; }
    }

    /// <summary>
    /// creates the prerequisite and lets it initialise itself for the target
    /// </summary>
    public object Create()
    {
      object prerequisite = Activator.CreateInstance(_declaration.PrerequisiteType,
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[0], null);
      IPrerequisite init = prerequisite as IPrerequisite;
      if (init != null)
        init.Init(_declaration, _target);
      return prerequisite;
    }
  }
}
