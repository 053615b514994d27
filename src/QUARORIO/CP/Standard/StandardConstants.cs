/*
 * Holds a name suffix marking the 2016 edition of ISO 12647-7.
 */
namespace QUARORIO.CP.Standard
{
    public class StandardConstants
    {
        public const string ISONORM_VERSION_2016 = "_ISO12647-7_2016";
    }
}
