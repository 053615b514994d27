using System;
using System.Collections.Generic;
namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBStandardDetails.
    /// </summary>
    public interface IDBStandardDetails : IGetID
    {
        /// <summary>
        /// Unlike IDBStandard.Creator, this key is not nullable, so every detail record needs a
        /// creator value.
        /// </summary>
        Guid Creator { get; set; }

        /// <summary>
        /// processing
        /// </summary>
        string Processing { get; set; }

        /// <summary>
        /// bible icc profile
        /// (String, max length = 1999 chars).
        /// </summary>
        string ICC { get; set; }

        /// <summary>
        /// bible *.mx graph
        /// (String, max length = 255 chars).
        /// </summary>
        string MX { get; set; }

        /// <summary>
        /// number of the textured dot size in pixel for a 1 bit device
        /// proof (Integer ). Is Not Null.
        /// </summary>
        int DotProofFor1Bit { get; set; }
    
        /// <summary>
        /// Name of the spot colour set used by these details.
        /// </summary>
        string SpotcolorSet { get; set; }

        /// <summary>
        /// properties
        /// (String, max length = 4000 characters).
        /// </summary>
        string CaliProperties { get; set; }
        
        /// <summary>
        /// the version
        /// (String, max length = 50 chars).
        /// </summary>
        string Version { get; set; }


        string ActivationStatus { get; set; }


        /// <summary>
        /// Key of DefaultPrinterCaliContainer; a non-nullable Guid, so a default container is
        /// always expected.
        /// </summary>
        Guid DefaultCaliContainerIDGuid { get; set; }

        IDBPrinterCaliContainer DefaultPrinterCaliContainer { get; set; }

        /// <summary>
        /// Link rows joining these details to their calibration containers, allowing many per
        /// detail.
        /// </summary>
        ISet<DBStandardDetailsCaliContainers> StandardDetailsCaliContainers { get; set; }

        /// <summary>
        /// Key of the owning standard; pairs with the Standard navigation member.
        /// </summary>
        Guid StandardGuid { get; set; }


        IDBStandard Standard { get; set; }

        string MXN { get; set; }
        string MXNProfile { get; set; }

        string AccountName { get; set; }

        string InstallationVersion { get; set; }
        /// <summary>
        /// Nullable, so records may carry no installation date.
        /// </summary>
        DateTime? InstallationDate { get; set; }
    }
}
