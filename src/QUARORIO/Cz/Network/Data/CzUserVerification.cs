namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Answer to a pairing request: the credentials the service issued for this installation.
    /// </summary>
    public class CzUserVerification : CzResultData
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
