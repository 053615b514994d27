using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ColorConversion;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.JobProtocol;
using QUARORIO.Types;
using QUARORIO.WorkflowProtocol;

namespace QUARORIO.Db
{
    /// <summary>
    /// Most members return bool for success and pass data back through out or ref parameters. An
    /// out parameter is always assigned when the method returns normally, even when it returns
    /// false, so check the bool before using the value.
    /// </summary>
    public interface IDbGUI
    {
        bool PrintImage(Guid imageID);
        bool CancelImage(Guid imageID);

        /// <summary>
        /// items is passed by ref, so the caller must initialise it before the call, and the
        /// implementation may read it as well as replace it. The same applies to every ref string
        /// parameter in this interface.
        /// </summary>
        bool GetQueueItems(Guid printerID, ref string items);
        bool GetJobList(string sortedCol, bool sortAscending, ref string items);
        bool GetHistoryList(string sortedCol, bool sortAscending, ref string items);

        //return all job ids that are dependent from the printer

        bool GetJobsForPrinter(Guid printerID, out Guid[] jobIDs);

        //return the id of hotfolder for file
        bool GetHotfolderIDFromFile(Guid fileID, out Guid hotfolderID);

        //return the name for file
        bool GetFilePathName(Guid fileID, out string fileName);

        bool DeleteUnrecognizedFiles(Guid hotfolderID);

        //orders data for a given frame IDs
        bool GetWorkflowPrinterIDFromFrames(IEnumerable<Guid> frameIDs, out IEnumerable<WorkflowPrinterForFrame> frameInfos);

        //return the ids of all "held" workflow that are sepcified in the result xml
        bool GetParticipatedWorkflowIDsFromJob(Guid jobID, out string workflowIDsXML);

        //return all infos needed about files in a workflow
        bool GetHotfolderFileInfos(Guid hotfolderID, ref string items);

        //Get all hotfolder FileInfos for given Hotfolder
        bool GetHotfolderWorkflowFileCounts(Guid hotfolderID,
            out IEnumerable<WorkflowPrinterFileCount> fileCounts);

        //Get all hotfolder FileInfos for all Hotfolders
        bool GetAllHotfolderWorkflowFileCounts(out IEnumerable<WorkflowPrinterFileCount> fileCounts);

        //return all infos needed about files in a "held" workflow
        bool GetHotfolderFileInfosOfHeldWorkflow(Guid hotfolderID, ref string items);

        //returns hotfolder is needed by the holded workflow
        bool GetHotfolderForWorkflow(Guid workflowID, out Guid hotfolderID);

        //get the count of all files for hotfolder (performce)
        bool GetHotfolderFileCounts(Guid hotfolderID, out int overallCount, out int recognizedCount,
        out int notRecognisedCount);
        /// <summary>
        /// This covers every hotfolder in one call instead of taking a hotfolder id. It returns the
        /// collection through an out parameter, not as three separate counts.
        /// </summary>
        bool GetAllHotfolderFileCounts(out IEnumerable<HotfolderFileCount> allCounts);

        bool GetHotfolderFileCountWithoutProofFiles(Guid hotfolderID, out int overallCount, out int recognizedCount, out int notRecognisedCount);

        //returns all quarorioFileReportEntry depending on fileStausstate
        List<FileReportEntryBase> GetHotfolderFileByStatus(Guid hotfolderID, FileProcessState fileProcessState);

        //GetJobMediaUsage from job
        bool GetMediaSizeUsedByJob(Guid jobID, out double jobMediaSize);

        //Get JobID for Image
        bool GetJobIdFromFrame(Guid frameID, out Guid jobID);

        bool GetLayoutXmlFromJobTable(Guid jobID, out string layoutXml);

        bool SetWorkflow(Guid workflowID, IWorkflowElement workflowElement);

        bool SetHotfolder(Guid hotfolderID, IWorkflowElement workflowElement);

        bool SetPattern(Guid templateID, string patternXML);

        /// <summary>
        /// Unlike the neighbouring Remove methods, this reports failure through the returned
        /// IQuarorioResult rather than through bool plus errorXml. Callers removing several kinds
        /// of element need to handle both shapes.
        /// </summary>
        IQuarorioResult RemoveWorkflow(Guid workflowID);
        bool RemoveHotfolder(Guid hotfolderID, out string errorXml);
        bool RemoveTemplate(Guid templateID, out string errorXml);
        bool RemovePattern(Guid patternID, out string errorXml);

        bool SetStandard(Standard standardEntity);

        /// <summary>
        /// Insert or updates a standard detail
        /// 
        /// </summary>
        /// <param name="standardDetail"></param>
        /// <param name="updateCalibrations">Set this to false to skip calibration assignment section of the
        /// standard detail update method. This checkbox should be set to true in almost all cases. In a particular scenario
        /// where the caller knows he is inserting a new calibration (like a web service) he can onset this to false to speed up 
        /// the method exection. Default value is TRUE.</param>
        /// <returns></returns>
        bool SetStandardDetail(StandardDetail standardDetail, bool updateCalibrations = true);

        /// <summary>
        /// This variant returns its error details in errorXml.
        /// RemoveStandardDetailWithoutValidation has no such output, so its caller gets only the
        /// bool.
        /// </summary>
        bool RemoveStandardDetail(Guid standardDetIDRemoveStandardDetail, out string errorXml);
        bool RemoveStandardDetailWithoutValidation(Guid standardDetID);

        /// <summary>
        /// The four-argument overload adds doInsert. Callers of the three-argument one do not pass
        /// it.
        /// </summary>
        bool SetPrinter(Guid printerID, Guid outputTypeID, string printerXML);

        bool SetPrinter(Guid printerID, Guid outputTypeID, string printerXML, bool doInsert);

        bool GetOutputTypes(out string outputTypesXML);

        /// <summary>
        /// Gets only those printer types, for which the corresponding caliContainerBinding is no longer present or is marked as deleted.
        /// Cali containers cannot be created if a valid caliContainerBinding is not present for the given printer type.
        /// </summary>
        /// <returns></returns>
        bool GetOutOfSupportList(out Dictionary<Guid, string> caliContainerBindingNameDict);

        /// <summary>
        /// This is a batch update, and on failure the reason comes back in errorXml. The paper
        /// type, size and paper Update and Remove methods below follow the same pattern.
        /// </summary>
        bool UpdateOutputTypes(IList<CPTypes.Printer.PrinterTypeSettings> printerTypeSettingsForUpdate, out string errorXml);

        bool SetSpotColor(SpotColor spotColorEntity);

        /// <summary>
        /// Insert or updates a spot color detail
        /// </summary>
        /// <param name="spotColorDetail"></param>
        /// <param name="updateCalibrations">Set this to false to skip calibration assignment section of the
        /// spot color detail update method. This checkbox should be set to true in almost all cases. In a particular scenario
        /// where the caller knows he is inserting a new calibration (like a web service) he can onset this to false to speed up 
        /// the method exection. Default value is TRUE.</param>
        /// <returns></returns>

        bool SetSpotColorDetail(SpotColorDetail spotColorDetail, bool updateCalibrations = true);

        bool RemoveSpotColorDetail(Guid spotColorDetID, out string errorXml);

        bool GetCaliStripCheckerSettings(Guid printerID, out CaliCheckSettings settings);

        /// <summary>
        /// It takes an array, so several containers are written in one call.
        /// </summary>
        bool SetPrinterCaliContainerObject(CaliContainer[] caliContainers);
        
        bool SetPrinterCaliContainerActivationStatus(Guid caliContainerId, CPTypes.ActivationStatus activationStatus);

        bool GetPrinterCaliContainerObjects(Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML, out CaliContainer[] caliContainers);

        /// <summary>
        /// It takes the same four keys as GetPrinterCaliContainerObjects. Use it when only presence
        /// matters and the containers themselves are not needed.
        /// </summary>
        bool ExistsPrinterCaliContainer(Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML);

        bool GetPrinterCaliContainerDetailObject(Guid caliContainerDetailID, out CaliContainer[] caliContainers);

        bool RemoveCaliContainerWithoutValidation(Guid caliContainerID);

        /// <summary>
        /// It returns the same dictionary shape as GetOutOfSupportList: a Guid key with a string
        /// name.
        /// </summary>
        bool GetCaliContainerBindings(Guid printerTypeId, Guid paperTypeId, out Dictionary<Guid, string> caliContainerBindingNameDict);

        /// <summary>
        /// This returns the collection directly, with no bool result, unlike most members here.
        /// </summary>
        ICollection<CPTypes.PaperSettings.PaperTypeClass> GetPaperTypes();
        bool GetPaperTypeNameByID(Guid paperTypeID, out string paperTypeName);

        bool UpdatePaperTypes(IEnumerable<CPTypes.PaperSettings.PaperTypeClass> paperTypes, out string errorXml);
        bool RemovePaperTypes(IEnumerable<CPTypes.PaperSettings.PaperTypeClass> paperTypes, out string errorXml);

        ICollection<CPTypes.PaperSettings.PaperSizeSettings> GetPaperSizes(bool evaluateUsage);
        CPTypes.PaperSettings.PaperSizeSettings GetPaperSizeById(Guid paperSizeId);

        /// <summary>
        /// Retrieves all papersizes that are assigned to the given paper type and sets a flag wether they have been assigned or not.
        /// This is required since e.g. raster print paper sizes must not be assigned to paper types.
        /// <param name="paperType">the id of the paper type</param>
        /// <param name="setInUseFlag"> true when the flag for papersizes that have been used shall be marked</param>
        /// </summary>
        ICollection<CPTypes.PaperSettings.PaperSizeSettings> GetPaperSizesForType(Guid paperType, bool setInUseFlag);

        bool UpdatePaperSizes(IEnumerable<CPTypes.PaperSettings.PaperSizeSettings> paperSizes, out string errorXml);
        bool RemovePaperSizes(IEnumerable<CPTypes.PaperSettings.PaperSizeSettings> paperSizes, out string errorXml);

        ICollection<CPTypes.PaperSettings.Paper> GetPapers();
        CPTypes.PaperSettings.Paper GetPaper(Guid paperTypeId, Guid paperSizeId);

        ICollection<CPTypes.PaperSettings.Paper> GetPapersForOutputType(Guid outputTypeID);

        //get the printer types that can use the paper type, fills an ICollection of IPrintersForType with data
        bool GetPrintersForPaper(Guid paperTypeID, out ICollection<IPrintersForPaperEntry> result);

        bool UpdatePapers(IEnumerable<CPTypes.PaperSettings.Paper> papers, out string errorXml);
        bool RemovePapers(IEnumerable<CPTypes.PaperSettings.Paper> papers, out string errorXml);


        CPTypes.Types.PrinterProperties GetPrinterStatus(Guid printerID);
        /// <summary>
        /// The overload without an id returns an array of PrinterProperties. The overload above
        /// returns a single one for the given printer.
        /// </summary>
        CPTypes.Types.PrinterProperties[] GetPrinterStatus();

        bool WriteJobAndFrames(IJob job);
        bool WriteJobAndFrames(IJob job, bool updateFramesOnly);
        bool WriteJob(IJob job);
        /// <summary>
        /// The two ReadJob overloads differ only in the type of the out parameter, so "out var"
        /// cannot be used: the call is ambiguous and does not compile. Declare the variable as IJob
        /// or string.
        /// </summary>
        bool ReadJob(Guid jobID, out IJob job);
        bool ReadJob(Guid jobID, out string jobXml);

        bool PrintJob(Guid jobID);
        bool PrintAndForceJob(Guid jobID);
        bool PrintNestingJob(Guid jobID);
        bool PrintJob(Guid jobID, CPTypes.PrintStatus currentJobState);

        /// <summary>
        /// This methods cancels a job and all frames that belong to this job.
        /// </summary>
        /// <param name="jobID"></param>
        /// <returns>false if the job cannot be canceled.</returns>
        bool CancelJob(Guid jobID);

        bool HoldJob(Guid jobID);

        bool HoldJobForConfig(Guid jobID);

        bool DeleteJob(Guid jobID);

        /// <summary>
        /// This method deletes the job and additionally it first checks wether all dependend frames did NOT use allocated resources.
        /// </summary>
        /// <param name="jobID"></param>
        /// <returns></returns>
        bool DeleteJobWithoutJobResources(Guid jobID);

        bool ForceDeleteJob(Guid jobID);

        /// <summary>
        /// This method creates and updates the jobs from the selection filter it shuches the job to the always visible fraction
        /// so the job will not be canceled when moveing to history. It is intended to use with the drag for sorting function of the GUI
        /// </summary>
        /// <param name="jobIDs"></param>
        /// <returns></returns>
        bool ForceJobUpdate(Guid[] jobIDs);

        /// <summary>
        /// WriteFrames takes the whole job. WriteFrame takes a single frame plus the id of the job
        /// it belongs to.
        /// </summary>
        bool WriteFrames(IJob job);

        bool WriteFrame(IFrame frame, Guid jobID);

        /// <summary>
        /// ReadFrame has the same overload shape as ReadJob, so the out variable must be declared
        /// as string or IFrame, not with var.
        /// </summary>
        bool ReadFrame(Guid frameID, out string frameXml);

        bool ReadFrame(Guid frameID, out IFrame frame);

        bool ReadFrameStateXml(Guid frameID, out string frameXml);

        // cancels a certain frame and if the job belongs to configuration frame a new job with no configuration image will be generated
        bool DeleteFrame(Guid frameID);

        // this methods reads out the jobnames of the jobs which have a stripreference the given stripID
        bool GetJobNamesFromFramesForStripID(Guid stripID, out string[] jobNames);

        // this methods reads out the jobnames of the jobs which have a standard detail reference the given standardDetailID
        bool GetJobNamesFromFramesForStdDetailID(Guid standardDetailID, out string[] jobNames);

        /// <summary>
        /// The result is an IQuarorioResult rather than a bool, so the caller can see why the
        /// restart attempt failed.
        /// </summary>
        IQuarorioResult TryToRestart(Guid printerID, int waitForUserActionUseCase);


        bool GetFramesForJob(Guid jobID, out Guid[] frameIDs);
        
        /// <summary>
        /// Dictionary keys are unique, so each key id appears at most once and maps to exactly one
        /// other id.
        /// </summary>
        Dictionary<Guid, Guid> GetFramesForJobs();

        bool TrytoReleaseFile(Guid frameID);
        bool GetPrinterForJob(Guid jobID, out Guid printerID);
        bool UpdateJobPriorityAndUpdateTimeColums(Guid jobID, int prirority, DateTime updateTime);
        /// <summary>
        /// Two booleans come back: the return value and resourcesUsedByOtherJob. Check the return
        /// value before relying on the out value.
        /// </summary>
        bool IsImportedJobResourceFolderUsedByOther(Guid jobId, string folder, out bool resourcesUsedByOtherJob);
       
        /// <summary>
        /// It returns the Guid directly, with no separate success flag.
        /// </summary>
        Guid GetWorkflowIdFromImageFrameForJob(Guid jobID);

        /// <summary>
        /// Both lists are out parameters, so they are assigned whenever the method returns. Inspect
        /// the result before using them.
        /// </summary>
        IQuarorioResult GetFramesForAnalysis(out List<IFrame> frames, out List<Guid> jobIds);

        bool GetFramesForNesting(out IEnumerable<Guid> frameIds);

        List<IJob> GetJobsForNesting();

        List<IJob> GetJobsNotInNesting();

        bool GetNestingParametersForFrame(Guid frameID, ref string nestingParametersXML);
        bool GetPrinterJobAddons(System.Guid printerID, ref string labelXML, ref string stripXML);
        bool GetPrinterLoad(Guid currPrinterID, bool checkRip, out double currPrinterLoad);

        #region JobProtocol Servicess

        /// <summary>
        /// This method writes a fault or success entry in to database for a passed job.
        /// </summary>
        /// <param name="jobID">Associated job id.</param>
        /// <param name="operationResult">The result of the operation.</param>
        /// <returns></returns>
        IQuarorioResult SetJobProtocolEntry(Guid jobID, IQuarorioResult operationResult, DateTime time);

        /// <summary>
        /// This method returns an Xml document that contains a filtered job history.
        /// </summary>
        /// <param name="jobID">Associated job id.</param>
        /// <param name="filter">the filter.</param>
        /// <param name="jobProtocolXML">An out parameter that represents a job protocol filtered xmldocument for a job.</param>
        /// <returns></returns>
        IQuarorioResult GetJobProtocol(Guid jobID, JobProtocolFilter filter, out string jobProtocolXML);

        /// <summary>
        /// Gets all job prptocol entries for the given job id.
        /// </summary>
        /// <param name="jobID">Associated job id.</param>
        /// <param name="entryCollection">out parameter that holds entry ids.</param>
        /// <returns></returns>
        IQuarorioResult GetJobProtocolEntriesForJob(Guid jobID, out IList<Guid> entryCollection);

        #endregion JobProtocol Servicess

        #region WorkflowProtocol Servicess

        /// <summary>
        /// This method writes a fault or success entry in to database for a passed job.
        /// </summary>
        /// <param name="workflowID">Associated workflow id.</param>
        /// <param name="operationResult">The result of the operation.</param>        
        /// <returns></returns>
        IQuarorioResult SetWorkflowProtocolEntry(Guid workflowID, IQuarorioResult operationResult, DateTime time);

        /// <summary>
        /// This method returns an Xml document that contains a filtered job history.
        /// </summary>
        /// <param name="workflowID">Associated workflow id.</param>
        /// <param name="filter">the filter for xml doc.</param>
        /// <param name="workflowProtocolXML">An out parameter that represents a job protocol filtered xmldocument for a job.</param>
        /// <returns></returns>
        IQuarorioResult GetWorkflowProtocol(Guid workflowID, WorkflowProtocolFilter filter, out string workflowProtocolXML);

        #endregion WorkflowProtocol Servicess

        /// <summary>
        /// This method returns the accounting data for the passed job.
        /// It reads the dbInfo column. The column structure is: <br/>"MediaUsage_sqm=xxx;InkUsage_ml=yyy"<br/>
        /// An accounting entry consists of:<ul>
        /// <li>MediaUsage_sqm - value</li>
        /// <li>InkUsage_ml - value</li></ul>
        /// To version control the column in the future we will add an "ExtendedData" name value pair to the value column<br/>
        /// if this is the case an even newer version of the this service will handle separation
        /// </summary>
        /// <param name="aJobGuid">The job guid for which we want to retrieve accounting data.</param>
        /// <param name="mediaUsage_SqrM">media usage in square meters</param>
        /// <param name="totalInkUsage_ml">total ink usage in milliliters</param>
        /// <param name="isJobAccountingDataAvailable">bool that indicates the job accounting data availability.</param>
        /// <returns>a CPTypes.QuarorioResult.QuarorioResult object that holds an error value if the operation failed.</returns>
        IQuarorioResult GetJobAccountingData(Guid aJobGuid, out double mediaUsage_SqrM, out double totalInkUsage_ml, out bool isJobAccountingDataAvailable);

        /// <summary>
        /// This method stores the job accounting data stored in the dbInfo column.
        /// </summary>
        /// <param name="aJobGuid">The guid for the job for which we want to save the accounting data.</param>
        /// <param name="mediaUsage_SqrM">media usage in square meters</param>
        /// <param name="totalInkUsage_ml">total ink consumption in milliliters</param>
        /// <returns></returns>
        IQuarorioResult SetJobAccountingData(Guid aJobGuid, double mediaUsage_SqrM, double totalInkUsage_ml);

        /// <summary>
        /// Reading yields three separate outputs for one pair of colour spaces.
        /// WriteColorConversionPolicy takes the same data bundled as a single
        /// IColorConversionPolicyProperty.
        /// </summary>
        IQuarorioResult ReadColorConversionPolicy(ColorSpace inputCS, ColorSpace outputCS, out eColorConversionPolicy policy, out string profile, out ICCRenderingIntent intent);

        IQuarorioResult WriteColorConversionPolicy(IColorConversionPolicyProperty prop);

        bool GetImageConnectJobInfo(Guid guid, ref string imageConnectInfoXML);

        /// <summary>
        /// Builds a string with all jobs known by the database     
        /// </summary>
        /// <param name="sortedCol">Sorting parameter</param>
        /// <param name="sortAscending">Ascending flag for the sort</param>
        /// <param name="items">In/Out cell with the compiled string</param>        
        /// <returns>false if there an exception occurred</returns>
        bool GetAllJobsList(string sortedCol, bool sortAscending, ref string items);        

        /// <summary>
        /// Gets all jobs by context ID for external common ID based local job management.
        /// </summary>
        /// <param name="contextId">The context ID</param>
        /// <param name="jobIDs">out parameter that holds job IDs.</param>
        /// <returns>success if the operation could be performed.</returns>
        bool GetAllJobsByContextID(Guid contextId, out List<Guid> jobIDs);

        bool RemoveStandardWithNoDetails();

        IDBEntities Entities { get; }

        /// <summary>
        /// items is a ref to an interface, so the implementation may replace the object it refers
        /// to. Read items after the call rather than keeping the earlier reference.
        /// </summary>
        bool GetAllUnusedItems(ref IActivationItemsHandle items);

        /// <summary>
        /// Each Deactivate method takes a batch of ids of one kind of item.
        /// </summary>
        bool DeactivateSpotColorDetails(List<Guid> spotColorDetails);

        bool DeactivateStandardDetails(List<Guid> standardDetails);

        // deactivate calibration and calisets
        bool DeactivateCalibrations(List<Guid> calibrations);

        bool DeactivatePapers(List<Guid> papers);
    }

    /// <summary>
    /// Hotfolder interface used by QuarorioControlService. This interface is used to control
    /// hotfolder functionality in QuarorioControlService.
    /// </summary>   
    [ComVisible(true)]
    [Guid("7995CFA1-4309-4085-8F80-FF3C0645A93B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbHotFolder2
    {
        /// <summary>
        /// Starts a hotfolder run. When the run is active registering newly registered hotfolder files is possible
        /// After a hotfolder run has been started registering  and typing files needs to be started by calling respective
        /// functions.
        /// </summary>
        /// <param name="hotfolderID">ID of hotfolder</param>
        /// <returns>success or failure</returns>
        bool StartHFFile(Guid hotfolderID);


        /// <summary>
        /// Registers new hotfolder file from the hotfolder given with HotfolderID. After registering typing status of the 
        /// file is irrepresentable unless it has not been typed before.
        /// </summary>
        /// <param name="hotfolderID">ID of hotfolder</param>
        /// <param name="fileName">name of file</param>
        /// <param name="createdTime">createColumn</param>
        /// <param name="lastModifiedTime">modified column</param>
        /// <param name="useCreated">indicates if created time was used to register the file</param>
        /// <param name="useModified">indicates if modified time was used to register the file</param>
        /// <param name="hfParams">parameters of hotfolder</param>
        /// <returns>success or failure</returns>
        bool RegisterHFFile(Guid hotfolderID, string fileName, long createdTime,
                            long lastModifiedTime, bool useCreated, bool useModified, string hfParams);

        /// <summary>
        /// Stops Hotfolder run. After a successful stop only reqistering hotfolder files is possible.
        /// </summary>
        /// <param name="hotfolderID">id of hotfolder</param>
        /// <param name="cancelRun"></param>
        /// <returns>success or failure</returns>
        bool StopHFFile(Guid hotfolderID, bool cancelRun);

        /// <summary>
        /// Starts the typing process of registered hotfolder files. After start the status of a file can be set to be unknown, 
        /// if the file was registered again.
        /// </summary>
        /// <param name="hotfolderID"></param>
        /// <param name="fileXML">XML showing files to type</param>
        /// <returns>success or failure</returns>
        bool StartHFType(Guid hotfolderID, ref string fileXML);

        /// <summary>
        /// Registers the typng of a file. the method takes care for the changing of the parameter only if the time stamp is greater than
        /// the last modified timestamp of the hotfolder
        /// </summary>
        /// <param name="fileID">identifies file in database</param>
        /// <param name="hotfolderID">hotfolder ID only for performance</param>        
        /// <param name="fileParams">hotfolder Params</param>
        /// <param name="fileStatus"> not recognized, recognized, file error</param>
        /// <returns>success or failure</returns>
        bool TypeHFFile(Guid fileID, Guid hotfolderID, string fileParams, int fileStatus);

        /// <summary>
        /// Stops typing of hotfolder files.
        /// </summary>
        /// <returns>success or failure</returns>
        bool StopHFType();

        /// <summary>
        /// Starts the combining process of hotfolder files. After this it is save to call CombineHFFiles and add the resulting information to the db.
        /// </summary>
        /// <param name="workflowID">ID of workflow in processing</param>
        /// <param name="hotfolderID">ID of hotfolder of working workflow</param>
        /// <param name="fileXMLUsePattern">output of filenames in pattern</param>
        /// <param name="fileXMLIgnorePattern">Output of filenames ignoring pattern</param>
        /// <returns>success or failure\</returns>
        bool StartHFCombine(Guid workflowID, Guid hotfolderID, ref string fileXMLUsePattern, ref string fileXMLIgnorePattern);

        /// <summary>
        /// Combines files for one job / frame / image with version information to one job. also 
        /// </summary>
        /// <param name="workflowID">ID of workflow in processing</param>
        /// <param name="patternID">ID of pattern to use</param>
        /// <param name="filesXML">selected images defined by hotfolderservice</param>
        /// <param name="newFrameID">out parameter holding Guid of new created Frame object</param>                
        /// <param name="imageTreeXml">Out parameter holding meta information and image structure as XML</param>
        /// <param name="pageNumber">number of page that shall be extracted, value 0 represents first page, multi file version extraction is not supported.</param>
        /// <returns>success or failure</returns>
        bool CombineHFFiles(Guid workflowID, Guid patternID, string filesXML, out Guid newFrameID, ref string imageTreeXml, int pageNumber);

        /// <summary>
        /// Adds, combines Files as job / frame with version information to database. The job is marked as recognized.
        /// </summary>
        /// <param name="workflowID">ID of workflow in processing</param>
        /// <param name="patternID">ID of pattern to use</param>
        /// <param name="filesXML">selected images defined by hotfolderservice</param>
        /// <param name="pageNumber">number of page of proof to use</param>
        /// <param name="isRecognized">out parameter holding indicator if the file was recognized.</param>
        /// <param name="proofFileXml">Out parameter holding proof document xml as string.</param>
        /// <returns>success or failure</returns>
        bool CreateProofXml(Guid workflowID, Guid patternID, string filesXML, int pageNumber, out bool isRecognized, ref string proofFileXml);

        /// <summary>
        /// Sets a status string in the hfTable entry representing a running combine process.
        /// </summary>
        /// <param name="statusString">status to be set.</param>
        /// <param name="isError">Indicator if is error entry.</param>
        /// <returns>success or failure.</returns>
        bool StopHFCombine(string statusString, bool isError);

        /// <summary>
        /// Gets the page count of a file using the pattern (evaluates the detection class id) the file and the image node XML, 
        /// which is supposed to be xml representation of the detectedImages dictionary. 
        /// 
        /// Since .net remoting does not allow to pass out references of the Dictionary a datacontract XML format is used to transfer the 
        /// dictionary items to the proxy object. <see cref="CombineFilesForPatternWrapper.DetectedImagesDictionaryXml"/>
        /// </summary>
        /// <param name="file">File to be counted.</param>
        /// <param name="patternID">Pattern to be used.</param>
        /// <param name="pageCount">Out parameter holding the page count.</param>
        /// <param name="pageNumbers">Out parameter holding all page numbers of all found images.</param>
        /// <param name="imagesXml">Out parameter holding xml representation of all detecteded images with their page numbers, this XML is inused by the proxy to do additional operations.</param>
        void GetPageCount(string file, Guid patternID, out int pageCount, out string[] pageNumbers, out string imagesXml);

        /// <summary>
        /// Updates the TreeFileCollection XML passed to the outparamter filesXML inside method CombineHFFiles 
        /// by detected images found into <see cref="CombineFilesForPattern"/> to make it available inside hotfolderservice.
        /// </summary>
        /// <param name="filesXML">XML representation of TreeFileCollection</param>
        /// <returns></returns>
        bool CombineHFFilesError(string filesXML);

        /// <summary>
        /// Calls methods which moves files to first state for next round of processing.
        /// </summary>
        /// <returns></returns>
        bool NextRoundHF();
    }

    
    /// <summary>
    /// ReadDbInfo has the same signature as IDbReadInfo.ReadDbInfo, so one public method on a class
    /// satisfies both interfaces.
    /// </summary>
    public interface IDbInfo
    {
        bool ReadDbInfo(string id, string key, out string value);
        bool FindDbInfo(string id, string valueToFind, out string key, out string value);
        bool WriteDbInfo(string id, string key, string value);
        bool ReadAllDetails(string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids);
        bool ReadAllTitles(out List<string> titles);
    }

    public interface IDbJobAccessManaged
    {
        bool GetFilePaths4AllHistoryJobs(out List<DbJobFile> allHistoryJobsFiles);
        bool GetFilePaths4Job(Guid JobID, out List<DbJobFile> jobFiles);
        bool GetFileMovedTo(Guid ID, out string OldFileName, out string NewFileName);
        /// <summary>
        /// It returns void, so the caller gets no success flag, unlike the other members.
        /// </summary>
        void DeleteFileMovedToEntry(Guid id);
        bool ReplaceFileName4Job(Guid jobID, string oldName, string newName);
        List<Guid> GetAllReadyJobIds();
    }

    public interface IDbJobState
    {
        JobState Get(Guid jobId);
    }

    /// <summary>
    /// ComVisible(false) keeps this interface out of COM. Its members return generic List types,
    /// which COM interop cannot expose.
    /// </summary>
    [ComVisible(false)]
    public interface IDbLabelTemplate
    {
        List<CPTypes.Classes.LabelTemplateEntity> GetLabelTemplates(bool userDefinedOnly);
        List<CPTypes.Classes.LabelTemplateEntity> GetLabelTemplatesByCategory(BasicTypes.Types.LabelCategoryType categoryType);
        CPTypes.Classes.LabelTemplateEntity GetSingleLabelTemplate(Guid id);
        CPTypes.Classes.LabelTemplateEntity GetDefaultQuarorioImageLabel();
        CPTypes.Classes.LabelTemplateEntity GetLabelTemplateByName(string name);
        CPTypes.Classes.LabelTemplateEntity GetDefaultQuarorioJobLabel();
        bool AddLabelTemplate(CPTypes.Classes.LabelTemplateEntity labelTemplate);
        bool RemoveLabelTemplate(Guid id);
        bool UpdateLabelTemplate(CPTypes.Classes.LabelTemplateEntity labelTemplate);
    }
    
    /// <summary>
    /// This interface is exposed to COM with a fixed GUID and an IUnknown-based layout. COM clients
    /// call members by vtable position in declaration order, so adding, removing, reordering or
    /// re-typing a member breaks compiled clients unless the GUID changes as well.
    /// </summary>
    [ComVisible(true)]
    [Guid("3F611F61-2BA2-4e80-B736-417CFBFC43D4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbPostAction
    {
        bool StartPAUpdate(ref string fileXML);
        bool RemovePAFile(Guid fileID);
        /// <summary>
        /// timestamp is a ref long, so initialise it before the call; the implementation writes the
        /// value back into it.
        /// </summary>
        bool ReadPATimestampFromFile(Guid fileID, ref long timestamp);
        bool SetPATimestampToFile(Guid fileID);
        bool SetPABackupFile(Guid fileID, string fileXML);
        bool SetPAError(Guid fileID, string errorXML);
        bool UpdatePASettings(Guid fileID, string postActionXML);
        bool StopPAUpdate();
    }
    
    /// <summary>
    /// The same COM vtable rule applies: member order and signatures are fixed by the GUID.
    /// </summary>
    [ComVisible(true)]
    [Guid("54AD8AA0-CA2B-1866-1866-629EA53E98E8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbPostActionMoveFiles
    {
        /// <summary>
        /// It returns void, so failures are not reported back through this call.
        /// </summary>
        void MovedFileFromTo(Guid OldFileID, string NewFileName);
    }

    /// <summary>
    /// Get has two overloads: with an id it returns one PrinterCali, without arguments it returns a
    /// collection.
    /// </summary>
    public interface IDbPrinterCali
    {
        QUARORIO.CP.Printer.PrinterCali Get(Guid id);

        QUARORIO.CP.Printer.PrinterCaliColection GetByPrinter(Guid printerID);

        QUARORIO.CP.Printer.PrinterCaliColection Get();

        QUARORIO.CP.Printer.PrinterCaliColection GetPrinterCaliFromContainer(Guid printerID, Guid paperTypeID, string hardwareXML);

        /// <summary>
        /// This method does not cleanup unused papers. To cleanup unused papers it is neccessary to call the method CleanUpUnusedPrinterCalies, too.
        /// </summary>
        /// <param name="printerCali">Printer cali to be removed.</param>
        /// <returns>Success or failure.</returns>
        bool RemovePrinterCalibration(Guid printerCali);

        /// <summary>
        /// As noted on RemovePrinterCalibration, cleanup is a separate call, and it works per
        /// printer.
        /// </summary>
        bool CleanUpUnusedPrinterCalies(Guid printerID);

        bool SetPrinterCali(string printerCaliUpdateXML);

        bool Set(QUARORIO.CP.Printer.PrinterCali printerCali);
    }

    public interface IDbPrinterPaper
    {
        QUARORIO.CP.Printer.PrinterPaper[] Get();

        QUARORIO.CP.Printer.PrinterPaper Get(Guid id);

        bool Set(QUARORIO.CP.Printer.PrinterPaper printerPaper);
        bool Set(IEnumerable<QUARORIO.CP.Printer.PrinterPaper> printerPapers);

        bool Remove(QUARORIO.CP.Printer.PrinterPaper printerPaper);
        /// <summary>
        /// Only the batch Remove takes removePrinterTypePaper. The single-item Remove has no such
        /// flag.
        /// </summary>
        bool Remove(IEnumerable<QUARORIO.CP.Printer.PrinterPaper> printerPapers, bool removePrinterTypePaper);
    }

    public interface IDbPrinterTypePaper
    {
        QUARORIO.CP.Printer.PrinterTypePaperAssignment[] Get();

        QUARORIO.CP.Printer.PrinterTypePaperAssignment Get(Guid printerType, Guid paperType);

        bool Set(QUARORIO.CP.Printer.PrinterTypePaperAssignment printerTypePaper);
        bool Set(IEnumerable<QUARORIO.CP.Printer.PrinterTypePaperAssignment> printerTypePaper);

        bool Remove(QUARORIO.CP.Printer.PrinterTypePaperAssignment printerTypePaper);
        bool Remove(IEnumerable<QUARORIO.CP.Printer.PrinterTypePaperAssignment> printerTypePaper);
    }

    /// <summary>
    /// This is a COM-visible interface with a fixed GUID, so member order and signatures must stay
    /// as they are for existing COM clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("A69AA34D-132D-431d-B072-58D18F7F6314")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbProcessing
    {
        // gets a job to print
        bool GetPrintForProcess(Guid outputID, ref Guid collectionID, ref string xmlJob);

        /// <summary>
        /// The status is passed as a plain int, so any value arrives unchecked by the type system.
        /// </summary>
        bool SetPrintStatus(Guid collectionID, int printStatus, string printMessage);

        /// <summary>
        /// set the printprogress, Value range 0.0 to 100.0 percent 
        /// </summary>
        /// <param name="collectionID"></param>
        /// <param name="printProgress"></param>
        /// <returns></returns>
        bool SetPrintProgress(Guid collectionID, short printProgress);

        bool EndPrintProcess(Guid collectionID, string printMessage, int controllingStatus);

        // writes a job protocol entry for the given job
        bool SetJobProtocolEntry(Guid jobID, ref string operationResultXML, long time);

        // sets the measurement result for an strip image
        bool SetMeasurementResult(Guid frameID, Guid stripID, byte[] data, ulong size);

        // gets the measurement result for an output type
        bool GetMeasurementResult(Guid resultID, out Guid frameID, out Guid stripID, out byte[] data);

        /// <summary>
        /// This overload returns a generic List&lt;string&gt;, which COM interop cannot expose. It
        /// is hidden from COM and can only be called from .NET.
        /// </summary>
        [ComVisible(false)]
        bool GetMeasurementResult(Guid frameID, out List<string> measurements);

        // returns the proof control standard for a strip id and standard id TPP
        bool GetProofControlStandard(Guid frameId, Guid stripId, Guid stdID, out string proofControlStandardsXML);

        // returns the defintion file for a ControlStrip e.g. TPP 
        bool GetControlStripDefinitionFile(Guid frameID, Guid stripID, out string definitionFile);

        // returns the control settings for proof control e.g. standardAfterGain
        bool GetProofControlSettings(out string settings);

        // writes the evaluation result of a measurement read from drive and the calibration values of one caliSet to Db
        bool SetEvaluationResult(Guid stripID, Guid frameID, Guid standardID, Guid caliSetID, string evaluationResult);

        // returns the evaluation results for the given parameters
        bool GetEvaluationResult(Guid stripID, Guid frameID, Guid standardID, Guid caliSetID, out string[] evaluationResultsArray);

        /// <summary>
        /// This method obtains the ProofControlEvaluation xml for a given ProofControlEvaluation id
        /// </summary>       
        /// <param name="evaluationXml"></param>
        /// <returns></returns>
        bool GetEvaluationXml(Guid proofControlEvaluationId, out string evaluationXml);
    }

    //these interfaces could be found in any other object too
    public interface IDbModify : IDbReadonly
    {
        /// <summary>
        /// IDbModify inherits IDbReadonly, which is IDisposable, so whoever obtains an instance
        /// must dispose it, for example with using. Each operation has a table overload and a tuple
        /// overload. The tuple is the same (statement, parameters) pair that the IQuarorioTable
        /// query methods build from an IDbAdaption.
        /// </summary>
        int Delete(IQuarorioTable delTable);
        int Delete((string, IEnumerable<DbParameter>) stmtWithPar);

        int Insert(IQuarorioTable insTable);
        int Insert((string, IEnumerable<DbParameter>) stmtWithPar);

        int Update(IQuarorioTable updTable);
        int Update((string, IEnumerable<DbParameter>) stmtWithPar);
    }

    public interface IDbOrderFile
    {
        void Set(OrderFile orderFile);
    }

    public interface IDbPool
    {
        QUARORIO.CPTypes.PoolPrinter[] GetPrinterData();
    }

    public interface IDbReadonly : IDisposable
    {
        // Queries a table with this vars
        //  - columns to show
        //  - where filter (string)   
        // returns a DataSet
        DataSet Select(IQuarorioTable selTable);
        /// <summary>
        /// This takes a statement already built, for example by SelectQuery with Adaption, together
        /// with its parameters.
        /// </summary>
        DataSet Select(( string, IEnumerable<DbParameter>) stmtWithPar);

        // Queries a table with this vars
        //  - columns to show
        //  - where filter (string)   
        bool Select(IQuarorioTable selTable, ProcessRowDelegate dataSink);
        /// <summary>
        /// The delegate receives a DbDataReader, which is forward-only and valid only while the
        /// select runs. Copy values out inside the callback and do not keep the reader.
        /// </summary>
        bool Select((string, IEnumerable<DbParameter>) stmtWithPar, ProcessRowDelegate dataSink);

        byte[] GetBlobData(IQuarorioTable selTable);
        byte[] GetBlobData((string, IEnumerable<DbParameter>) stmtWithPar);
        /// <summary>
        /// This is the adapter to pass to the IQuarorioTable query methods when building statements
        /// for this connection.
        /// </summary>
        IDbAdaption Adaption { get; }
    }

    public interface IDbRemoteJob
    {
        List<IUploadTask> GetAllRemoteJobs();
        IUploadTask GetData(Guid id);
        bool SaveData(IUploadTask data);
        bool UpdateRemoteJob(IUploadTask data);
        bool DeleteRemoteJobs(List<Guid> id);
    }

    /// <summary>
    /// Suspend and Resume are a pair. Wrapping the work between them in try/finally keeps Resume
    /// running when that work throws.
    /// </summary>
    public interface IDbTrigger
    {
        /// <summary>
        /// suspend all database triggers / async db-updates
        /// </summary>
        /// <seealso cref="ResumeDbUpdates"/>
        /// <returns></returns>
        bool SuspendDbUpdates();

        /// <summary>
        /// resume all database triggers / async db-updates
        /// </summary>
        /// <returns></returns>
        bool ResumeDbUpdates();

        System.DateTime GetLastPrinterTableInsertUpdateAccess();
    }

    /// <summary>
    /// This is COM-visible with a fixed GUID and IUnknown layout, so member order and signatures
    /// are part of the binary contract.
    /// </summary>
    [ComVisible(true)]
    [Guid("A9691EB5-250F-4498-BF4F-AF639C15EFF3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbTypesForCom
    {
        // returns all file types
        bool GetDbFileSettings(out string typesXML);

        // returns all image types for a given native type       
        bool GetImageTypesForNativeType(Guid nativeTypeID, ref string typesXML);
    }

    /// <summary>
    /// Interface to access database updates. This is now defined in quarorioData. This interface is implemented by QuarorioDataAccess class.
    /// The DbItem class is (inter alia) integrated into dbItems defined inside DBEntities.cs to replace previous method of exchanging database items.
    /// </summary>
    public interface IQuarorioTable
    {
        (string, IEnumerable<DbParameter>) DeleteQuery(IDbAdaption adapt);
        (string, IEnumerable<DbParameter>) InsertQuery(IDbAdaption adapt);
        (string, IEnumerable<DbParameter>) UpdateQuery(IDbAdaption adapt);
        (string, IEnumerable<DbParameter>) SelectQuery(IDbAdaption adapt);
    }

    /// <summary>
    /// The members are getters only, so consumers cannot change an entry.
    /// </summary>
    public interface IPrintersForPaperEntry
    {
        Guid PrinterType { get; }
        string PrinterName { get; }
        bool IsInUse { get; }
        string AdvancedPaperXml { get; }
    }

    public interface IPrnServiceUnitTests
    {
        bool GetJobXml(Guid jobId, Guid printerId, out string jobXml);
    }

    public interface IProofControlAccess
    {
        /// <summary>
        /// The lookup maps a Guid to a pair of a string and a list of strings. caliSetID is a
        /// single value for the whole job.
        /// </summary>
        IQuarorioResult GetRelatedProofControlEvalResultsForJob(Guid jobID, out Guid caliSetID, out IDictionary<Guid, KeyValuePair<string, List<string>>> frameToEvalResultsLUT);
        IQuarorioResult GetRelatedJobAndFrameForProofControlEvalResult(Guid proofControlAddOnPrimKey, out Guid jobPrimKey, out Guid framePrimKey);
    }

    public delegate void LoadingDelegate(string name);

    /// <summary>
    /// It returns bool for each row, so the callback can report a result per row.
    /// </summary>
    public delegate bool ProcessRowDelegate(DbDataReader reader);
}
