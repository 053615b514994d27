/*
 * Turns a list of hotfolder files into a serialized proof job ticket. FilesCombiner resolves the
 * files XML into paths, and each path gets an optional one-page selection.
 * ProofJobTicketCreator.NewProofXml then builds the JobTicket and reports whether the pattern
 * recognized the files. XmlSerializer turns the ticket into the returned text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;

namespace QUARORIO.Db
{
    /// <summary>
    /// Makes the proof job ticket of hotfolder files for a workflow: the files of the list (with
    /// only the given page when pageNumber is not negative) are grouped into images by the
    /// pattern, and the ticket comes back as XML.
    /// </summary>
    internal static class ProofXmlCreator
    {
        public static IQuarorioResult CreateProofXml(FilesCombinerEnvironment env, IWorkflow workflow, Guid patternID,
            string filesXML, int pageNumber, out bool isRecognized, out string proofFileXml)
        {
            isRecognized = false;
            proofFileXml = string.Empty;

            // These checks run before any work, so on these errors both out values keep their
            // defaults.
            if (env.Selector == null || workflow == null || string.IsNullOrEmpty(filesXML))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("CreateProofXml"));

            List<FilesCombiner.FileToProcess> filesToProcess = FilesCombiner.GetFilesFromFilesList(env.Selector, filesXML);
            if (filesToProcess == null || filesToProcess.Count == 0)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("CreateProofXml: no files"));

            // Keyed by path, so a file listed twice ends up as one entry.
            var files = new Dictionary<string, IPageSelectionInfo>();
            foreach (FilesCombiner.FileToProcess file in filesToProcess)
            {
                PageSelectionInfo pageSelection = null;
                // A negative pageNumber leaves the value null. Otherwise the selection names just
                // that page: 3 gives Pages ["3"] and NumberOfPages 1.
                if (pageNumber >= 0)
                {
                    pageSelection = new PageSelectionInfo()
                    {
                        AllPages = false,
                        ApplyToAllMultiPageFiles = true,
                        FileName = file.FilePath,
                        FileType = string.Empty,
                        NumberOfPages = 1,
                        Subset = Subset.OddPagesOnly,
                        Pages = new List<string> { pageNumber.ToString() }
                    };
                }
                files[file.FilePath] = pageSelection;
            }

            JobTicket jobTicket;
            IQuarorioResult result = new ProofJobTicketCreator().NewProofXml(files, workflow, env, patternID, out isRecognized, out jobTicket);
            // On error the XML stays empty, while isRecognized keeps whatever NewProofXml set.
            if (result.IsError)
                return result;

            using (var writer = new StringWriter())
            {
                // Because it writes to a StringWriter, the XML declaration states utf-16.
                new XmlSerializer(typeof(JobTicket)).Serialize(writer, jobTicket);
                proofFileXml = writer.ToString();
            }
            return result;
        }
    }
}
