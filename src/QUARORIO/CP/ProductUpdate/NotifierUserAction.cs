/*
 * The user's answer to an update notice: install, later or skip.
 */
namespace QUARORIO.CP.ProductUpdate
{
    public enum NotifierUserAction
    {
        INSTALL,
        LATER,
        SKIP
    }
}
