/*
 * Finds which standard proof-control strip fits a job output or a standard, and collects measured
 * strip data from the job history. The constructor reads the default proof-control descriptors
 * from the common database once and keeps them in a DefaultStripHelper, which maps a strip name to
 * its template file path. The GetStrip overloads match that path against an output file name, by
 * id, then by name, then by template alone, and one overload can fall back to comparing patch
 * sets. HasMeasuredStrips and GetMeasuredStripList walk history jobs, then their frames, then the
 * frame's strip elements. A strip is kept only if its device is internal, its patch set matches
 * the selected strip's, and measurement data exists for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Xml;
using CPTools.Controller.Helpers;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using BasicTools.Logging;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// Class that manages Measured job strips functionality
    /// </summary>
	public class MeasuredJobStripsController: IMeasuredStrips
	{
        /// <summary>
        /// System access used for the database, the strip pool and the measurement device pool in
        /// every method.
        /// </summary>
        ICPSystem _cpSystem;
        /// <summary>
        /// Built once in the constructor and reused; it turns a strip name into a proof-control
        /// template path.
        /// </summary>
        DefaultStripHelper _defaultStripsHelper;

        public MeasuredJobStripsController(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            string defaultPCDescriptorsXml = string.Empty;
            // The descriptors are read into a string and handed to the helper, so they are not
            // read again for the lifetime of this controller.
            _cpSystem.SystemDB.DBCommon.ReadDbInfo("ProofControlData", "*ProofControlData*", out defaultPCDescriptorsXml);
            _defaultStripsHelper = new DefaultStripHelper(defaultPCDescriptorsXml);
        }

        #region IMeasuredStrips implementation

        /// <summary>
        /// Get the selected Proof Control Standard Template Xml
        /// </summary> 
        /// <param name="defaultControlStrip"></param>   
        /// <returns>The selected GUIControlingElement</returns>
        public string GetProofControlStandardTemplateXml(string defaultControlStrip)
        {
            // A null or empty strip name yields an empty string without asking the helper.
            if (string.IsNullOrEmpty(defaultControlStrip))
                return string.Empty;

            string imageStripPCXml = _defaultStripsHelper.GetProofControlStandardTemplateXml(defaultControlStrip);

            // The helper's path is returned only if the file is on disk, so callers get either an
            // existing file path or an empty string, never a path to a missing file.
            if (!string.IsNullOrEmpty(imageStripPCXml) && System.IO.File.Exists(imageStripPCXml))
                return imageStripPCXml;
            return string.Empty;
        }
        
        /// <summary>
        /// Get the strip that has the specified GUID
        /// </summary>
        /// <param name="outputFileName"> Output file name</param>        
        /// <param name="stripName"> Strip name</param> 
        /// <param name="stripId">Strip ID </param>
        /// <returns>The selected GUIControlingElement</returns>
        public QUARORIO.CPTypes.Types.GUIControlingElement GetStrip(Guid stripId, string stripName, string outputFileName)
        {
            // Every lookup pass below walks this same array in pool order, so when several strips
            // qualify, the first one in that order wins.
            QUARORIO.CPTypes.Types.GUIControlingElement[] stdStrips = _cpSystem.SystemPools.StripPool.GetProofStandardStrips(true);

            QUARORIO.CPTypes.Types.GUIControlingElement selectedStrip = null;

            // Pass 1 is the strictest match: it needs the exact strip id and also needs the output
            // file name to contain the strip's template token.
            if (stripId != Guid.Empty)
            {
                foreach (QUARORIO.CPTypes.Types.GUIControlingElement strip in stdStrips)
                {
                    string imageStripPCXml = _defaultStripsHelper.GetProofControlStandardTemplateXml(strip.name);

                    
                    // The token is the part of the template file name after the first underscore.
                    // For example, a template named A_Media_x.xml splits into A, Media and x, so
                    // the token is Media. A name with no underscore is used whole.
                    string stripInfo = System.IO.Path.GetFileNameWithoutExtension(imageStripPCXml);
                    string[] content = stripInfo.Split('_');

                    if (content.Length > 1)

                        stripInfo = content[1];

                    // Strips with no template path are skipped, so the empty token they produce
                    // can never match every file name.
                    if (!string.IsNullOrEmpty(imageStripPCXml) && outputFileName.Contains(stripInfo) && strip.id == stripId)
                    {
                        selectedStrip = strip;
                        break;
                    }
                }
            }
            // Pass 2 runs only if pass 1 found nothing and a real name is given. The literal None
            // is treated like no name.
            if (selectedStrip == null && !string.IsNullOrEmpty(stripName) && stripName != "None")
            {
                foreach (QUARORIO.CPTypes.Types.GUIControlingElement strip in stdStrips)
                {
                    string imageStripPCXml = _defaultStripsHelper.GetProofControlStandardTemplateXml(strip.name);

                  
                    string stripInfo = System.IO.Path.GetFileNameWithoutExtension(imageStripPCXml);
                    string[] content = stripInfo.Split('_');

                    if (content.Length > 1)

                        stripInfo = content[1];

                    // Same token test as pass 1, but the strip name is compared instead of the id.
                    if (!string.IsNullOrEmpty(imageStripPCXml) && outputFileName.Contains(stripInfo) && strip.name == stripName)
                    {
                        selectedStrip = strip;
                        break;
                    }
                }
            }
            // Pass 3 is the loosest: it takes the first strip whose token appears in the output
            // file name, whatever the id or name.
            if (selectedStrip == null)
            {
                foreach (QUARORIO.CPTypes.Types.GUIControlingElement strip in stdStrips)
                {
                    string imageStripPCXml = _defaultStripsHelper.GetProofControlStandardTemplateXml(strip.name);
                    
                    string stripInfo = System.IO.Path.GetFileNameWithoutExtension(imageStripPCXml);
                    string[] content = stripInfo.Split('_');

                    if (content.Length > 1)
                        stripInfo = content[1];

                    if (!string.IsNullOrEmpty(imageStripPCXml) && outputFileName.Contains(stripInfo))
                    {
                        selectedStrip = strip;
                        break;
                    }
                }
            }
            // Null when no strip in the pool passes any of the three token tests.
            return selectedStrip;
        }

        /// <summary>
        /// Get the strip that has  than standard
        /// </summary> 
        /// <param name="standard"> Standard</param>
        /// <param name="stripName"> Strip name</param> 
        /// <param name="stripId">Strip ID </param>             
        /// <returns>The selected GUIControlingElement</returns>
        public QUARORIO.CPTypes.Types.GUIControlingElement GetStrip(StandardProofControlWrapper standard, string stripName, Guid stripId)
        {
            // The standard's path is used as the output file name, so the token matching of the
            // other overload applies to the standard's file.
            QUARORIO.CPTypes.Types.GUIControlingElement selectedStrip = GetStrip(stripId, stripName, standard.StandardPath);

            //Check if we have the selected strid id and if the definitionfile exists, otherwise take the first strip with the same patches
            if (selectedStrip == null || !System.IO.File.Exists(_cpSystem.SystemPools.StripPool.GetStripInfo(selectedStrip.id).ProofControlDefinitionFilePathName))
            {
                // Fallback search: it runs when no strip matched, or when the matched strip's
                // definition file is gone. The first pool strip with the same patch set replaces
                // it.
                QUARORIO.CPTypes.Types.GUIControlingElement[] stdStrips = _cpSystem.SystemPools.StripPool.GetProofStandardStrips(true);

                foreach (QUARORIO.CPTypes.Types.GUIControlingElement strip in stdStrips)
                {
                    // A fresh wrapper is created for each candidate, so patches from an earlier
                    // strip never carry over.
                    WedgeProofControlWrapper wedgeProofControl = new WedgeProofControlWrapper();
                    string stripPCFile = _cpSystem.SystemPools.StripPool.GetStripInfo(strip.id).ProofControlDefinitionFilePathName;

                    // Strips without a definition file path cannot be compared and are skipped.
                    if (!string.IsNullOrEmpty(stripPCFile))
                    {
                        string error;
                        wedgeProofControl.LoadWedge(stripPCFile, out error, false);

                        // Counts must be equal first. Together with the check that every standard
                        // patch is present, this makes the two patch sets match in size and in
                        // colors.
                        if (wedgeProofControl.Patches.Count == standard.Patches.Count())
                        {
                            // Here foundPatch is set to true when a standard patch is missing from
                            // the wedge, so a candidate is taken only while the flag stays false.
                            bool foundPatch = false;

                            for (int index = 0; index < standard.Patches.Count(); index++)
                            {
                                // Both sides are rounded to one decimal before comparing. For
                                // example, a standard cyan of 49.96 and a wedge cyan of 50.04 both
                                // become 50.0 and count as equal.
                                if (!FindPatchInAnyLayout(Math.Round(standard.Patches[index].Ink.Cyan, 1), Math.Round(standard.Patches[index].Ink.Magenta, 1),
                                                          Math.Round(standard.Patches[index].Ink.Yellow, 1), Math.Round(standard.Patches[index].Ink.Black, 1), wedgeProofControl.Patches))
                                {
                                    foundPatch = true;
                                    break;
                                }
                            }
                            // If no candidate passes, the loop ends and the strip from the first
                            // lookup is returned unchanged. That may be null or the strip whose
                            // file was missing.
                            if (!foundPatch)
                            {
                                selectedStrip = strip;
                                break;
                            }
                        }
                    }
                }
            }
            return selectedStrip;
        }
        #endregion

        /// <summary>
        /// Check if measured strips exists
        /// </summary>
        /// <param name="selectedStripID"></param>
        /// <returns></returns>
        public bool HasMeasuredStrips(Guid selectedStripID)
        {
            // Empty history means there are no jobs to inspect, so the answer is false without
            // parsing anything.
            string history = string.Empty;
            _cpSystem.SystemDB.DBGUI.GetHistoryList(string.Empty, false, ref history);
            if (string.IsNullOrEmpty(history))
                return false;

            List<MeasuredStripsGUIContainer> measuredStripsGUIContainerList = new List<MeasuredStripsGUIContainer>();
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, the history XML is parsed without fetching any external DTD or
            // entity it may refer to.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(history);
            // Only ID elements under Job elements under the Jobs root are read. Each one holds a
            // job GUID.
            foreach (XmlNode jobID in xmlDocument.SelectNodes("Jobs/Job/ID"))
            {
                // An ID text that is not a valid GUID makes this constructor throw, which ends the
                // whole check.
                Guid id = new Guid(jobID.InnerText);
                IJob job = null;
                Guid[] framesGuids;
                // A job is skipped if either the job or its frame list cannot be read.
                if (_cpSystem.SystemDB.DBGUI.ReadJob(id, out job) && _cpSystem.SystemDB.DBGUI.GetFramesForJob(id, out framesGuids))
                {
                    foreach (Guid framesGuid in framesGuids)
                    {
                        IFrame jobFrame;
                        if (_cpSystem.SystemDB.DBGUI.ReadFrame(framesGuid, out jobFrame))
                        {
                            // The same collectors used by GetMeasuredStripList fill a local list.
                            // As soon as one frame adds anything, the method returns true without
                            // reading the remaining frames and jobs.
                            GetJobStrips(ref measuredStripsGUIContainerList, selectedStripID, job, jobFrame);
                            GetImageStrips(ref measuredStripsGUIContainerList, selectedStripID, job, jobFrame);
                            if (measuredStripsGUIContainerList.Count > 0)
                                return true;
                        }
                    }
                    if (measuredStripsGUIContainerList.Count > 0)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Get a list of measured strip that can be exported
        /// </summary>
        /// <param name="selectedStripID"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public List<MeasuredStripsGUIContainer> GetMeasuredStripList(Guid selectedStripID)
        {
            // Try to get the history list from the current profile
            string history = string.Empty;
            // The list is created before the history is read, so the caller gets an empty list,
            // not null, when there is no history.
            List<MeasuredStripsGUIContainer> measuredStripsGUIContainerList = new List<MeasuredStripsGUIContainer>();
            _cpSystem.SystemDB.DBGUI.GetHistoryList(string.Empty, false, ref history);
            if (!string.IsNullOrEmpty(history))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(history);
                // Results keep history order: job by job, frame by frame, and within a frame, job
                // strips come before image strips.
                foreach (XmlNode jobID in xmlDocument.SelectNodes("Jobs/Job/ID"))
                {
                    Guid id = new Guid(jobID.InnerText);
                    IJob job = null;
                    Guid[] framesGuids;
                    if (_cpSystem.SystemDB.DBGUI.ReadJob(id, out job) && _cpSystem.SystemDB.DBGUI.GetFramesForJob(id, out framesGuids))
                    {
                        foreach (Guid framesGuid in framesGuids)
                        {
                            IFrame jobFrame;
                            if (_cpSystem.SystemDB.DBGUI.ReadFrame(framesGuid, out jobFrame))
                            {
                                // Frames that cannot be read add nothing but do not stop the scan.
                                GetJobStrips(ref measuredStripsGUIContainerList, selectedStripID, job, jobFrame);
                                GetImageStrips(ref measuredStripsGUIContainerList, selectedStripID, job, jobFrame);
                            }
                        }
                    }
                }
            }
            return measuredStripsGUIContainerList;
        }

        /// <summary>
        /// Get the job strips
        /// </summary>
        /// <param name="measuredStripsGUIContainerList"></param>
        /// <param name="selectedStripID"></param>
        /// <param name="job"></param>
        /// <param name="frame"></param>
        private void GetJobStrips(ref List<MeasuredStripsGUIContainer> measuredStripsGUIContainerList, Guid selectedStripID, IJob job, IFrame frame)
        {
            // Only children that are job strips are used here. Image strips are collected
            // separately by GetImageStrips.
            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                QUARORIO.Caching.Interfaces.IJobStrip jobStrip = element as QUARORIO.Caching.Interfaces.IJobStrip;
                if (jobStrip != null)
                {
                    StripCacheItem stripCacheItem;
                    // The regular strip pool is tried first, and the context strip info is used
                    // only when that returns null.
                    if ((stripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(jobStrip.StripTypeID)) == null)
                        stripCacheItem = _cpSystem.SystemPools.StripPool.GetContextStripInfo(jobStrip.StripTypeID);

                    // Strips measured by a device that is not internal are left out.
                    if (stripCacheItem != null && _cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(stripCacheItem.MeasDevID))
                    {
                        // The selected strip is looked up only in the regular pool, with no
                        // context fallback. If it is not found, nothing from this frame is added.
                        StripCacheItem selectedStripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(selectedStripID);
                        if (selectedStripCacheItem != null)
                        {
                            WedgeProofControlWrapper wedgeProofControl1 = new WedgeProofControlWrapper();
                            WedgeProofControlWrapper wedgeProofControl2 = new WedgeProofControlWrapper();

                            string stripPCFile1 = stripCacheItem.ProofControlDefinitionFilePathName;
                            string stripPCFile2 = selectedStripCacheItem.ProofControlDefinitionFilePathName;

                            // Both definition files are needed for the patch comparison. If either
                            // path is empty, the element is skipped without logging.
                            if (!string.IsNullOrEmpty(stripPCFile1) && !string.IsNullOrEmpty(stripPCFile2))
                            {
                                string error;
                                // A load error on the element's wedge is logged and the element is
                                // skipped. The selected strip's wedge is loaded only after this
                                // one loads cleanly.
                                wedgeProofControl1.LoadWedge(stripPCFile1, out error, false);
                                if (!string.IsNullOrEmpty(error))
                                { Logging.LogMessage(error); }
                                else
                                {
                                    wedgeProofControl2.LoadWedge(stripPCFile2, out error, false);
                                    if (!string.IsNullOrEmpty(error))
                                    { Logging.LogMessage(error); }
                                    else if (wedgeProofControl1.Patches.Count == wedgeProofControl2.Patches.Count)
                                    {
                                        // Here foundPatch starts true and turns false at the first
                                        // selected-strip patch, rounded to one decimal, that the
                                        // element's wedge lacks.
                                        bool foundPatch = true;

                                        for (int index = 0; index < wedgeProofControl2.Patches.Count; index++)
                                        {
                                            if (!FindPatchInAnyLayout(Math.Round(wedgeProofControl2.Patches[index].Ink.Cyan, 1), Math.Round(wedgeProofControl2.Patches[index].Ink.Magenta, 1),
                                                                      Math.Round(wedgeProofControl2.Patches[index].Ink.Yellow, 1), Math.Round(wedgeProofControl2.Patches[index].Ink.Black, 1), wedgeProofControl1.Patches))
                                            {
                                                foundPatch = false;
                                                break;
                                            }
                                        }
                                        if (foundPatch)
                                        {
                                            // Could you get measurement data for this item?
                                            string measurementData = this._cpSystem.SystemDB.DBGUI.Entities.ProofControlData.GetMeasurementDataXml(frame.ID, jobStrip.ID);
                                            // Measurement data is looked up by frame id and
                                            // element id. Elements without stored measurements are
                                            // not listed, and job strips carry the fixed label Job
                                            // strip with an empty profile name.
                                            if (!string.IsNullOrEmpty(measurementData))
                                                measuredStripsGUIContainerList.Add(new MeasuredStripsGUIContainer(job.SerialNumber, job.Name,
                                                                                                        "Job strip", string.Empty, measurementData));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Find a specific patch on any layout
        /// </summary>
        /// <param name="stdC"></param>
        /// <param name="stdM"></param>
        /// <param name="stdY"></param>
        /// <param name="stdB"></param>
        /// <param name="patches"></param>
        /// <returns></returns>
        private bool FindPatchInAnyLayout(double stdC, double stdM, double stdY, double stdB, List<PatchOfWedge> patches)
        {
            // Linear scan that returns at the first patch whose four ink values, each rounded to
            // one decimal, equal the given values exactly. The caller is expected to pass values
            // that are already rounded. Because Math.Round rounds midpoints to even by default,
            // 0.25 becomes 0.2 on both sides.
            for (int index = 0; index < patches.Count; index++)
            {
                if (stdC == Math.Round(patches[index].Ink.Cyan, 1) && stdM == Math.Round(patches[index].Ink.Magenta, 1) && stdY == Math.Round(patches[index].Ink.Yellow, 1) && stdB == Math.Round(patches[index].Ink.Black, 1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Find the image and profile name for a specific frame
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="imageName"></param>
        /// <param name="profileName"></param>
        private static void GetImageAndProfileName(IFrame frame, out string imageName, out string profileName)
        {
            // Both outputs start empty, so a frame with no image yields empty names.
            imageName = string.Empty;
            profileName = string.Empty;
            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                // The loop does not stop at the first image, so when a frame holds several images,
                // the last one's name is returned.
                if (element is IImage)
                {
                    IImage imageElement = element as IImage;
                    imageName = imageElement.Name;

                    // profileName is not cleared per image. For a profile type not handled below,
                    // it keeps the value from an earlier image, or stays empty.
                    switch (imageElement.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxnProfile:
                            {
                                // For MXN profiles, the dot proof profile's file name is
                                // preferred, and the contone profile is used when that is empty.
                                QUARORIO.CPTypes.ColorProcessing.IMXN imxn = imageElement.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;
                                if (!string.IsNullOrEmpty(imxn.DotProofProfile))
                                    profileName = System.IO.Path.GetFileNameWithoutExtension(imxn.DotProofProfile);
                                else
                                    profileName = System.IO.Path.GetFileNameWithoutExtension(imxn.ContoneProfile);
                                break;
                            }
                        case ProfileType.MxProfile:
                            {
                                QUARORIO.CPTypes.ColorProcessing.IMX imx = imageElement.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;
                                if (!string.IsNullOrEmpty(imx.DotProofProfile))
                                    profileName = System.IO.Path.GetFileNameWithoutExtension(imx.DotProofProfile);
                                else
                                    profileName = System.IO.Path.GetFileNameWithoutExtension(imx.ContoneProfile);
                                break;
                            }
                        case ProfileType.ICCProfile:
                            {
                                // For ICC profiles, only the input profile is used, and
                                // profileName is left unchanged when that profile is empty.
                                QUARORIO.CPTypes.ColorProcessing.IICC icc = imageElement.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC;
                                if (!string.IsNullOrEmpty(icc.InputProfile))
                                    profileName = System.IO.Path.GetFileNameWithoutExtension(icc.InputProfile);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Get the image strips
        /// </summary>
        /// <param name="measuredStripsGUIContainerList"></param>
        /// <param name="selectedStripID"></param>
        /// <param name="job"></param>
        /// <param name="frame"></param>
        private void GetImageStrips(ref List<MeasuredStripsGUIContainer> measuredStripsGUIContainerList, Guid selectedStripID, IJob job, IFrame frame)
        {
            // Get the image and profile name
            string imageName;
            string profileName;
            // The image and profile names are worked out once per frame and attached to every
            // matching strip in that frame.
            GetImageAndProfileName(frame, out imageName, out profileName);

            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                IStrip stripElement = element as IStrip;
                // Only enabled strip elements are considered. Disabled ones are skipped before any
                // pool lookup.
                if (stripElement != null && stripElement.Enable)
                {
                    StripCacheItem stripCacheItem;
                    if ((stripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(stripElement.StripTypeID)) == null)
                        stripCacheItem = _cpSystem.SystemPools.StripPool.GetContextStripInfo(stripElement.StripTypeID);
                    
                    if (stripCacheItem != null && _cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(stripCacheItem.MeasDevID))
                    {
                        StripCacheItem selectedStripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(selectedStripID);
                        if (selectedStripCacheItem != null)
                        {
                            WedgeProofControlWrapper wedgeProofControl1 = new WedgeProofControlWrapper();
                            WedgeProofControlWrapper wedgeProofControl2 = new WedgeProofControlWrapper();

                            string stripPCFile1 = stripCacheItem.ProofControlDefinitionFilePathName;
                            string stripPCFile2 = selectedStripCacheItem.ProofControlDefinitionFilePathName;

                            if (!string.IsNullOrEmpty(stripPCFile1) && !string.IsNullOrEmpty(stripPCFile2))
                            {
                                string error;
                                wedgeProofControl1.LoadWedge(stripPCFile1, out error, false);
                                if (!string.IsNullOrEmpty(error))
                                { Logging.LogMessage(error); }
                                else
                                {
                                    wedgeProofControl2.LoadWedge(stripPCFile2, out error, false);
                                    if (!string.IsNullOrEmpty(error))
                                    { Logging.LogMessage(error); }
                                    else if (wedgeProofControl1.Patches.Count == wedgeProofControl2.Patches.Count)
                                    {
                                        bool foundPatch = true;

                                        for (int index = 0; index < wedgeProofControl2.Patches.Count; index++)
                                        {
                                            if (!FindPatchInAnyLayout(Math.Round(wedgeProofControl2.Patches[index].Ink.Cyan, 1), Math.Round(wedgeProofControl2.Patches[index].Ink.Magenta, 1),
                                                                      Math.Round(wedgeProofControl2.Patches[index].Ink.Yellow, 1), Math.Round(wedgeProofControl2.Patches[index].Ink.Black, 1), wedgeProofControl1.Patches))
                                            {
                                                foundPatch = false;
                                                break;
                                            }
                                        }
                                        if (foundPatch)
                                        {
                                            // This uses the same device, patch and measurement
                                            // rules as GetJobStrips, but the entry carries the
                                            // frame's image and profile names instead of the Job
                                            // strip label.
                                            string measurementData = this._cpSystem.SystemDB.DBGUI.Entities.ProofControlData.GetMeasurementDataXml(frame.ID, stripElement.ID);
                                            if(!string.IsNullOrEmpty(measurementData))
                                                measuredStripsGUIContainerList.Add(new MeasuredStripsGUIContainer(job.SerialNumber, job.Name,
                                                                                                        imageName, profileName, measurementData));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
	}
}
