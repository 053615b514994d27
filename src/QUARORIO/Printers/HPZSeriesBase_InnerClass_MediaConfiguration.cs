/*
 * Holds the media state of one HPZ printer instance: the printer media list and paper names filled
 * by the poll timer, the current paper print mode and the mismatch action. It links printer media
 * to the model's paper print-mode list and to the paper pools. Names and aliases lead to printer
 * media, a medium's ParentID leads to the print mode whose HPID matches, and custom printer media
 * with a GUID ID map back to database papers. Paper lists offered for selection are filtered to
 * papers the model knows or can add.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        public class MediaConfiguration : PrinterBase.MediaConfiguration, IMediaConfiguration
        {
            #region member variables
            /// <summary>
            /// Set by SetCurrentPaper on every paper change; it is null for the empty paper or a
            /// paper without a print mode.
            /// </summary>
            protected HPZ_PaperPrintMode _currentPaper = null;
            private PaperMismatchEnum _paperMismatchAction;
            /// <summary>
            /// Printer media by name; null until the first media read, and callers treat null as
            /// having no printer list.
            /// </summary>
            private Dictionary<String, HPZ_Medium> mMediaList = null;
            #endregion

            #region interface implementations
            #region IMediaConfiguration interface

            public HPZ_PaperPrintMode CurrentPaper
            {
                get
                {
                    return _currentPaper;
                }
            }

            public Dictionary<String, HPZ_Medium> InstanceMediaList
            {
                get
                {
                    return mMediaList;
                }
                set
                {
                    mMediaList = value;
                }
            }

            /// <summary>
            /// Names of the media on the printer, also returned as the native printer paper list.
            /// </summary>
            public List<String> PaperList
            {
                get;
                set;
            }

            #region implementations of PrinterConfiguration.MediaConfiguration
            protected override List<String> GetNativePrinterPapers()
            {
                return PaperList;
            }
            /// <summary>
            /// Collects the name of every paper print mode the model knows.
            /// </summary>
            protected override List<String> GetAssemblyPrinterPapers()
            {
                List<String> paperNames = new List<String>();
                foreach (var item in Model.PaperPrintModeList)
                {
                    paperNames.Add(item.Value.Name);
                }
                return paperNames;
            }
            #endregion
            #endregion

            #region IPaperMismatch interface
            public virtual PaperMismatchEnum PaperMismatchAction
            {
                get
                {
                    return _paperMismatchAction;
                }
                set
                {
                    _paperMismatchAction = value;
                }
            }
            #endregion
            #endregion

            #region implementations for QUARORIO.CP.Printer.PrinterBase.MediaConfiguration
            /// <summary>
            /// The current paper is cleared first, so a failed lookup leaves it null; the empty
            /// GUID counts as success.
            /// </summary>
            private bool SetCurrentPaper(Guid paperID)
            {
                _currentPaper = null;
                if (paperID == Guid.Empty)
                {
                    return true;
                }
                return Model.PaperPrintModeList.TryGetValue(paperID, out _currentPaper);
            }
            #endregion

            #region Custom methods
            /// <summary>
            /// Tries each alias of the paper, then its main name, and returns the first printer
            /// medium stored under one of them. It returns null without a pool, without a printer
            /// list or when nothing matches.
            /// </summary>
            public HPZ_Medium GetHPZMedium(Guid mediaId)
            {
                if (base.Environment.PaperPool == null || mMediaList == null)
                {
                    return null;
                }

                List<string> aliasNames = base.Environment.PaperPool.GetPaperTypeNameAliases(mediaId);
                if (aliasNames == null)
                    aliasNames = new List<string>();
                aliasNames.Add(base.Environment.PaperPool.GetPaperTypeName(mediaId));

                HPZ_Medium medium = null;
                foreach (var aliasName in aliasNames)
                {
                    if (mMediaList.TryGetValue(aliasName, out medium))
                    {
                        break;
                    }
                }
                return medium;
            }

            /// <summary>
            /// Collects one entry per print mode, using its alias names if any and otherwise its
            /// name, plus every HP ID, and hands them to UploadMediasToDb. Dictionary.Add throws if
            /// two print modes share a PaperID.
            /// </summary>
            public override void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
            {
                Dictionary<Guid, String> paperIdAndNames = new Dictionary<Guid, String>();
                List<String> hpIds = new List<String>();
                foreach (HPZ_PaperPrintMode paper in Model.PaperPrintModeList.Values)
                {
                    if (!String.IsNullOrEmpty(paper.AllAliasNames))
                    {
                        paperIdAndNames.Add(paper.PaperID, paper.AllAliasNames);
                    }
                    else
                    {
                        paperIdAndNames.Add(paper.PaperID, paper.Name);
                    }

                    hpIds.Add(paper.HPID);
                }
                base.UploadMediasToDb(paperIdAndNames, hpIds, forceAdvancedPaperSettingsUpdate);
            }

            public QUARORIO.CPTypes.System.IPaperPool PaperPool
            {
                get
                {
                    return base.Environment.PaperPool;
                }
            }
            #endregion

            #region overriden methods

            protected override void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
            {
                // With HandleAutomatically the paper follows the printer, so the choice is reduced
                // to the current paper type alone, provided a pool exists.
                if (_paperMismatchAction == PaperMismatchEnum.HandleAutomatically)
                {
                    if (base.Environment.PaperPool != null)
                    {
                        paperCollection.Clear();
                        paperCollection.Add(base.Environment.PaperPool.GetPaperTypeName(PaperType), PaperType);
                    }
                }
                else
                {
                    // Walks backwards so that RemoveAt does not shift entries not yet visited. A
                    // paper stays if the model already has its print mode or AddColorproofMedia
                    // can add it. For example, of A, B and C where only B is unknown and cannot be
                    // added, A and C remain.
                    for (Int32 idx = paperCollection.Count - 1; idx >= 0; idx--)
                    {
                        Guid itemValue = (Guid)paperCollection[idx].ItemValue;
                        if (!Model.PaperPrintModeList.ContainsKey(itemValue) && !AddColorproofMedia(itemValue))
                        {
                                paperCollection.RemoveAt(idx);
                            continue;
                        }
                    }
                }
            }

            /// <summary>
            /// Builds a paper assignment in one of two ways. With a printer media list, the named
            /// medium's ParentID selects the print mode with the same HPID, and its advanced paper
            /// is adjusted for mediaKey. Without that list, the model's own print mode for mediaKey
            /// supplies the parent data.
            /// </summary>
            protected override IPrinterPaper CreatePaperAssignment(String mediaName, Guid mediaKey)
            {
                IPrinterPaper paperAssignment = null;
                if (InstanceMediaList != null)
                {

                    HPZ_Medium medium = null;

                    if (InstanceMediaList.TryGetValue(mediaName, out medium))
                    {
                        IAdvancedPaper advPaper = null;
                        try
                        {
                            foreach (KeyValuePair<Guid, HPZ_PaperPrintMode> kvp in Model.PaperPrintModeList)
                            {
                                if (kvp.Value.HPID == medium.ParentID)
                                {
                                    advPaper = Model.CreateAdvancedPaperUiFrontend(kvp.Value.PaperID);
                                    ((HPZ_AdvancedPaper)advPaper).ParentPaper = medium.ParentID;
                                    ((HPZ_AdvancedPaper)advPaper).PaperType = mediaKey;
                                    ((HPZ_AdvancedPaper)advPaper).Cloneable = medium.ClonationSupported;
                                    break;
                                }
                            }
                        }
                        catch { };

                        // If creating the advanced paper failed before it was assigned, advPaper
                        // stays null and null is returned; an unknown medium name gives null as
                        // well.
                        if (advPaper != null)
                        {
                            paperAssignment = base.Environment.PrinterPaperPool.GetPrinterInstancePaper(mediaKey, Model.PrinterTypeID, Guid.Empty);
                            paperAssignment.AdvancedSettings = advPaper;

                            // The new assignment is also added to the model under the printer
                            // medium's name.
                            Model.AddPaper(paperAssignment, mediaName);
                        }
                    }
                }
                else
                {
                    HPZ_PaperPrintMode hpPMmediaObj;
                    if (Model.PaperPrintModeList != null && Model.PaperPrintModeList.TryGetValue(mediaKey, out hpPMmediaObj))
                    {
                        Model.CreateAdvancedPaperUiFrontend(mediaKey);
                        paperAssignment = base.Environment.PrinterPaperPool.GetPrinterInstancePaper(mediaKey, Model.PrinterTypeID, Guid.Empty);
                        // This branch sets the same fields as above plus the parent QUARORIO
                        // paper, and expects the pool's paper to carry an HPZ_AdvancedPaper.
                        HPZ_AdvancedPaper paperSettings = paperAssignment.AdvancedSettings as HPZ_AdvancedPaper;
                        paperSettings.ParentPaper = hpPMmediaObj.ParentID;
                        paperSettings.PaperType = mediaKey;
                        paperSettings.Cloneable = hpPMmediaObj.Clonable;
                        paperSettings.ParentQUARORIOPaper = hpPMmediaObj.GMGID;
                    }
                }
                return paperAssignment;
            }

            protected override bool GetMediaGuid(String mediaName, ref Guid paperId)
            {
                // Only printer media of category CUSTOM map to a paper GUID, taken from the medium
                // ID. An ID that is not a valid GUID is logged and gives false, and paperId
                // changes only on success.
                bool success = false;
                try
                {
                    HPZ_Medium medium = null;
                    if (InstanceMediaList.TryGetValue(mediaName, out medium) && medium.CategoryID == "CUSTOM")
                    {
                       
                        if (medium.ID.Length < 36) //Custom Papers created on the printer end with an index not with the uniqueid, which is not parsable at this moment
                            return false;
                       
                        paperId = new Guid(medium.ID);
                        
                        success = true;
                    }
                }
                catch (FormatException formEx)
                {
                    global::BasicTools.Logging.Logging.LogException(formEx);
                }
                return success;
            }
            #endregion

            #region utility methods)
            /// <summary>
            /// Asks the printer paper pool for this printer's instance paper and adds it to the
            /// model under its paper type name. It returns false if there is no such paper or the
            /// model rejects it.
            /// </summary>
            private bool AddColorproofMedia(Guid mediaId)
            {
                bool success = false;
                IPrinterPaper printerPaperObj = base.Environment.PrinterPaperPool.GetPrinterInstancePaper(mediaId, Model.PrinterTypeID, Guid.Empty);
                if (printerPaperObj != null)
                {
                    success = Model.AddPaper(printerPaperObj, base.Environment.PaperPool.GetPaperTypeName(printerPaperObj.PaperTypeID));
                }
                return success;
            }
            #endregion

            public HPZSeriesBase.PrinterModelCapabilities Model
            {
                get
                {
                    return this.Environment.Model as HPZSeriesBase.PrinterModelCapabilities;
                }
            }

 
            #region helper methods
            protected override void OnPaperChanged(Guid newPaperType)
            {
                // The current paper is updated before the base call, so code run by the base class
                // already sees the new CurrentPaper.
                SetCurrentPaper(newPaperType);
                base.OnPaperChanged(newPaperType);
            }
            #endregion
        }

    }
}
