/*
 * Connection settings: whether the connection is enabled, a pairing code and whether pairing is
 * used, server and container server names, and server credentials, plus an optional proxy with its
 * address, port and credentials.
 */
namespace QUARORIO.CPTypes.Interfaces.GalvaFen
{
    public interface IGalvaFenSettings
    {
        bool GalvaFenConnectionEnabled { get; set; }
        string GalvaFenPairingCode { get; set; }
        bool GalvaFenUsePairing { get; set; }
        string GalvaFenServerName { get; set; }
        string GalvaFenContainerServerName { get; set; }
        string GalvaFenServerUserName { get; set; }
        string GalvaFenServerPassword { get; set; }

        bool GalvaFenUseProxy { get; set; }
        int GalvaFenProxyServerPort { get; set; }
        string GalvaFenProxyServerAddress { get; set; }
        string GalvaFenProxyServerUserName { get; set; }
        string GalvaFenProxyServerPassword { get; set; }
    }
}
