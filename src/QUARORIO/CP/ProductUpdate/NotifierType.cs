/*
 * Distinguishes an update notice from an upgrade notice.
 */
namespace QUARORIO.CP.ProductUpdate
{
    public enum NotifierType
    {
        UPDATE,
        UPGRADE
    }
}
