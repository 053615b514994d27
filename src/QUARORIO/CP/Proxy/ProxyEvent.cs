namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// Represents a change in job or sideJob 
    /// </summary>
    public delegate void ProxyEvent(object sender, ProxyArgs e);
}
