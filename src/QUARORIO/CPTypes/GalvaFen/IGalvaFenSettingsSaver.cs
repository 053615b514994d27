/*
 * Stores one setting under a key and reports success as a bool.
 */
namespace QUARORIO.CPTypes.GalvaFen
{
    public interface IGalvaFenSettingsSaver
    {
        bool SetSetting(string key, string value);
    }
}
