using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;

namespace QUARORIO.Db
{
  /// <summary>Interface for database operations related to GalvaFen files, images, (command)tickets and the associated items</summary>
    public interface IDbGalvaFen
    {
	  /// <summary>Gets the last printed date for the specified job</summary>
	  /// <param name="lastPrinted">The last print date</param>
	  /// <param name="jobId">The GMP or PS id of the job</param>
	  /// <returns>True if the operation was successful</returns>
      bool GetLastPrintedDateForJob(ref DateTime lastPrinted, Guid jobId);

      /// <summary>Gets a GalvaFen file with its id from the file table</summary>
      /// <param name="fileId">The id of the file</param>
      /// <param name="relatedGalvaFenFile">The reference to the GalvaFen file</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenFileByFileId(Guid fileId, out DTOGalvaFenFile relatedGalvaFenFile);

      /// <summary>Gets GalvaFen files with their jobticket ids from the file table</summary>
      /// <param name="jobticketId">The jobticket ids of the file</param>
      /// <param name="galvaFenFiles">Th list of the GalvaFen File obects</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenFilesForJobticket(Guid jobticketId, out List<DTOGalvaFenFile> galvaFenFiles);

      /// <summary>Gets GalvaFen files with their frame guids from the file table</summary>
      /// <param name="frameId">The frame ids of the image</param>
      /// <param name="galvaFenFiles">The list of the GalvaFen File objects</param>
      /// <param name="hasGalvaFenImage">A value that indicates whether or not a GalvaFen image exists for the frame</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenFilesForFrame(Guid frameId, out List<DTOGalvaFenFile> galvaFenFiles, out bool hasGalvaFenImage);

      /// <summary>Gets a boolean that determines whether a GalvaFen image exists for a frame from the file table</summary>
      /// <param name="frameId">The frame id of the image</param>
      /// <param name="hasGalvaFenImage">A value that determines whether a GalvaFen image exists for a frame from the file table</param>
      /// <returns>True if the Get was successful</returns>
      bool HasGalvaFenImageForFrame(Guid frameId, out bool hasGalvaFenImage);

      /// <summary>Gets a GalvaFen file from the file table</summary>
      /// <param name="id">The id of the GalvaFen file</param>
      /// <param name="galvaFenFile">The reference to the GalvaFen file</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenFile(Guid id, out DTOGalvaFenFile galvaFenFile);

      /// <summary>Removes a GalvaFen file from the file table</summary>
      /// <param name="id">The id of the GalvaFen file to remove</param>
      /// <returns>True if the remove was successful</returns>
      bool RemoveGalvaFenFile(Guid id);
      
      /// <summary>Adds or updates a GalvaFen file to the file table</summary>
      /// <param name="galvaFenFile">The GalvaFen file to add or update</param>
      /// <returns>True if the add or update was successful</returns>
      bool AddOrUpdateGalvaFenFile(DTOGalvaFenFile galvaFenFile);

      /// <summary>Gets the deleted GalvaFen images list that needs to be send to GMP</summary>
      /// <param name="galvaFenImages">List of GalvaFen images that are deleted by GalvaFen but not by CP</param>
      /// <returns>True if the Get was successful</returns>
      bool GetUnsendDeletedGalvaFenImages(out List<DTOGalvaFenImage> galvaFenImages);

      /// <summary>Gets the GalvaFen images for the specified image</summary>
      /// <param name="galvaFenImages">The resulting list of GalvaFen images</param>
      /// <param name="galvaFenImage">The GalvaFen image for which a list of images must be returned</param>
      /// <returns>True if the operation was successful</returns>
      bool GetGalvaFenImageReprints(out List<DTOGalvaFenImage> galvaFenImages, DTOGalvaFenImage galvaFenImage);

      /// <summary>Gets the GalvaFen images for the jobticket id</summary>
      /// <param name="galvaFenImages">Th list of the GalvaFen File obects</param>
      /// <param name="jobticketId">The jobticket ids of the file</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenImagesForJobticket(out List<DTOGalvaFenImage> galvaFenImages, Guid jobticketId);

      /// <summary>Gets the GalvaFen images</summary>
      /// <param name="galvaFenImages">If successful the resulting GalvaFen images</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenImages(out List<DTOGalvaFenImage> galvaFenImages);
      
      /// <summary>Gets a GalvaFen image with the specified frame is</summary>
      /// <param name="frameId">The frame guid</param>
      /// <param name="galvaFenImage">If successful the resulting GalvaFen image</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenImageForFrameId (Guid frameId, out DTOGalvaFenImage galvaFenImage); 
      
      /// <summary>Gets a GalvaFen image with the specified id</summary>
      /// <param name="id">The id of the GalvaFen image</param>
      /// <param name="galvaFenImage">If successful the resulting GalvaFen image</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenImage(Guid id, out DTOGalvaFenImage galvaFenImage);
      
      /// <summary>Removes a GalvaFen image from the image table</summary>
      /// <param name="id">The id of the GalvaFen image to remove</param>
      /// <returns>True if the remove was successful</returns>
      bool RemoveGalvaFenImage(Guid id);
      
      /// <summary>Adds or updates a GalvaFen image to the image table</summary> 
      /// <param name="galvaFenImage">The GalvaFen image to add or update</param>
      /// <returns>True if the add or update was successful</returns>
      bool AddOrUpdateGalvaFenImage(DTOGalvaFenImage galvaFenImage);

      /// <summary>Gets the command ticket the specified file is a part of</summary>
      /// <param name="fileId">The internal id of the file</param>
      /// <returns>The command ticket to which the specified file belongs. Null if the file could not be found</returns>
      DTOGalvaFenTicket GetGalvaFenTicketForFile(Guid fileId);

      /// <summary>Gets the GalvaFen jobtickets</summary>
      /// <param name="commandTickets">If successful the resulting GalvaFen command tickets</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenJobTickets(out List<DTOGalvaFenTicket> commandTickets);

      /// <summary>Gets the GalvaFen commandtickets</summary>
      /// <param name="commandTickets">If successful the resulting GalvaFen command tickets</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenCommandTickets(out List<DTOGalvaFenTicket> commandTickets);

      /// <summary>Gets the GalvaFen containertickets</summary>
      /// <param name="containerTickets">If successful the resulting GalvaFen container tickets</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenContainerTickets(out List<DTOGalvaFenTicket> containerTickets);

      /// <summary>Gets a GalvaFen command ticket</summary>
      /// <param name="id">The id of the GalvaFen command ticket</param>
      /// <param name="galvaFenTicket">If successful the resulting GalvaFen command ticket</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenTicket(Guid id, out DTOGalvaFenTicket galvaFenTicket);

      /// <summary>Removes a command ticket from the command ticket table</summary>
      /// <param name="id">The id of the command ticket to remove</param>
      /// <returns>True if the remove was successful</returns>
      bool RemoveGalvaFenTicket(Guid id);

      /// <summary>Adds or updates a GalvaFen command ticket to the command ticket table</summary> 
      /// <param name="galvaFenTicket">The command ticket to add or update</param>
      /// <returns>True if the add or update was successful</returns>
      bool AddOrUpdateGalvaFenTicket(DTOGalvaFenTicket galvaFenTicket);

      /// <summary>Adds or updates a GalvaFen command tickets to the command ticket table</summary> 
      /// <param name="galvaFenTickets">The command tickets to add or update</param>
      /// <returns>True if the add or update was successful</returns>
      bool AddOrUpdateGalvaFenTickets(List<DTOGalvaFenTicket> galvaFenTickets);

      /// <summary>Gets a GalvaFenItem with the specified id</summary>
      /// <param name="id">The id of the GalvaFenItem</param>
      /// <param name="galvaFenItem">If successful the resulting GalvaFenItem</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenItem(Guid id, out DTOGalvaFenItem galvaFenItem);

      /// <summary>Gets a GalvaFen workflow with the specified WorkflowId</summary>
      /// <param name="workflowID">The WorkflowId of the workflow</param>
      /// <param name="galvaFenWorkflow">If successful the resulting workflow</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenWorkflowByWorkflowID(Guid workflowID, out DTOGalvaFenItem galvaFenWorkflow);

      /// <summary>Gets a GalvaFen workflow with the specified name</summary>
      /// <param name="name">The name of the workflow</param>
      /// <param name="workflow">If successful the resulting workflow</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenWorkflowByName(string name, out DTOGalvaFenItem workflow);

      /// <summary>Removes a GalvaFenItem from the GalvaFenItem table</summary>
      /// <param name="id">The id of the GalvaFenItem to remove</param>
      /// <returns>True if the remove was successful</returns>
      bool RemoveGalvaFenItem(Guid id);
      
      /// <summary>Adds or updates a GalvaFen workflow to the item table</summary> 
      /// <param name="galvaFenItem">The cozoneitem (workflow or container) to add or update</param>
      /// <returns>True if the add or update was successful</returns>
      bool AddOrUpdateGalvaFenItem(DTOGalvaFenItem galvaFenItem);
      
      /// <summary>Gets the GalvaFen workflows</summary>
      /// <param name="galvaFenWorkflows">If successful the resulting GalvaFen workflows</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenWorkflows(out List<DTOGalvaFenItem> galvaFenWorkflows);

      /// <summary>Gets the GalvaFen containers</summary>
      /// <param name="galvaFenContainer">If successful the resulting container</param>
      /// <returns>True if the Get was successful</returns>
      bool GetGalvaFenContainers(out List<DTOGalvaFenItem> galvaFenContainer);

      /// <summary>Removes all information related to a file from the database</summary>
      /// <param name="fileId">The relevant file id</param>
      /// <returns>True if the operation was successful</returns>
      bool RemoveFileEntryFromDatabase(Guid fileId);

      /// <summary>Starts preparation of a downloaded file to be added into MetaData (Container adds the skeleton for the DTOFile, then Control downloads the file and call DoFileDownloadPreProcess, then Container will call AddDownloadedGalvaFenFileToDataBase)</summary>
      /// <param name="fileId">The fileId (long id) of the downloaded file</param>
      /// <returns>True if the operation was successful</returns>
      bool StartProcessingDownloadedFile(Guid fileId);

      /// <summary>Get the list of files ids that can be downloaded from GalvaFen SWS</summary>
      /// <param name="downloadableGalvaFenFiles">Output ids of GalvaFen files that can be download</param>
      /// <returns>True if the operation was successful</returns>
      bool GetDownloadableGalvaFenFiles(out List<Guid> downloadableGalvaFenFiles);

      /// <summary>Adds a downloaded file to the metadata database</summary>
      /// <param name="file">The downloaded file</param>
      /// <returns>True if the operation was successful</returns>
      bool AddDownloadedGalvaFenFileToDataBase(DTOFile file);

      /// <summary>Gets a file based on its internal id</summary>
      /// <param name="fileId">The internal id of the requested file</param>
      /// <param name="file">The file to retrieve</param>
      /// <returns>True if the operation was successful</returns>
      bool GetFile(Guid fileId, out DTOFile file);

      /// <summary>Gets or sets the connection state of CP to the GalvaFen server</summary>
      GalvaFenConnectionState GalvaFenConnectionState { get; set; }

      /// <summary>Sets the specified key to the specified value in the setting table</summary>
      /// <param name="key">The key (GalvaFenSettingsKeys)</param>
      /// <param name="value">The value</param>
      /// <returns>True if the operation was successful</returns>
      bool SetSetting(string key, string value);

      /// <summary>Gets the GalvaFenSettings from the settings table</summary>
      /// <param name="settings">The output parameter for the retrieved GalvaFenSettings</param>
      /// <returns>True if the operation was successful</returns>
      bool GetSettings(out GalvaFenSettings settings);
    }

  /// <summary>Interface for passing information about GalvaFen files from CP to Compose over COM</summary>
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [ComVisible(true)]
  [Guid("EFEA8C87-1641-4376-B6B8-20E1FA5E13D9")]
  public interface IDbGalvaFenForCom
  {
    /// <summary>Gets the jobticket that contains the file the CP (frame)file id is provided for</summary>
    /// <param name="cpFileId">The CP file id (of a frame)</param>
    /// <param name="galvaFenTicketXml">If true the jobticket the file bleongs to in Xml representation</param>
    /// <returns>True if the operation was successful</returns>
    bool GetGalvaFenJobTicketForCpFileId(Guid cpFileId, ref string galvaFenTicketXml);
  }
}
