namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Answer of the GalvaFen service to one transmission; requests that get data back receive a
    /// derived class (<see cref="CzTicketsResultData"/>, <see cref="CzUserVerification"/>).
    /// </summary>
    public class CzResultData
    {
        public CzResult Result { get; set; }

        /// <summary>Text the service or the transport gave with a failed result.</summary>
        public string Message { get; set; }
    }
}
