namespace CPTools.Controller.LogsProcessing
{
    /// <summary>
    /// A checked item of the host system in the version report (operating system, network, CPU).
    /// </summary>
    public class Tool
    {
        public bool IsValid { get; set; }

        public string Name { get; set; }

        public string Information { get; set; }
    }
}
