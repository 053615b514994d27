using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Also carries every member of IColorProcessRequest. GetStandard and GetStandardByName return
    /// the pooled object itself, and the Copy methods return copies. Context variants mirror the
    /// plain methods for the current context ID. Refresh shares its signature with IPrinterPool and
    /// IPrinterTypePool.
    /// </summary>
    public interface IStandardPool : IColorProcessRequest
    {
        bool RemoveStandardWithNoDetails();

        /// <summary>
        /// Clears all cached values.
        /// </summary>
        void Refresh();

        #region creating/updating/deleting

        /// <summary>
        /// creates a new Standard
        /// </summary>
        /// <returns>an empty standard with new GUID's for its Set and ID</returns>
        QUARORIO.CP.Standard.Standard CreateStandard();

        /// <summary>
        /// Updates a user-defined standard or adds it to the pool.
        /// Built-in standards cannot be updated and are omitted.
        /// </summary>
        /// <param name="newStandard">The standard.</param>
        /// <returns>true if everything goes right, false if not.</returns>
        bool UpdateStandardPool(QUARORIO.CP.Standard.Standard newStandard);

        /// <summary>
        /// Updates the pool with a standard received from GalvaFen.
        /// </summary>
        bool UpdateStandardPoolForGalvaFen(QUARORIO.CP.Standard.Standard standard);

        #endregion

        #region finding/extracting

        /// <summary>
        /// Gets the standards for installed printers.
        /// </summary>
        /// <returns>an enumeration of standard which are supported by installed printers.</returns>
        IEnumerable<QUARORIO.CP.Standard.Standard> GetStandardsForInstalledPrinters();

        /// <summary>
        /// Gets the standards for installed printers and the outputTypeId.
        /// </summary>
        /// <returns>an enumeration of standard which are supported by installed printers.</returns>
        GUIControlingElement[] GetStandardsForInstalledPrinters(Guid outputTypeID);

        /// <summary>
        /// Gets the standards for the specified Color Process Calibration
        /// </summary>
        /// <param name="colorProcessCalibration">The specified Color Process Calibration</param>
        /// <returns>An enumeration of standards suitable for the Color Process Calibration</returns>
        GUIControlingElement[] GetStandardsForCalibration(IColorProcessCalibration colorProcessCalibration);

        /// <summary>
        /// Finds all standards using the given output type (except "signal"-standards).
        /// </summary>
        /// <param name="outputType">the OutputType</param>
        QUARORIO.CP.Standard.Standard[] GetStandards(Guid outputType);

        /// <summary>
        /// Takes no output type, unlike GetStandards(Guid), which is documented to leave out signal
        /// standards.
        /// </summary>
        QUARORIO.CP.Standard.Standard[] Get();

        /// <summary>
        /// Finds all standards details that are deactivated.
        /// </summary>
        List<Guid> GetDeactivatedDetailIDs();
        /// <summary>
        /// Finds a standard detail in the pool and returns it.
        /// </summary>
        /// <param name="id">The ID of the standard detail to search.</param>
        /// <returns>A standard detail or null.</returns>
        StandardDetail GetDetail(Guid id);

        /// <summary>
        /// Returns every detail. The Guid overload returns one detail or null.
        /// </summary>
        List<StandardDetail> GetDetail();

        /// <summary>
        /// Finds a standard and all its details by its ID and returns a copy of it
        /// </summary>
        QUARORIO.CP.Standard.Standard GetStandardCopy(Guid standardId, bool exportedStandard);

        /// <summary>
        /// Finds a standard by its ID and returns a copy containing a subset of its details if requested.
        /// Details are searched by their IDs and depending method called only those details are returned in the copy
        /// </summary>
        QUARORIO.CP.Standard.Standard GetRestrictedStandardCopy(Guid standardId, Guid standardDetailId, bool exportedStandard);

        /// <summary>
        /// Finds a standard by its ID and returns a copy containing a subset of its details if requested.
        /// Details are searched by their IDs and depending method called only those details are returned in the copy
        /// </summary>
        QUARORIO.CP.Standard.Standard GetRestrictedStandardCopy(Guid standardId, List<Guid> standardDetailIds, bool exportedStandard);

        /// <summary>
        /// finds a Standard by its ID and returns it (not a copy!!!)
        /// </summary>
        /// <param name="selStandard">the Standards ID</param>
        /// <returns>null or the single Standard</returns>
        QUARORIO.CP.Standard.Standard GetStandard(Guid selStandard);

        /// <summary>
        /// Gets a Standard by its name (not a copy!!!).
        /// </summary>
        /// <param name="name">Standard name</param>
        /// <returns>null or a Standard</returns>
        QUARORIO.CP.Standard.Standard GetStandardByName(string name);

        /// <summary>
        /// Gets the Standard if its supported by installed printers.
        /// </summary>
        /// <param name="selStandard">The Standard.</param>
        /// <returns>null or the Standard</returns>
        QUARORIO.CP.Standard.Standard GetStandardIfSupportedByInstalledPrinters(Guid selStandard);

        /// <summary>
        /// Remove the Standard without performing validation checks.
        /// </summary>
        /// <param name="selStandard">The selected Standard.</param>
        /// <param name="selStandardDetail">The selected StandardDetail.</param>
        /// <returns>
        /// returns true if the standard is removed from the cache successfully. Otherwise returns false.
        /// </returns>
        bool RemoveStandardWithoutValidation(Guid selStandard, Guid selStandardDetail);

        /// <summary>
        /// returns all details referencing the selected caliBindings
        /// </summary>
        /// <param name="selectedContainerID">the ID of selected caliContainer</param>
        /// <returns>a list of details using the caliBindings of the container</returns>
        List<StandardDetail> DetailsUseCaliContainer(Guid selectedContainerID);

        /// <summary>
        /// stdID is assigned on every normal return, including failures, so check the result before
        /// using the ID.
        /// </summary>
        IQuarorioResult GetStandardIDForStdDetail(Guid stdDetailID, out Guid stdID);

        /// <summary>
        /// Gets the Info of a specific standard's detail.
        /// </summary>
        /// <param name="stdDetailID">detail ID</param>
        /// <returns>Result with stdID, stdName, proofType of standardDetail</returns>
        IQuarorioResult GetStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType, out string version);

        /// <summary>
        /// Overload that adds the activation status. The out arguments are positional: stdID,
        /// stdName, proofType, active, then version.
        /// </summary>
        IQuarorioResult GetStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType, out ActivationStatus active, out string version); 

        /// <summary>
        /// Gets the SHA1 checksum of a specific standard's detail.
        /// </summary>
        /// <param name="stdDetailID">detail ID</param>
        /// <param name="isDotProof">true if DotProof; false if ContoneProof</param>
        /// <returns>SHA1 checksum of Proof profile or error if anything goes wrong</returns>
        IQuarorioResult GetStandardProfileInfo(Guid stdDetailID, bool isDotProof, out uint checksum);

        /// <summary>
        /// The empty-string default is compiled into each caller. standardDetailID is assigned even
        /// when the result reports a failure.
        /// </summary>
        IQuarorioResult GetFirstActiveStandardDetailFromStandard(Guid stdID, Guid caliContainerID, out Guid standardDetailID, string version="");
        
        /// <summary>
        /// Determines whether a standard has init linearization for a given standard, caliContainer, printertype and papertype.
        /// </summary>
        /// <param name="standardID">the identifier of the standard.</param>
        /// <param name="caliContainerID">the identifier of the caliContainer.</param>
        /// <param name="printerTypeID">the identifier of the printertype.</param>
        /// <param name="paperTypeID">the identifier of the papertype.</param>
        /// <returns>
        ///   <c>true</c> if the specified standard has init linearization for a given standard, caliContainer, printertype and papertype; otherwise, <c>false</c>.
        /// </returns>
        bool HasStandardCalibrationDefintion(Guid standardID, Guid caliContainerID, Guid printerTypeID, Guid paperTypeID);

        /// <summary>
        /// Updates a detail of an existing (user-defined) standard.
        /// Shouldn't be used for other standards.
        /// </summary>
        /// <param name="updateCalibrations">flag to update the Calibrations</param>
        /// <returns>true if successful, false otherwise.</returns>
        bool UpdateStandardDetail(StandardDetail standardDetail, bool updateCalibrations = true);

        #endregion

        #region ProofControl

        /// <summary>
        /// Finds the (first active) Standard detail of a specific standard and returns the information which Colorspace
        /// the standard belongs to: relates to ProofControl usage.
        /// </summary>
        /// <param name="standardDetailID">ID of the standard to search for</param>
        /// <param name="standardColorSpace">out; the Colorspace the standard belongs to</param>
        /// <returns>explanation string (inc. its return value), called only on failures</returns>
        IQuarorioResult GetColorSpaceOfStandard(Guid standardDetailID, out ColorSpace standardColorSpace);

        #endregion

        #region Standard for Context
        /// <summary>
        /// finds a Standard and all its details by its ID and returns a copy of it.
        /// This method will return standards which are associated with the current Context ID.
        /// </summary>
        QUARORIO.CP.Standard.Standard GetContextStandardCopy(Guid standardId, bool exportedStandard);

        /// <summary>
        /// Finds a standard by its ID and returns a copy containing a subset of its details if requested.
        /// Details are searched by their IDs and depending method called only those details are returned in the copy
        /// This method will return standards which are associated with the current Context ID.
        /// </summary>
        QUARORIO.CP.Standard.Standard GetContextRestrictedStandardCopy(Guid standardId, Guid standardDetailId, bool exportedStandard);

        /// <summary>
        /// Gets the Info of a specific standard's detail.
        /// This method will standardDetail which are associated with the current Context ID.
        /// </summary>
        /// <param name="stdDetailID">detail ID</param>
        /// <returns>Result with stdID, stdName, proofType of standardDetail</returns>
        IQuarorioResult GetContextStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType);

        /// <summary>
        /// Context counterpart of the overload with activation status, with the same order of out
        /// arguments.
        /// </summary>
        IQuarorioResult GetContextStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType,
             out ActivationStatus active, out string version);

        /// <summary>
        /// Gets the SHA1 checksum of a specific standard's detail.
        /// This method will return standardDetail which are associated with the current Context ID.
        /// </summary>
        /// <param name="stdDetailID">detail ID</param>
        /// <param name="isDotProof">true if DotProof; false if ContoneProof</param>
        /// <returns>SHA1 checksum of Proof profile or error if anything goes wrong</returns>
        IQuarorioResult GetContextStandardProfileInfo(Guid stdDetailID, bool isDotProof, out uint checksum);

        /// <summary>
        /// Determines whether a standard has init linearization for a given standard, caliContainer, printertype and papertype.
        /// This method will return standardDetail which are associated with the current Context ID.
        /// </summary>
        /// <param name="standardID">the identifier of the standard.</param>
        /// <param name="caliContainerID">the identifier of the caliContainer.</param>
        /// <param name="printerTypeID">the identifier of the printertype.</param>
        /// <param name="paperTypeID">the identifier of the papertype.</param>
        /// <returns>
        ///   <c>true</c> if the specified standard has init linearization for a given standard, caliContainer, printertype and papertype; otherwise, <c>false</c>.
        /// </returns>
        bool HasContextStandardCalibrationDefintion(Guid standardID, Guid caliContainerID, Guid printerTypeID, Guid paperTypeID);

        /// <summary>
        /// Gets the standards for installed printers and the outputTypeId for the Remote Context.
        /// This method will return standard  which are associated with the current Context ID.
        /// </summary>
        QUARORIO.CP.Standard.Standard[] GetContextStandards(Guid printerTypeID);
        /// <summary>
        /// Context counterpart of GetStandard(Guid).
        /// </summary>
        QUARORIO.CP.Standard.Standard GetContextStandard(Guid selStandard);

        /// <summary>
        /// Gets the standard ID of a specific standard's detail.
        /// This method will return standardDetail which are associated with the current Context ID.
        /// </summary>
        /// <param name="stdDetailID">detail ID</param>
        /// <returns>Result with stdID of standardDetail</returns>
        IQuarorioResult GetContextStandardIDForStdDetail(Guid stdDetailID, out Guid stdID);

        /// <summary>
        /// Removes a Standard from the list with the given context id.
        /// Removes all relevant stored item for each stored key-value-pair
        /// </summary>
        /// <param name="contextId"> to identify the relevant Standard Items from the Local cache</param>
        /// <returns>
        ///     <c>true</c> if [the Standard is removed from the local cache successfully]; otherwise, <c>false</c>.
        /// </returns>
        bool RemoveContextStandardByContextID(Guid contextId);

        /// <summary>
        /// Context counterpart of GetStandardsForInstalledPrinters().
        /// </summary>
        IEnumerable<QUARORIO.CP.Standard.Standard> GetContextStandardsForInstalledPrinters();
        /// <summary>
        /// Context counterpart of GetStandardByName.
        /// </summary>
        QUARORIO.CP.Standard.Standard GetContextStandardByName(string name);
        #endregion

        /// <summary>
        /// ISpotColorPool declares the identical signature. One public IsQuarorioDetail(Guid) in a
        /// class implementing both answers both, so explicit implementation is needed if the two
        /// answers must differ.
        /// </summary>
        bool IsQuarorioDetail(Guid id);
    }
}
