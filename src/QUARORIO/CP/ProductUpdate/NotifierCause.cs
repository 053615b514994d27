/*
 * Tells whether an update search ran automatically or was started by hand.
 */
namespace QUARORIO.CP.ProductUpdate
{
    public enum NotifierCause
    {
        AUTOMATIC_UPDATE_SEARCH,
        MANUAL_UPDATE_SEARCH
    }
}
