namespace CPTools.Controller.LogsProcessing
{
    /// <summary>
    /// A checked module of the version report: name, found version, directory and remarks.
    /// </summary>
    public class Modul
    {
        public bool IsValid { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string DirectoryPath { get; set; }

        public string Information { get; set; }
    }
}
