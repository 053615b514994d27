namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// defines the access rights to the paper databases
    /// </summary>
    public enum PrinterPaperAccessRight
    {
        /// <summary>
        /// access to the classic printer paper database only
        /// </summary>
        PrinterTypePaperOnly,
        
        /// <summary>
        /// access to the printer paper database only
        /// </summary>
        PrinterPaperOnly,
        
        /// <summary>
        /// access to the classic printer paper database and read only
        /// rights for the common paper database
        /// </summary>
        PrinterTypePaperReadOnly,
        
        /// <summary>
        /// access to the printer paper database and read only
        /// rights for the common paper database
        /// </summary>
        PrinterPaperReadOnly,

        /// <summary>
        /// access read only for all databases.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// ProofControl has no access to paper database
        /// </summary>
        None
    }
}
