/*
 * When a media exchange happens: now, later or never.
 */
namespace QUARORIO.CPTypes.Enums
{
    public enum MediaExchangeType { Now, Later, Never }
}
