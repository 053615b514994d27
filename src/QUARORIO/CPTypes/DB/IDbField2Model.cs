/*
 * Converts a raw database field value into a typed model value.
 */
namespace QUARORIO.CPTypes.DB
{
    public interface IDbField2Model
    {
        T Cast<T>(object o);
    }
}
