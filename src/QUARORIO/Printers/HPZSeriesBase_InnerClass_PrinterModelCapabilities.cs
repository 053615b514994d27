/*
 * Describes the capabilities common to this printer family and maintains the table of print modes
 * per paper GUID. The table is a PaperPrintmodesContainer that each concrete model supplies
 * through PaperPrintContainer. On first access it is filled from the media XML of the printer's
 * capability prerequisite, and once an environment exists it is merged a single time with the
 * printer papers stored in the database, each of which goes through AddPaper. AddPaper resolves
 * the paper's parent, creates an entry when the GUID is new and lets it share the parent's print
 * modes. The query and admin views are the same container object, and each of their members takes
 * the container's lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        public abstract class PrinterModelCapabilities : PrinterBase.PrinterModelCapabilities
        {
            #region Protected definitions

            /// <summary>
            /// Must hand back the same instance on every call. LazyLoadPaparPrintmodes stores its
            /// loaded and merged flags on the container, so a fresh instance per call would repeat
            /// the capability load and the database merge each time.
            /// </summary>
            protected abstract PaperPrintmodesContainer PaperPrintContainer
            {
                get;
            }

            #endregion
            #region QUARORIO.CP.Printer.PrinterBase.IPrinterModelCapabilities members
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }
            public override bool IsBiDirPrinter()
            {
                return true;
            }

            /// <summary>
            /// Fixed for every model. HPZSeriesBase.PrinterInstanceMeasDev returns this value over
            /// TCP/IP and USB, which is what lets IsAutoCalibrationEnabled pass its
            /// measurement-device check.
            /// </summary>
            public override QUARORIO.CP.CaliContainers.MeasurementDeviceType PrinterTypeMeasDev
            {
                get
                {
                    return QUARORIO.CP.CaliContainers.MeasurementDeviceType.GretagMacbethEyeOne;
                }
            }
            #endregion

            #region addidtional members


            /// <summary>
            /// Both views return the same lazily loaded container, which is shared through the
            /// derived class's PaperPrintContainer.
            /// </summary>
            public IPaperPrinmodesQuery PaperPrintModeList
            {
                get
                {
                    return this.LazyLoadPaparPrintmodes();
                }
            }

            public IPaperPrinmodesAdmin PaperPrintModeAdmin
            {
                get
                {
                    return this.LazyLoadPaparPrintmodes();
                }
            }

            /// <summary>
            /// Goes through PaperPrintModeList, so the first lookup also triggers the lazy load.
            /// Matching follows GetPaperPrintModeItemByHpId, on either the HP ID or the QUARORIO
            /// ID.
            /// </summary>
            public HPZ_PaperPrintMode TryToFindPaperPrintModeItem(string hpID)
            {
                return PaperPrintModeList.TryToFindPaperPrintModeItem(hpID);
            }

            /// <summary>
            /// Returns false without touching the table when the paper has no advanced settings,
            /// when a parentless paper's capability entry has no usable parent, or when no entry is
            /// found for the parent. True means the paper now has an entry, either one created here
            /// or one that already existed. When the parent is resolved here, the parent fields are
            /// written into the paper's own advanced settings.
            /// </summary>
            public bool AddPaper(IPrinterPaper paper, String paperName)
            {
                // The casts below require the advanced settings to be HPZ_AdvancedPaper. Any other
                // type throws InvalidCastException.
                if (paper.AdvancedSettings == null)
                {
                    return false;
                }

                // For a paper without a parent, the parent is taken from the capability data.
                // Parent "0" or "-1" means there is nothing to inherit, so the paper is rejected.
                if (((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentPaper == "-1" &&
                PaperPrintModeList.ContainsKey(paper.PaperTypeID))
                {
                    // ParentID and GMGID hold the capability XML's parent_ID and QUARORIO_ID, as
                    // LoadMediaFromCapsServer normalised them.
                    String parentHpId = PaperPrintModeList[paper.PaperTypeID].ParentID;
                    String parentQUARORIOPaper = PaperPrintModeList[paper.PaperTypeID].GMGID;

                    // For example, a capability entry with parent "5" and QUARORIO ID "1234" gives
                    // the paper ParentPaper "5" and ParentQUARORIOPaper "1234", and the lookup
                    // below then searches for "1234". A parent normalised to "-1" rejects the
                    // paper.
                    if (parentHpId != "0" && parentHpId != "-1")
                    {
                        ((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentPaper = parentHpId;
                        ((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentQUARORIOPaper = parentQUARORIOPaper;
                    }
                    else
                    {
                        return false;
                    }
                }
                HPZ_PaperPrintMode printerPaperToAssign = null;
                string quarorioId = ((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentQUARORIOPaper;
                // A QUARORIO parent ID takes precedence over the printer parent ID when looking up
                // the print modes to inherit.
                if (!String.IsNullOrEmpty(quarorioId))
                {
                    printerPaperToAssign = TryToFindPaperPrintModeItem(((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentQUARORIOPaper);
                }
                else
                {
                    printerPaperToAssign = TryToFindPaperPrintModeItem(((HPZ_AdvancedPaper)paper.AdvancedSettings).ParentPaper);
                }

                if (printerPaperToAssign == null)
                {
                    return false;
                }

                HPZ_PaperPrintMode printerPaperKey;
                // An entry already present for this GUID, for instance one read from the
                // capability data, is reused unchanged. Only a new GUID gets an entry here, with
                // an empty HP ID and the QUARORIO parent ID.
                if (!PaperPrintModeList.TryGetValue(paper.PaperTypeID, out printerPaperKey))
                {
                    printerPaperKey = new HPZ_PaperPrintMode(paper.PaperTypeID, String.Empty, quarorioId, true, paperName);
                    HPZ_AdvancedPaper paperSettings = paper.AdvancedSettings as HPZ_AdvancedPaper;
                    if (paperSettings != null)
                    {
                        // Cloneability comes from the paper's own advanced settings, not from the
                        // parent entry.
                        printerPaperKey.Clonable = paperSettings.Cloneable;
                    }
                    else if(String.IsNullOrEmpty(printerPaperKey.HPID))
                    {
                         printerPaperKey.Clonable = false;
                    }
                    // Admin.Add throws ArgumentException on a duplicate GUID. The TryGetValue
                    // check above keeps this path to new keys.
                    PaperPrintModeAdmin.Add(paper.PaperTypeID, printerPaperKey);
                }

                // Print modes are shared by reference with the parent entry, not copied.
                if (printerPaperKey.HPZPrintModes == null || printerPaperKey.HPZPrintModes.Count == 0)
                {
                    // An entry that already has modes keeps them, so capability entries with their
                    // own Print_Mode nodes are never overwritten by the parent's list.
                    printerPaperKey.HPZPrintModes = printerPaperToAssign.HPZPrintModes;
                }

                return true;
            }
            #endregion
            #region helper methods

            /// <summary>
            /// This method will assure that we lazy load the papers from the serve.
            /// </summary>
            /// <returns>This returns the existing paper print modes.</returns>
            private PaperPrintmodesContainer LazyLoadPaparPrintmodes()
            {
                PaperPrintmodesContainer result = this.PaperPrintContainer;

                // Loading and database merging run once per container under its lock. The database
                // step waits until an environment is available.
                lock (result.s_Lock)
                {
                    if (!result.IsLoaded)
                    {
                        result.Load(base.PrinterClassType);
                    }

                    // Without an environment only the capability load happens here. The database
                    // merge then runs on the first access after an environment has been set.
                    if (!result.IsUpdatedFromDb && this.Environment != null)
                    {
                        // The flag is set before the update, so the AddPaper calls inside, which
                        // re-enter this method, do not recurse.
                        result.IsUpdatedFromDb = true;
                        // Monitor locks are re-entrant for the owning thread, so the nested
                        // lookups and Add calls that AddPaper makes while s_Lock is held here do
                        // not deadlock.
                        UpdatePaperPrintModeList();
                    }
                }
                return result;
            }

            private void UpdatePaperPrintModeList()
            {
                 // Each stored printer paper of this printer type is offered to AddPaper under its
                 // paper type name. Papers that AddPaper rejects stay out of the table.
                 foreach (var paperKey in this.Environment.PrinterPaperPool.GetAllPrinterPapersForPrinterType(this.PrinterTypeID, Guid.Empty))
                {
                    this.AddPaper(paperKey, this.Environment.PaperPool.GetPaperTypeName(paperKey.PaperTypeID));
                }
            }
            #endregion

            #region helper classes

            /// <summary>
            /// Dictionary from paper GUID to print-mode entry, behind the query and admin
            /// interfaces. s_Lock is public so the owning model can hold it across the load and the
            /// database merge.
            /// </summary>
            protected class PaperPrintmodesContainer : IPaperPrinmodesQuery, IPaperPrinmodesAdmin
            {
                private bool _mediaLoaded = false;
                private bool _updatedFromDb = false;
                private IDictionary<Guid, HPZ_PaperPrintMode> _content = new Dictionary<Guid, HPZ_PaperPrintMode>();

                public readonly object s_Lock = new object();

                public PaperPrintmodesContainer()
                {
                }
                #region implementations for interfaces

                //interface IPaperPrinmodesQuery
                bool IPaperPrinmodesQuery.ContainsKey(Guid key)
                {
                    lock (this.s_Lock)
                    {
                        return this._content.ContainsKey(key);
                    }
                }
                bool IPaperPrinmodesQuery.TryGetValue(Guid key, out HPZ_PaperPrintMode value)
                {
                    lock (this.s_Lock)
                    {
                        return this._content.TryGetValue(key, out value);
                    }
                }
                HPZ_PaperPrintMode IPaperPrinmodesQuery.this[Guid key]
                {
                    get
                    {
                        lock (this.s_Lock)
                        {
                            // Throws KeyNotFoundException for an unknown GUID. AddPaper reads it
                            // only after ContainsKey has succeeded.
                            return this._content[key];
                        }
                    }
                    set
                    {
                        lock (this.s_Lock)
                        {
                             this._content[key] = value;
                        }
                    }
                }
                int IPaperPrinmodesQuery.Count
                {
                    get
                    {
                        lock (this.s_Lock)
                        {
                            return this._content.Count;
                        }
                    }
                }
                IEnumerable<HPZ_PaperPrintMode> IPaperPrinmodesQuery.Values
                {
                    get
                    {
                        lock (this.s_Lock)
                        {
                            // The live Values collection and enumerator leave the lock. Callers
                            // iterate without protection against concurrent Add or Remove.
                            return this._content.Values;
                        }
                    }
                }
                IEnumerator<KeyValuePair<Guid, HPZ_PaperPrintMode>> IPaperPrinmodesQuery.GetEnumerator()
                {
                    lock (this.s_Lock)
                    {
                        return this._content.GetEnumerator();
                    }
                }
                HPZ_PaperPrintMode IPaperPrinmodesQuery.TryToFindPaperPrintModeItem(string hpID)
                {
                    lock (this.s_Lock)
                    {
                        // A linear scan over all entries, made while holding the lock.
                        return this.GetPaperPrintModeItemByHpId(hpID);
                    }
                }


                //interface IPaperPrinmodesAdmin
                void IPaperPrinmodesAdmin.Add(Guid key, HPZ_PaperPrintMode value)
                {
                    lock (this.s_Lock)
                    {
                        // Throws ArgumentException if the GUID is already present.
                        this._content.Add(key, value);
                    }
                }
                bool IPaperPrinmodesAdmin.Remove(Guid key)
                {
                    lock (this.s_Lock)
                    {
                        // False when the GUID is absent. RemoveMedia in HPZSeriesBase does not
                        // look at the result.
                        return this._content.Remove(key);
                    }
                } 
                #endregion
                #region additional properties & methods
                public bool IsLoaded
                {
                    get
                    {
                        return this._mediaLoaded;
                    }
                }

                public bool IsUpdatedFromDb
                {
                    get
                    {
                        return this._updatedFromDb;
                    }
                    set
                    {
                        this._updatedFromDb = value;
                    }
                }

                public void Load(Type printerClassType)
                {
                    // Marked loaded before loading, so a failure is not retried.
                    this._mediaLoaded = true;
                    this.LoadMediaFromCapsServer(printerClassType);
                }

                private void LoadMediaFromCapsServer(Type printerClassType)
                {
                    // The capability data is bound to the printer class through
                    // PrerequisiteAttribute, and its Result and MediaPM feed this load.
                    PrinterCapabilitiesPrerequisite capsData = QUARORIO.Tools.Attributes.PrerequisiteAttribute.GetPrerequisiteFor<PrinterCapabilitiesPrerequisite>(printerClassType);
                    // A negative result from the capability query leaves the container empty.
                    if (capsData.Result >= 0)
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.LoadXml(capsData.MediaPM);
                        // Reads sibling Media nodes starting from the first one found and stops at
                        // the first sibling with another name, so Media nodes that follow a
                        // different node are not read.
                        for (System.Xml.XmlNode node = XmlTool.GetXmlNode(doc.DocumentElement, "Media"); node != null && node.Name == "Media"; node = node.NextSibling)
                        {
                            String mediaName = XmlTool.ReadXmlNode(node, "name");
                            String allMediaNames = XmlTool.ReadXmlNode(node, "allNames");
                            // XmlConvert.ToGuid throws on a missing or malformed media_GUID. The
                            // exception leaves this method, and because Load has already set the
                            // loaded flag, the table keeps only the media read so far.
                            Guid mediaID = System.Xml.XmlConvert.ToGuid(XmlTool.ReadXmlNode(node, "media_GUID"));
                            String mediaHPID = XmlTool.ReadXmlNode(node, "HP_ID");
                            String mediaGMGID = XmlTool.ReadXmlNode(node, "QUARORIO_ID");
                            String parentHPID = XmlTool.ReadXmlNode(node, "parent_ID");
                            int defaultPrintModeID = XmlTool.ReadXmlNodeInt(node, "defaultPM_ID", -1);
                            bool isCloneable = XmlTool.ReadXmlNodeBool(node, "is_cloneable", false);

                            // A medium equal to its parent gets HP ID "-1", and parent "0" is
                            // normalised to "-1". Lookups by HP ID treat "-1" as no ID.
                            if (mediaHPID == parentHPID)
                            {
                                mediaHPID = "-1";
                            }
                            if(parentHPID == "0")
                            {
                                parentHPID = "-1";
                            }

                            int numericGmgId = 0;
                            // Numeric QUARORIO IDs below 1000 are cleared and treated as no
                            // QUARORIO parent.
                            if(int.TryParse(mediaGMGID, out numericGmgId))
                            {
                                // For example, "512" is cleared, "2048" is kept, and an ID that is
                                // not a number, such as "A7", is kept unchanged.
                                if(numericGmgId < 1000)
                                    mediaGMGID = String.Empty;
                            }
                            HPZ_PaperPrintMode paperPrintMode = new HPZ_PaperPrintMode(mediaID, mediaHPID, mediaGMGID, isCloneable, mediaName);
                            paperPrintMode.ParentID = parentHPID;
                            paperPrintMode.AllAliasNames = allMediaNames;
                            // Print_Mode nodes inside this Media node follow the same
                            // stop-at-another-name rule, and unsupported modes are dropped.
                            for (System.Xml.XmlNode printModeNode = XmlTool.GetXmlNode(node, "Print_Mode"); printModeNode != null && printModeNode.Name == "Print_Mode"; printModeNode = printModeNode.NextSibling)
                            {
                                HPZ_PrintMode hpPrintMode = new HPZ_PrintMode(printModeNode);
                                if (hpPrintMode.Supported)
                                {
                                    paperPrintMode.AddPrintMode(hpPrintMode);


                                    // The default mode is only set if it is among the supported
                                    // modes.
                                    if (hpPrintMode.ID == defaultPrintModeID)
                                    {
                                        paperPrintMode.DefaultPrintMode = hpPrintMode;
                                    }
                                }
                            }// End of iteration on print modes.
                            // The first entry wins for duplicate media GUIDs.
                            if (!this._content.ContainsKey(mediaID))
                            {
                                this._content.Add(mediaID, paperPrintMode);
                            }

                        } // End of iteration on media.
                    }
                    // Media without their own modes inherit their parent's modes by reference. One
                    // level is resolved, in dictionary order.
                    foreach (var value in this._content.Values)
                    {
                        // For example, a medium without modes whose parent ID is "7" receives the
                        // list of the first entry with HP ID or QUARORIO ID "7". If that parent
                        // itself has no modes yet, the medium gets its empty list.
                        if (value.HPZPrintModes.Count == 0 && !String.IsNullOrEmpty(value.ParentID))
                        {
                            HPZ_PaperPrintMode parent = this.GetPaperPrintModeItemByHpId(value.ParentID);
                            if (parent != null)
                            {
                                value.HPZPrintModes = parent.HPZPrintModes;
                            }
                        }
                    }
                }

                /// <summary>
                /// Returns the first match in dictionary order, or null. An empty hpID still
                /// matches an entry whose HP ID is empty, such as those AddPaper creates, and "-1"
                /// can still match a QUARORIO ID of "-1".
                /// </summary>
                private HPZ_PaperPrintMode GetPaperPrintModeItemByHpId(string hpID)
                {
                    HPZ_PaperPrintMode foundMediaObject = null;
                    foreach(var val in this._content.Values)
                    {
                        // Matches on either the HP ID or the QUARORIO ID. Empty or "-1" IDs never
                        // match their own field.
                        if((val.HPID == hpID && hpID != "-1") ||
                            (val.GMGID == hpID && !String.IsNullOrEmpty(hpID)))
                        {
                            foundMediaObject = val;
                            break;
                        }
                    }
                    return foundMediaObject;
                } 
                #endregion
            }
            #endregion
        }
    }
}
