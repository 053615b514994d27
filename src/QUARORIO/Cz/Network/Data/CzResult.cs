namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Outcome of one transmission to the GalvaFen service. Success: the request was answered;
    /// the other values tell the connection state the service or the transport reported.
    /// </summary>
    public enum CzResult
    {
        Success,
        ONLINE,
        READY,
        OFFLINE,
        LOGIN,
        REBOOT,
        ERROR,
        EMAIL_NOT_AUTHENTICATED,
        OPERATORID_EXISTS
    }
}
