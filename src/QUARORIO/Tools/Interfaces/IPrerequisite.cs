using QUARORIO.Tools.Attributes;

namespace QUARORIO.Tools.Interfaces
{
    /// <summary>
    /// Interface that defines a common default behaviour for so-called prerequisites.
    /// </summary>
    /// <remarks>
    /// Prerequisites can be useful for dependency injection addons etc.
    /// </remarks>
    public interface IPrerequisite
    {
        /// <summary>
        /// Will be called when the prerequisite initializes.
        /// </summary>
        /// <param name="declaration">Contains information about the given declaration of the attribute.</param>
        /// <param name="target">Contains <see cref="System.Type"/> of the target, which the attribute will be applied.</param>
        void Init(PrerequisiteAttribute declaration, System.Type target);
    }
}
