namespace QUARORIO.BasicTypes.Interfaces
{
    /// <summary>
    /// A check that tells whether a given item (a value a control holds) is valid.
    /// </summary>
    public interface IValidateObject
    {
        /// <summary>
        /// true when the item is valid
        /// </summary>
        bool Validate(object item);
    }
}
