namespace DBBraraNex5_0_0
{

using System;
using System.Collections.Generic;

    /// <summary>
    /// Interface of entity class DBStandard.
    /// </summary>
    public interface IDBStandard : IGetID
    {
        /// <summary>
        /// name of the printing standard. Must be unique in the database.
        /// (String, max length = 255 chars).
        /// </summary>
        string Name { get; set; }

        
        /// <summary>
        /// Elaborate description of the printing standard.
        /// (String, max length = 3999 chars).
        /// </summary>
        string Description { get; set; }
    	
    	/// <summary>
    	/// The input colour space of the printing standard.
    	/// -1 = invalid.
        /// 0 = CMYK.
    	/// 1,2,3,... = Device Links.
    	/// (Integer).
    	/// </summary>
        int InputCS { get; set; }

        
        /// <summary>
        /// The output colour space of the printing standard.
        /// -1 = invalid.
        /// 0 = CMYK
        /// 1 = CMYK w/ Backing
        /// 2,3,4,... = Device Links.
        /// 
        /// (Integer).
        /// </summary>
        int OutputCS { get; set; }
        

        /// <summary>
        /// TempStep is a flag indicating that this printing standard is for internal use only.
        /// 1 = printing standard is only for internal use. Should not be shown as an option.
        /// 0 = regular printing standard. May be shown as an option.
        /// (Boolean).
        /// </summary>
        bool TempStep { get; set; }

        /// <summary>
        /// Optional context identifier; null means the standard is bound to no context.
        /// </summary>
        Guid? ContextID { get; set; }

        /// <summary>
        /// Link to the following standard in a chain; kept alongside NextStandardGuid, which holds
        /// its key.
        /// </summary>
        IDBStandard NextStandard { get; set; }

        /// <summary>
        /// Key of NextStandard; null when the standard has no successor.
        /// </summary>
        Guid? NextStandardGuid { get; set; }

        /// <summary>
        /// The default control strip of the printing standard.
        /// </summary>
        string DefaultControlStrip { get; set; }


        /// <summary>
        /// Identifier of the creator; nullable, so a standard may exist without one.
        /// </summary>
        Guid? Creator { get; set; }

        string InstallationVersion { get; set; }

        string AccountName { get; set; }

        /// <summary>
        /// Detail records owning this standard through their Standard and StandardGuid members.
        /// </summary>
        ISet<DBStandardDetails> StandardDetails { get; set; }

        /// <summary>
        /// Proof control entries that point back here through their Standard and StandardGuid
        /// members.
        /// </summary>
        ISet<DBStandardProofControl> StandardProofControl { get; set; }



    }
}
