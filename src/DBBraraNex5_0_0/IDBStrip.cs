namespace DBBraraNex5_0_0
{

    /// <summary>
    /// Interface of entity class DBStrip.
    /// </summary>
    public interface IDBStrip : IGetID
    {
        /// <summary>
        /// name of the control strip.
        /// (String, max length = 50 chars).
        /// </summary>
        string Name { get; set; }
    	
        
        /// <summary>
        /// offset to control strip rip template.
        /// (String, max length = 1999 chars).
        /// </summary>
        string Location { get; set; }

        
        /// <summary>
        /// name of the control strip's pdf file.
        /// (String, max length = 1999 chars).
        /// </summary>
        string LocationPDF { get; set; }

        
        /// <summary>
        /// control strip parameter settings.
        /// (String, max length = 50 chars).
        /// </summary>
        string Params { get; set; }

        /// <summary>
        /// Text form of the preview, kept next to the binary Preview image.
        /// </summary>
        string PreviewStr { get; set; }

        /// <summary>
        /// preview of a control strip.
        /// (Image).
        /// </summary>
        byte[] Preview { get; set; }
    	
    

        /// <summary>
        /// Nullable flag; null leaves it unknown whether the strip was defined by a user.
        /// </summary>
        bool? UserDefined { get; set; }


        string ProofControlDefinition { get; set; }

        /// <summary>
        /// Optional context identifier, as on IDBStandard.
        /// </summary>
        System.Guid? ContextID { get; set; }
        string Screening { get; set; } 

    }
}
