/*
 * Turns the workflows of the GalvaFen hotfolder into CpWorkflow records for publishing and into
 * DTOGalvaFenWorkflow rows whose checksum shows whether a workflow changed.
 * GetColorProofGalvaFenWorkflows supplies the workflow list used by GetPublishedWorkflows and by
 * CzSubControllerWorkflow at startup. The update and publish paths build CpWorkflow from the same
 * fields through the private helpers, which give the inline verification flag, the widest paper in
 * inches and the active spot color names. The rows returned here are written or removed by
 * CzSubControllerWorkflow.Postprocessing only after a successful publish.
 */
using BasicTools.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Network.Utility;
using QUARORIO.JobCreator;
using QUARORIO.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Publisher.Helpers
{
    /// <summary>
    /// Helper class to convert BraraNex workflows to GalvaFen structures
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzWorkflowHelper
    {
        #region private fields

        private IJCSystem _jcSystem;
        private IEntityCache<IWorkflow> _workflowCache;

        #endregion

        #region public methods

        public CzWorkflowHelper(IJCSystem jcSystem, IEntityCache<IWorkflow> workflowCache)
        {
            _jcSystem = jcSystem;
            _workflowCache = workflowCache;
        }

        /// <summary>
        /// Return published workflows
        /// </summary>
        /// <returns></returns>
        public List<CpWorkflow> GetPublishedWorkflows()
        {
            List<CpWorkflow> cpWorkflows = new List<CpWorkflow>();

            // get colorproof workflows
            List<IWorkflow> colorproofWorkflows = GetColorProofGalvaFenWorkflows();
            // When the workflow query fails, GetColorProofGalvaFenWorkflows returns an empty list,
            // so nothing is published rather than an error being raised.
            foreach (IWorkflow workflow in colorproofWorkflows)
            {
                CpWorkflow cpWorkflow = new CpWorkflow();
                cpWorkflow.ID = workflow.ID;
                cpWorkflow.IsInlineProofVerificationSupported = IsInlineProofVerificationSupported(workflow);
                cpWorkflow.MaximumUsablePaperWidth = GetMaximumUsablePaperWidth(workflow.WFPrinterSettings);
                cpWorkflow.Name = workflow.Name;
                
                // get old name of workflow
                DTOGalvaFenItem item = null;
                // OldName carries the name held in the stored GalvaFen row, or an empty string
                // when the workflow has no row yet.
                _jcSystem.Db.Entities.GalvaFen.GetGalvaFenWorkflowByWorkflowID(workflow.ID, out item);
                if (item != null)
                {
                    cpWorkflow.OldName = item.Name;
                }
                else
                {
                    cpWorkflow.OldName = string.Empty;
                }
                
                cpWorkflow.ProofStandard = workflow.ColorManagementSettings.ColorProcess.StandardName;
                cpWorkflow.SupportedSpotColors = GetSpotColorSets(workflow.WFPrinterSettings);
                cpWorkflows.Add(cpWorkflow);
            }

            return cpWorkflows;
        }

        /// <summary>
        /// Get all DTOGalvaFenWorkflows to update
        /// Checks if checksum of workflow has changed and whether dto workflow should be updated or added
        /// </summary>
        /// <param name="updatedWorkflows"></param>
        /// <returns></returns>
        public List<DTOGalvaFenWorkflow> GetDTOGalvaFenWorkflowsForUpdate(IList<Guid> updatedWorkflows)
        {
            List<DTOGalvaFenWorkflow> dtowfs = new List<DTOGalvaFenWorkflow>();

            // A workflow whose database lookup returns false is skipped entirely, so it is neither
            // added nor updated.
            foreach (Guid wfId in updatedWorkflows)
            {
                DTOGalvaFenItem item = null;
                DTOGalvaFenWorkflow galvaFenWorkflow = null;

                if (_jcSystem.Db.Entities.GalvaFen.GetGalvaFenWorkflowByWorkflowID(wfId, out item))
                {                    
                    // No stored row means the workflow has not been sent before. A new row is
                    // built only if the workflow is still in the cache; on a cache miss, nothing
                    // is added for this id.
                    if (item == null)
                    {
                        galvaFenWorkflow = new DTOGalvaFenWorkflow();

                        // not in db, but we should publish
                        // so it's a new workflow, which hasn't been transported to server
                        IWorkflow wf = _workflowCache.Get(wfId);
                        if (wf != null)
                        {
                            // The row gets a fresh id of its own, while WorkflowId links it to the
                            // workflow. Because the id is generated on every call, each run of
                            // this path produces a different row id.
                            galvaFenWorkflow.ID = Guid.NewGuid();
                            CpWorkflow cpWorkflow = new CpWorkflow();
                            cpWorkflow.ID = wf.ID;
                            cpWorkflow.IsInlineProofVerificationSupported = IsInlineProofVerificationSupported(wf);
                            cpWorkflow.MaximumUsablePaperWidth = GetMaximumUsablePaperWidth(wf.WFPrinterSettings);
                            cpWorkflow.Name = wf.Name;
                            cpWorkflow.ProofStandard = wf.ColorManagementSettings.ColorProcess.StandardName;
                            cpWorkflow.SupportedSpotColors = GetSpotColorSets(wf.WFPrinterSettings);
                            galvaFenWorkflow.Name = wf.Name;
                            galvaFenWorkflow.WorkflowId = wf.ID;
                            // The checksum is taken over the XML of a CpWorkflow built from the
                            // same fields as the update branch below. Without OldName in either,
                            // the two checksums stay comparable.
                            galvaFenWorkflow.Checksum = QUARORIO.Cz.Network.Utility.Checksum.GetChecksumForString(cpWorkflow.GetXmlForCheckSum());
                            dtowfs.Add(galvaFenWorkflow);
                        }
                    }
                    else
                    {
                        // An existing row is assumed to be a workflow row; the cast throws if it
                        // is of another type.
                        galvaFenWorkflow = (DTOGalvaFenWorkflow)item;

                        // found, check checksum
                        IWorkflow wf = _workflowCache.Get(wfId);
                        if (wf != null)
                        {
                            // Example: after a rename in the cache, the Name in the XML differs,
                            // so the checksum differs and the row is returned with the new name
                            // and checksum. If nothing changed, the row is left out, and
                            // Postprocessing does not rewrite it.
                            string checksum = QUARORIO.Cz.Network.Utility.Checksum.GetChecksumForString(new CpWorkflow()
                            {
                                ID = wf.ID,
                                IsInlineProofVerificationSupported = IsInlineProofVerificationSupported(wf),
                                MaximumUsablePaperWidth = GetMaximumUsablePaperWidth(wf.WFPrinterSettings),
                                Name = wf.Name,
                                ProofStandard = wf.ColorManagementSettings.ColorProcess.StandardName,
                                SupportedSpotColors = GetSpotColorSets(wf.WFPrinterSettings)
                            }.GetXmlForCheckSum());

                            // update only if the checksum has changed
                            if (galvaFenWorkflow.Checksum != checksum)
                            {
                                // These assignments change the row object obtained from the
                                // database; they are stored only when Postprocessing calls
                                // AddOrUpdateGalvaFenItem.
                                galvaFenWorkflow.Name = wf.Name;
                                galvaFenWorkflow.WorkflowId = wf.ID;
                                galvaFenWorkflow.Checksum = checksum;
                                dtowfs.Add(galvaFenWorkflow);
                            }
                        }
                    }
                }
            }

            return dtowfs;
        }

        /// <summary>
        /// Get all DTOGalvaFenWorkflows which should be deleted
        /// </summary>
        /// <returns></returns>
        public List<DTOGalvaFenWorkflow> GetDTOGalvaFenWorkflowsForDelete()
        {
            List<DTOGalvaFenWorkflow> dtowfs = new List<DTOGalvaFenWorkflow>();

            // first check which workflows exists already
            // and collect those workflows which should be deleted
            List<DTOGalvaFenItem> items = new List<DTOGalvaFenItem>();
            // Every stored row is scanned; those whose WorkflowId was never set are returned for
            // removal.
            _jcSystem.Db.Entities.GalvaFen.GetGalvaFenWorkflows(out items);

            foreach (DTOGalvaFenItem item in items)
            {
                // As in the update path, every stored row is cast to a workflow row.
                DTOGalvaFenWorkflow wf = (DTOGalvaFenWorkflow)item;

                if (wf.WorkflowId == Guid.Empty)
                {
                    // remove this item
                    dtowfs.Add(wf);
                }  
            }

            return dtowfs;
        }

        /// <summary>
        /// Gets the colorproof workflows for GalvaFen
        /// </summary>
        /// <returns></returns>
        public List<IWorkflow> GetColorProofGalvaFenWorkflows()
        {
            // add all colorproof workflows
            List<IWorkflowElement> wfesTemp = new List<IWorkflowElement>();
            var res = _jcSystem.Db.Entities.GetWorkflows(GalvaFenConstants.GalvaFenHotfolderId, out wfesTemp);

            List<IWorkflow> workflows = new List<IWorkflow>();

            // A failed query gives an empty list instead of an error, so callers simply see no
            // workflows.
            if (!res.Succeeded)
            {
                return workflows;
            }
            
            foreach (IWorkflowElement wfe in wfesTemp)
            {
                workflows.Add((IWorkflow)wfe);
            }

            return workflows;
        }

        #endregion

        #region private methods

        private bool IsInlineProofVerificationSupported(IWorkflow workflow)
        {
            bool supported = false;

            // The search stops at the first default strip whose measurement device is internal; an
            // empty strip list yields false.
            foreach (QUARORIO.Caching.Interfaces.IStrip strip in workflow.PrerequisiteJobElements.DefaultStripList)
            {
                if (_jcSystem.Pools.MeasurementDevicePool.IsInternalMeasurementDevice(strip.MeasurementDevice))
                {
                    supported = true;
                    break;
                }
            }

            return supported;
        }

        /// <summary>
        /// Gets the maximum paper width of all printers
        /// </summary>
        /// <param name="wfPrinterProperties"></param>
        /// <returns></returns>
        private int GetMaximumUsablePaperWidth(IDictionary<Guid, QUARORIO.Types.IWFPrinterProperties> wfPrinterProperties)
        {
            // With no printer entries, the width stays -1. Example: widths 17.0 and 24.5 inches
            // give 24.5 > 17, and Convert.ToInt32(24.5) rounds half to even, giving 24.
            int width = -1;
            foreach (KeyValuePair<Guid, QUARORIO.Types.IWFPrinterProperties> item in wfPrinterProperties)
            {                
                double w = GetPrinterPaperWidth(item.Value.PaperSize);
                if (width < w)
                {
                    width = Convert.ToInt32(w);
                }
            }

            return width;
        }

        private double GetPrinterPaperWidth(Guid printerPaperSizeId)
        {
            double paperWidth = 0.0;
            PaperSizeSettings paperSettings = _jcSystem.Pools.PaperPool.GetDbPaperSizeById(printerPaperSizeId);
            
            var unitDict = _jcSystem.Pools.Units.GetPoolDic();
            // The paper's unit id is resolved against the unit pool to decide whether a conversion
            // is needed.
            BasicTypes.Types.LengthUnit soureUnit = UnitConverter.GetUnitFromID(paperSettings.Unit, unitDict);

            //converts de paper with taking the correct Length unit
            if (soureUnit != BasicTypes.Types.LengthUnit.inch)
            {
                // Every unit other than inch is converted from millimetres to inches. For example,
                // 610 gives about 24.02 inches, while a width already in inches is used as stored.
                paperWidth = UnitConverter.Convert(paperSettings.Width, BasicTypes.Types.LengthUnit.mm,
                    BasicTypes.Types.LengthUnit.inch);
            }
            else
            {
                paperWidth = paperSettings.Width;
            }

            return paperWidth;
        }

        /// <summary>
        /// Collects all spot colors
        /// </summary>
        /// <param name="wfPrinterProperties"></param>
        /// <returns></returns>
        private List<string> GetSpotColorSets(IDictionary<Guid, QUARORIO.Types.IWFPrinterProperties> wfPrinterProperties)
        {
            // Active spot color names are gathered across all printers, without duplicates, in
            // first-seen order. Example: printer A has X active and Y inactive, printer B has X
            // and Z active, giving [X, Z].
            List<string> spotColors = new List<string>();
            foreach (KeyValuePair<Guid, QUARORIO.Types.IWFPrinterProperties> item in wfPrinterProperties)
            {
                foreach (ISpotSetItem spotItem in item.Value.SpotSetItems)
                {
                    if (spotItem.Active && (!spotColors.Contains(spotItem.Name)))
                    {
                        spotColors.Add(spotItem.Name);
                    }
                }
            }

            return spotColors;
        }

        #endregion

    }
}
