namespace QUARORIO.ExportImport.CommonDefinitions
{
    /// <summary>
    /// Names of the XML elements and attributes that export/import and backup/restore write and
    /// read; the enum member names are the names in the XML.
    /// </summary>
    public static class XmlNodes
    {
        public enum XmlNodeNames
        {
            EnvironmentBackup,
            Strips,
            Strip
        }

        public enum NodeAttributes
        {
            OriginalFilePath
        }
    }
}
