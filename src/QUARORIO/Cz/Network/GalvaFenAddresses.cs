using System.Configuration;

namespace QUARORIO.Cz.Network
{
    /// <summary>
    /// Server addresses of the GalvaFen service by region. They are read from the appSettings of
    /// the program's configuration, keys "GalvaFenDeliverAddress.&lt;region&gt;" and
    /// "GalvaFenContainerServerAddress.&lt;region&gt;" (without a region code, the keys without the
    /// suffix). A region nobody configured gets an empty address, which the communicator reports as
    /// offline.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class GalvaFenAddresses
    {
        public static string GetDeliverAddress(string regionCode)
        {
            return Read("GalvaFenDeliverAddress", regionCode);
        }

        public static string GetContainerServerAddress(string regionCode)
        {
            return Read("GalvaFenContainerServerAddress", regionCode);
        }

        private static string Read(string key, string regionCode)
        {
            string name = string.IsNullOrEmpty(regionCode) ? key : key + "." + regionCode;
            return ConfigurationManager.AppSettings[name] ?? string.Empty;
        }
    }
}
