/*
 * Converts a typed model value into an untyped database field value.
 */
namespace QUARORIO.CPTypes.DB
{
    public interface IModel2DbField
    {
        object Cast<T>(T m);
    }
}
