/*
 * Live OpenColor session with a SourcePath and a task factory. Most calls return their result
 * together with an out error message, covering chart download, project lookup, output condition
 * listing and file download, and the create, progress, cancel and publish steps for an output
 * condition identified by a Guid.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IOpenColorConnection
    {
        string SourcePath { get; }

        IOpenColorTaskFactory Tasks { get; }
        
        OpenColorChart DownloadChart(string printerTypeId, OutputConditionMeasurement measurement, out string errorMessage);

        OpenColorProject GetProject(Guid id, out string errorMessage);

        OpenColorProjectCollection GetProjects(string keywords, out string errorMessage);

        OpenColorOutputConditionCollection GetOutputConditions(out string errorMessage);
        
        string DownloadOutputConditionFile(OpenColorOutputCondition oc, out string errorMessage);

        Guid CreateOutputCondition(OutputConditionCreationData data, out string errorMessage);

        bool GetOutputConditionProgress(Guid id, out int progress, out string errorMessage);

        bool CancelCreatingOutputCondition(Guid id, out string errorMessage);

        bool PublishOutputCondition(Guid id, out string errorMessage);

        /// <summary>
        /// Unlike the calls above, these two take no out error message.
        /// </summary>
        List<McpColorModel> GetColorModelsFromProjectID(Guid openColorProjectId);

        String SendReportToOpenColorService(Guid projectID, Guid fileId, String xml);
    }
}
