namespace QUARORIO.ServiceTools.Remoting.Connection.Messages
{
    /// <summary>
    /// Sent over the GMGEXE pipe (PipeChannels.GMGEXE); serialized to XML by property name.
    /// </summary>
    public class GMGEXEMessage
    {
        public bool status { get; set; }
    }
}
