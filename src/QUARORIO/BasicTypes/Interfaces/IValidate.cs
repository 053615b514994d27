namespace QUARORIO.BasicTypes.Interfaces
{
    /// <summary>
    /// An object that can tell whether its values are complete and consistent.
    /// </summary>
    public interface IValidate
    {
        /// <summary>
        /// true when the object's values are valid
        /// </summary>
        bool Validate();
    }
}
