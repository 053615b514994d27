/*
 * Keeps one standard's settings together with its details and proof control entries, and answers
 * lookups over the details by printer type, paper type, version, activation status and calibration
 * container. Details live in a dictionary keyed by their ID. Two sorted indexes map each printer
 * type and each paper type to the IDs of the details whose calibration container bindings name it.
 * RefreshHelperLists rebuilds both indexes from the details, and most methods that change the
 * details call it afterwards. The printer and paper lookups read those indexes and then resolve
 * the IDs through the detail dictionary, so an index that has not been refreshed gives outdated
 * answers. SetXML fills the object from XML and links each detail as it reads it, while GetXML
 * writes the standard, its proof controls and one or all details back into one XML string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BasicTools.Logging;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Properties;


namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// The NodeName here matches the "Standard" element that GetXML looks for when it places proof
    /// controls and details in the serialized output.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "Standard")]
    [Log("Standard")]
    public class Standard
    {
        /// <summary>
        /// Leaves every field at its declared default: empty IDs, empty name and description,
        /// installation version "0", new colour space objects for input and output, and empty
        /// detail, index and proof control collections.
        /// </summary>
        public Standard()
        {
        }

        #region Variables

        [QUARORIOXmlSerializeProperty(NodeName = "AccountName")]
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "InstallationVersion")]
        public string InstallationVersion
        {
            get { return _installationVersion; }
            set { _installationVersion = value; }
        }
       
        [QUARORIOXmlSerializeProperty(NodeName = "Creator")]
        public Guid Creator
        {
            get
            {
                return _creator;
            }
            set
            {
                _creator = value;
            }
        }

        [QUARORIODisplay("DefaultControlStrip", "Basic", "Default Control Strip.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "DefaultControlStrip", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "DefaultControlStrip")]
        [QUARORIOEnumGroup("Basic")]
        [QUARORIOXmlSerializeProperty(NodeName = "DefaultControlStrip")]
        public string DefaultControlStrip
        {
            get
            {
                return _defaultControlStrip;
            }
            set
            {
                // An empty string is stored as null, so the getter never returns an empty string
                // and a caller testing for an unset value only needs to check for null.
                _defaultControlStrip = string.IsNullOrEmpty(value) ? null : value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                // Changing the ID here does not touch the ParentID of existing details;
                // ChangeStandardId assigns a new ID and updates them together, and the
                // detail-adding methods copy whatever ID is current when they run.
                if (_id == value)
                    return;
                _id = value;
            }
        }

        [QUARORIODisplay("Name", "Basic", "Name of the standard.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "Name", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "NameOfStandard")]
        [QUARORIOEnumGroup("Basic")]
        [QUARORIOXmlSerializeProperty(NodeName = "Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                    return;
                _name = value;
            }
        }

        [QUARORIODisplay("Description", "Basic", "Description of the standard.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "Description", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "DescriptionOfStandard")]
        [QUARORIOEnumGroup("Basic")]
        [QUARORIOXmlSerializeProperty(NodeName = "Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description == value)
                    return;
                _description = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "InputCS")]
        public int InputCS
        {
            get
            {
                // Exposes the input colour space type as an integer; the setter casts any integer
                // to Dimension without a range check, and the getter casts it back, so the stored
                // number survives a round trip unchanged.
                return (int)this._input.ColorSpaceType;
            }
            set
            {
                if (this._input.ColorSpaceType == (Dimension)value)
                    return;
                this._input.ColorSpaceType = (Dimension)value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "OutputCS")]
        public int OutputCS
        {
            get
            {
                // Same integer mapping as InputCS, applied to the output colour space object.
                return (int)this._output.ColorSpaceType;
            }
            set
            {
                if (this._output.ColorSpaceType == (Dimension)value)
                    return;
                this._output.ColorSpaceType = (Dimension)value;
            }
        }

        public static Guid QUARORIOCreatorID
        {
            // Returns a fixed identifier held in a static field, so every instance gives the same
            // value; nothing in this class compares it with Creator.
            get { return _quarorioCreator; }
        }

        public Dictionary<Guid, StandardProofControl> StdProofControl
        {
            // This property has no serialization attribute; GetXML and SetXML write and read the
            // proof control entries under the ProofControlStandards node instead. The setter
            // stores the dictionary reference as given, so later changes the caller makes to that
            // dictionary show up here.
            get { return this._stdProofControl; }
            set
            {
                _stdProofControl = value;
            }
        }
        [QUARORIOXmlSerializeProperty(NodeName = "ContextID")]
        public Guid ContextID
        {
            get { return _contextID; }
            set { _contextID = value; }
        }

        public bool IsMxnStandard
        {
            get
            {
                // Looks only at the first detail the dictionary yields: true when that detail has
                // a non-empty MXN, false when it has none or when there are no details at all. The
                // other details are not checked.
                StandardDetail det = this.GetFirstDetail();
                if(det == null)
                    return false;
                return (!string.IsNullOrEmpty(det.MXN));
            }
        }

        #endregion

        #region Accessor-Methods

        public StandardDetail GetFirstDetail()
        {
            // Returns whichever detail the dictionary enumerates first, or null when there are
            // none. Dictionary enumeration order is not a defined sort, so with several details
            // the choice is not tied to ID, version or insertion order.
            var det = this._details.GetEnumerator();
            if (det.MoveNext())
                return det.Current.Value;

            return null;
        }

        public StandardDetail GetDetail(Guid detailID)
        {
            StandardDetail retDetail = null;
            // TryGetValue leaves retDetail null for an unknown ID, so the method returns null
            // instead of throwing.
            this._details.TryGetValue(detailID, out retDetail);

            return retDetail;
        }

        public StandardDetail GetDetail(string strVersion)
        {
            // Linear search on the exact Version string. When several details share a version, the
            // first one met in dictionary order wins; a null strVersion matches only a detail
            // whose Version is null.
            foreach (StandardDetail det in this._details.Values)
            {
                if (det.Version == strVersion)
                    return det;
            }
            return null;
        }

        public StandardDetail GetActivatedDetail(Guid printerTypeID, Guid paperTypeID, string strVersion, List<Guid> caliContainerIDCollection)
        {
            // Narrows the activated details for this printer and paper to those with the given
            // version and, if a list is passed, all of the listed calibration containers. It then
            // returns the first match in the order GetActivatedDetails produced. A second match
            // only writes an info trace. The result is null when nothing qualifies or when the
            // printer, paper or version is empty.
            List<StandardDetail> retList = GetActivatedDetailIntern(printerTypeID, paperTypeID, strVersion, caliContainerIDCollection);
            if (retList != null && retList.Count > 0)
            {
                GenericTrace.StaticTraceIf(retList.Count > 1, this, TraceLevels.Info, "More than one standard detail found");
                return retList[0];
            }

            return null;
        }

        public List<StandardDetail> GetActivatedDetails(Guid printerTypeID, Guid paperTypeID, string strVersion)
        {
            // Passing null for the container list means no container filter is applied. The result
            // is null, not an empty list, when nothing matches.
            return GetActivatedDetailIntern(printerTypeID, paperTypeID, strVersion, null);
        }

        /// <summary>
        /// Returns only the details that contain the provided printer types
        /// </summary>
        public StandardDetail[] GetDetails(Guid[] printerTypes)
        {
            // Returns null, not an empty array, both when no printer types are given and when none
            // of them match.
            if (printerTypes == null || printerTypes.Length == 0)
                return null;
            // Keyed by detail ID so that a detail reached through several printer types appears
            // once. Example: printer A lists [d1, d2] and printer B lists [d2, d3]; the result
            // holds d1, d2 and d3 once each.
            Dictionary<Guid, StandardDetail> foundDetails = new Dictionary<Guid, StandardDetail>();
            foreach (Guid printerId in printerTypes)
            {
                List<Guid> detailGuidsForPrinter;
                if (this._printerType.TryGetValue(printerId, out detailGuidsForPrinter) && detailGuidsForPrinter != null)
                {
                    foreach (Guid detId in detailGuidsForPrinter)
                    {
                        StandardDetail det;
                        // An index entry whose detail ID is missing from _details is skipped here,
                        // whereas the combined printer and paper lookups return null in that case.
                        if (!foundDetails.ContainsKey(detId) && _details.TryGetValue(detId, out det))
                            foundDetails.Add(detId, det);
                    }
                }
            }
            if (foundDetails.Count == 0)
                return null;
            StandardDetail[] retArray = new StandardDetail[foundDetails.Count];
            foundDetails.Values.CopyTo(retArray, 0);
            return retArray;
        }

        public StandardDetail[] GetActivatedDetails(Guid printerTypeID, Guid paperTypeID)
        {
            // Activated-only wrapper around GetDetailsForSupportedActivationStatus.
            List<ActivationStatus> supportedActivationStatus = new List<ActivationStatus>();
            supportedActivationStatus.Add(ActivationStatus.Activated);
            return GetDetailsForSupportedActivationStatus(printerTypeID, paperTypeID, supportedActivationStatus);
        }

        public StandardDetail[] GetDetailsForSupportedActivationStatus(Guid printerTypeID, Guid paperTypeID, List<ActivationStatus> supportedActivationStatus)
        {
           
            // Builds the candidate ID list from the indexes. With a printer type, it starts from
            // that printer's detail IDs and, if a paper type is also given, keeps only the IDs
            // that are listed for the paper too. Example: printer P lists [d1, d2, d3] and paper Q
            // lists [d2, d4], so the candidates are [d2]. An unknown printer type, or an unknown
            // paper type when both are given, leaves the list null.
            List<Guid> detIDCollection = null;
            if (printerTypeID != Guid.Empty)
            {
                this._printerType.TryGetValue(printerTypeID, out detIDCollection);
                if (detIDCollection != null && paperTypeID != Guid.Empty)
                {
                    List<Guid> detailGuidsForPaper;
                    List<Guid> collectionForPrinter = detIDCollection;
                    // Reset first so that an unknown paper type yields null instead of falling
                    // back to the printer-only list.
                    detIDCollection = null;
                    if (this._paperType.TryGetValue(paperTypeID, out detailGuidsForPaper))
                    {
                        detIDCollection = collectionForPrinter.FindAll(delegate(Guid id)
                                                                           {
                                                                               return detailGuidsForPaper.Contains(id);
                                                                           });
                    }
                }
            }
            else if (paperTypeID != Guid.Empty)
            {
                // Paper type only: the paper's index list is taken as it is.
                this._paperType.TryGetValue(paperTypeID, out detIDCollection);
            }
            // Both IDs empty also ends here, so this method never returns every detail; HasDetail,
            // by contrast, treats both empty as asking for any detail.
            if (detIDCollection == null)
                return null;

            
            List<StandardDetail> retColl = new List<StandardDetail>();
            foreach (Guid id in detIDCollection)
            {
                StandardDetail det;
                // An index ID with no detail behind it ends the whole lookup with null and
                // discards the matches already collected.
                if (!this._details.TryGetValue(id, out det))
                    return null; //Imposible state
                // This status filter is the only difference from GetDetails(printer, paper). The
                // result follows the order of the printer's or paper's index list.
                if (supportedActivationStatus.Contains(det.ActivationStatus))
                    retColl.Add(det);
            }
            return retColl.ToArray();
        }

        public StandardDetail[] GetDetails(Guid printerTypeID, Guid paperTypeID)
        {
            // Selects candidates the same way as GetDetailsForSupportedActivationStatus but
            // returns them regardless of activation status. Null means there were no candidates or
            // an index entry had no detail. A printer and paper pair with no common IDs gives an
            // empty array.
            List<Guid> detIDCollection = null;
            if (printerTypeID != Guid.Empty)
            {
                this._printerType.TryGetValue(printerTypeID, out detIDCollection);
                if (detIDCollection != null && paperTypeID != Guid.Empty)
                {
                    List<Guid> detailGuidsForPaper;
                    List<Guid> collectionForPrinter = detIDCollection;
                    detIDCollection = null;
                    if (this._paperType.TryGetValue(paperTypeID, out detailGuidsForPaper))
                    {
                        detIDCollection = collectionForPrinter.FindAll(delegate(Guid id)
                        {
                            return detailGuidsForPaper.Contains(id);
                        });
                    }
                }
            }
            else if (paperTypeID != Guid.Empty)
            {
                this._paperType.TryGetValue(paperTypeID, out detIDCollection);
            }
            if (detIDCollection == null)
                return null;


            List<StandardDetail> retColl = new List<StandardDetail>();
            foreach (Guid id in detIDCollection)
            {
                StandardDetail det;
                if (!this._details.TryGetValue(id, out det))
                    return null; //Imposible state
                retColl.Add(det);
            }
            return retColl.ToArray();
        }

        public StandardDetail [] GetActivatedDetails()
        {
            // Scans all details directly rather than through the indexes, so it also sees details
            // that have no bindings.
            return _details.Values.Where(x => x.ActivationStatus == ActivationStatus.Activated).ToArray();
        }

        public StandardDetail[] GetNotDeactivatedDetails()
        {
            // Keeps every status except Deactivated, including statuses other than Activated.
            return _details.Values.Where(x => x.ActivationStatus != ActivationStatus.Deactivated).ToArray();
        }

        public StandardDetail[] GetDeactivatedDetails()
        {
            return _details.Values.Where(x => x.ActivationStatus == ActivationStatus.Deactivated).ToArray();
        }

        public StandardDetail[] GetDetails()
        {
            // Returns a new array, so callers can iterate it while details are added or removed;
            // the detail objects themselves are shared, not copied.
            StandardDetail[] arrTmp = new StandardDetail[this._details.Count];
            this._details.Values.CopyTo(arrTmp, 0);

            return arrTmp;
        }

        public StandardDetail[] GetDetailsForCaliContainer(Guid caliContainerID, string version = "")
        {
            // Matches details whose CaliContainerIDs contain the given ID. An empty or null
            // version, the default, accepts every version; otherwise Version must be equal.
            List<StandardDetail> retColl = new List<StandardDetail>();
            foreach (StandardDetail det in this._details.Values)
            {
                if (det.CaliContainerIDs.Contains(caliContainerID))
                {
                    if(version == string.Empty || version == null || det.Version == version)
                        retColl.Add(det);
                }
            }
            return retColl.ToArray();
        }

        // Reads out only detail for supported caliContainers
        public StandardDetail[] GetDetailsForSupportedCaliContainers(ICaliContainerPool caliContainerPool, Guid printerTypeID, Guid paperTypeID)
        {
            // Starts from the printer and paper selection of GetDetails and keeps a detail only if
            // its calibration container collection, resolved through the pool, has at least one
            // container that is not deactivated.
            StandardDetail[] retList = GetDetails(printerTypeID, paperTypeID);
            if (retList != null)
            {
                return Array.FindAll(retList, delegate(StandardDetail d)
                                                  {
                                                      return d.GetCaliContainerCollection(caliContainerPool).GetNotDeactivatedCaliContainers().Count > 0;
                                                  });
            }

            // Returns an empty array, never null, when the printer and paper selection is null.
            return new StandardDetail[] { };
        }

        public bool HasDetailsForSupportedCaliContainers(ICaliContainerPool caliContainerPool)
        {
            // Returns true as soon as any detail has at least one not-deactivated calibration
            // container in the pool, and false when there are no details.
            foreach (StandardDetail det in this._details.Values)
            {
                if (det.GetCaliContainerCollection(caliContainerPool).GetNotDeactivatedCaliContainers().Count > 0)
                    return true;
            }
            return false;
        }

        public bool HasDetailsForCaliContainer(Guid caliContainerID)
        {
            // Checks only the stored container IDs, without the pool, so the container's own
            // activation state plays no part.
            foreach (StandardDetail det in this._details.Values)
            {
                if (det.CaliContainerIDs.Contains(caliContainerID))
                    return true;
            }
            return false;
        }

        
        public bool HasDetail(Guid printerTypeID, Guid paperTypeID)
        {
            // Answers from the indexes alone. With both printer and paper given, the two index
            // lists must share at least one detail ID. With only one given, that type just needs
            // an index entry. With both empty, the standard needs at least one detail. Activation
            // status is not considered.
            bool bRet;
            if (printerTypeID != Guid.Empty)
            {
                List<Guid> detIDCollection;
                bRet = (this._printerType.TryGetValue(printerTypeID, out detIDCollection));
                if (bRet && paperTypeID != Guid.Empty)
                {
                    List<Guid> detailGuidsForPaper;
                    bRet = this._paperType.TryGetValue(paperTypeID, out detailGuidsForPaper);
                    if (bRet)
                        bRet = detIDCollection.Exists(delegate(Guid id)
                                                          {
                                                              return detailGuidsForPaper.Contains(id);
                                                          });
                }
                return bRet;
            }
            else if (paperTypeID != Guid.Empty)
            {
                return this._paperType.ContainsKey(paperTypeID);
            }
            return (this._details.Count > 0);
        }

        public bool IsDetailValidForPrinterPaper(Guid detailID, Guid printerTypeID, Guid paperTypeID)
        {
            // An empty detail ID throws ArgumentException. Each non-empty printer or paper type
            // must have an index entry that lists the detail, while an empty one skips its check,
            // so both empty returns true even for an unknown detail ID.
            if (detailID == Guid.Empty)
                throw new ArgumentException();

            bool bRet = true;
            if (printerTypeID != Guid.Empty)
            {
                List<Guid> detailGuidsForPrinter;
                bRet = this._printerType.TryGetValue(printerTypeID, out detailGuidsForPrinter);
                if (bRet)
                    bRet = detailGuidsForPrinter.Contains(detailID);
            }
            if (bRet && paperTypeID != Guid.Empty)
            {
                List<Guid> detailGuidsForPaper;
                bRet = this._paperType.TryGetValue(paperTypeID, out detailGuidsForPaper);
                if (bRet)
                    bRet = detailGuidsForPaper.Contains(detailID);
            }
            return bRet;
        }

        public List<Guid> FilterDetailIdsByPrinterPaper(IEnumerable<Guid> detailIDs, Guid printerTypeID, Guid paperTypeID)
        {
            // Keeps the given IDs that the printer and paper indexes list, in input order and with
            // duplicates kept. Null input returns null and any Guid.Empty entry throws
            // ArgumentException. A non-empty type with no index entry empties the result, while an
            // empty type skips its filter. Example: input [d1, d2, d3], printer lists [d2, d3] and
            // paper lists [d3, d5], which gives [d3].
            if (detailIDs == null)
                return null;

            List<Guid> detailList = new List<Guid>(detailIDs);
            if (detailList.Contains(Guid.Empty))
                throw new ArgumentException();
            if (printerTypeID != Guid.Empty)
            {
                List<Guid> detailGuidsForPrinter;
                if (this._printerType.TryGetValue(printerTypeID, out detailGuidsForPrinter))
                {
                    detailList = detailList.FindAll(delegate(Guid d)
                                                        {
                                                            return detailGuidsForPrinter.Contains(d);
                                                        });
                }
                else
                {
                    detailList.Clear();
                }
            }
            if (paperTypeID != Guid.Empty)
            {
                List<Guid> detailGuidsForPaper;
                if (this._paperType.TryGetValue(paperTypeID, out detailGuidsForPaper))
                {
                    detailList = detailList.FindAll(delegate(Guid d)
                                                        {
                                                            return detailGuidsForPaper.Contains(d);
                                                        });
                }
                else
                {
                    detailList.Clear();
                }
            }
            return detailList;
        }

        #endregion

        #region Modificator-Methods

        public bool RemoveDetail(ICaliContainerPool caliContainerPool, Guid detailID)
        {
            // The indexes are rebuilt only when a detail was actually removed; removing an unknown
            // ID returns false and leaves the indexes as they are.
            bool removed = this._details.Remove(detailID);
            if (removed)
            {
                RefreshHelperLists(caliContainerPool);
            }
            return removed;
        }

        public void AddNewDetail(ICaliContainerPool caliContainerPool)
        {
            // Creates an empty detail with a new ID, links it to this standard and its current ID,
            // and rebuilds the indexes. The new detail is not returned, so callers find it through
            // the detail accessors.
            StandardDetail newDet = new StandardDetail();
            newDet.ParentStandard = this;
            newDet.ID = Guid.NewGuid();
            newDet.ParentID = this._id;
            this._details.Add(newDet.ID, newDet);
            this.RefreshHelperLists(caliContainerPool);
        }

        public void AddDetail(ICaliContainerPool caliContainerPool, StandardDetail newDetail)
        {
            // A duplicate ID is logged, and then Dictionary.Add throws ArgumentException. By then
            // the parent assignments on newDetail have already run, but the stored detail and the
            // indexes stay unchanged.
            if (_details.ContainsKey(newDetail.ID))
                Logging.LogMessage(string.Format("Detail with ID '{0}' already exists in standard with ID '{1}'", newDetail.ID, ID));

            newDetail.ParentStandard = this;
            newDetail.ParentID = this._id;
            this._details.Add(newDetail.ID, newDetail);
            this.RefreshHelperLists(caliContainerPool);
        }

        public void AddNewDetailWithoutRefresh(StandardDetail newDetail)
        {
            // Same as AddDetail but without rebuilding the indexes. After adding details this way,
            // call RefreshHelperLists once, or the printer and paper lookups will not see them.
            if (_details.ContainsKey(newDetail.ID))
                Logging.LogMessage(string.Format("Detail with ID '{0}' already exists in standard with ID '{1}'", newDetail.ID, ID));

            newDetail.ParentStandard = this;
            newDetail.ParentID = this._id;
            this._details.Add(newDetail.ID, newDetail);
        }

        /// <summary>
        /// All Details must have a different ID from eatherother!!!
        /// </summary>
        public void UpdateDetail(ICaliContainerPool caliContainerPool, StandardDetail detail)
        {
            // Replaces the stored detail with the same ID only when one exists; for an unknown ID
            // nothing is added and the indexes are not rebuilt.
            if (this._details.Remove(detail.ID))
            {
                detail.ParentStandard = this;
                detail.ParentID = this._id;

                this._details.Add(detail.ID, detail);
                this.RefreshHelperLists(caliContainerPool);
            }
        }
        public bool ContainsDetail(StandardDetail detail)
        {
            // Compares by ID only, so a different object with the same ID counts as contained.
            return this._details.ContainsKey(detail.ID);
        }

        public void ClearDetails(ICaliContainerPool caliContainerPool)
        {
            // Clearing and then refreshing leaves both indexes empty, because there are no details
            // left to link.
            this._details.Clear();
            this.RefreshHelperLists(caliContainerPool);
        }

        public bool ChangeDetailID(ICaliContainerPool caliContainerPool, Guid oldID, Guid newID)
        {
            StandardDetail det;
            // Moves a detail to a new key and sets its ID. Because the indexer assignment
            // overwrites, a detail already stored under newID is replaced and dropped. When oldID
            // is unknown the method returns false and changes nothing.
            if (!this._details.TryGetValue(oldID, out det))
                return false;
            this._details.Remove(oldID);
            det.ID = newID;
            this._details[det.ID] = det;
            this.RefreshHelperLists(caliContainerPool);
            return true;
        }

        public void ChangeStandardId()
        {
            // Gives the standard a new ID and copies it into each detail's ParentID. Detail IDs do
            // not change, so the printer and paper indexes stay valid and are not rebuilt.
            this._id = Guid.NewGuid();

            var details = this._details.Values;
            foreach (var det in details)
            {
                det.ParentID = this._id;
            }
        }

        public void ChangeProofControlStandardsID()
        {
            // Replaces the proof control dictionary with clones, each given a new ID and keyed by
            // it. The old entries are dropped from this standard, though callers holding them
            // still see the original IDs.
            Dictionary<Guid, StandardProofControl> _stdProofControlNew = new Dictionary<Guid, StandardProofControl>();
            foreach (var item in this._stdProofControl.Values)
            {
                Guid newGuid = Guid.NewGuid();
                StandardProofControl newStdProofControl = (StandardProofControl)item.Clone();
                newStdProofControl.ID = newGuid;
                _stdProofControlNew.Add(newGuid, newStdProofControl);
            }
            this._stdProofControl = _stdProofControlNew;
        }


        public bool IsPrinterTypeSupported(Guid printerTypeID, List<ActivationStatus> supportedActivationStatus)
        {
            List<Guid> detList;
            // True when the printer type has an index entry and at least one of its details has a
            // status in the list; an empty status list never matches.
            return ((this._printerType.TryGetValue(printerTypeID, out detList) && ContainsDetailWithSupportedActivationStatus(detList, supportedActivationStatus)));
        }

        public List<Guid> GetSupportedPrinterTypes(List<ActivationStatus> supportedActivationStatus)
        {
            // Walks the printer index in its sorted key order, so the result is ordered by Guid
            // comparison.
            List<Guid> printerTypeIds = new List<Guid>(this._printerType.Count);
            foreach (var item in this._printerType)
            {
                if (ContainsDetailWithSupportedActivationStatus(item.Value, supportedActivationStatus))
                    printerTypeIds.Add(item.Key);
            }
            return printerTypeIds;
        }

        public List<Guid> GetAllSupportedPrinterTypes()
        {
            // Every indexed printer type regardless of activation status, in sorted key order.
            List<Guid> printerTypeIds = new List<Guid>(this._printerType.Count);
            foreach (var item in this._printerType)
            {
                printerTypeIds.Add(item.Key);
            }
            return printerTypeIds;
        }

        public IEnumerable<Guid> GetAllPaperTypes()
        {
            // Returns the sorted list's own key collection rather than a copy, so it reflects
            // later rebuilds of the paper index.
            return _paperType.Keys;
        }

        public List<Guid> GetSupportedPrinterTypes(QUARORIO.CP.CaliContainers.CaliContainer customCaliContainer, List<ActivationStatus> supportedActivationStatus)
        {
            // After the index-based printer types, adds the printer type of each binding in the
            // custom container that is not already listed, with no activation status check. A null
            // container returns only the index result.
            List<Guid> printerTypeIds = GetSupportedPrinterTypes(supportedActivationStatus);
            if (customCaliContainer != null)
            {
                foreach (CaliContainer.Binding binding in customCaliContainer.Bindings)
                {
                    if (!printerTypeIds.Contains(binding.PrinterType))
                        printerTypeIds.Add(binding.PrinterType);
                }
            }

            return printerTypeIds;
        }

        public List<Guid> GetPaperTypesForPrinterType(Guid printerType)
        {
            // Collects the paper types that share at least one detail with the printer. Example:
            // printer P lists [d1, d2], paper Q1 lists [d2, d5] and Q2 lists [d7], so the result
            // is [Q1]. An unknown printer type gives an empty list.
            List<Guid> paperTyps = new List<Guid>();

            List<Guid> detIDCollectionForPrinter;
            if (this._printerType.TryGetValue(printerType, out detIDCollectionForPrinter))
            {
                // Optimization: Use a dictionary as set instead of the list to increase search performance.
                Dictionary<Guid, bool> fastDetailIds = new Dictionary<Guid, bool>(detIDCollectionForPrinter.Count);
                foreach (var item in detIDCollectionForPrinter)
                {
                    fastDetailIds.Add(item, false); // false is a dummy value
                }

                foreach (var paperItem in this._paperType)
                {
                    if (paperItem.Value.Exists(delegate(Guid detailId)
                    {
                        return fastDetailIds.ContainsKey(detailId);
                    }))
                    {
                        paperTyps.Add(paperItem.Key);
                    }
                }
            }
            return paperTyps;
        }

        public List<StandardProofControl> GetClonedAllProofControlStandards()
        {
            // Returns clones, so changes made to the returned entries do not reach this standard.
            List<StandardProofControl> allArrStdProofControl = new List<StandardProofControl>();
            foreach (var item in _stdProofControl.Values)
            {
                allArrStdProofControl.Add((StandardProofControl)item.Clone());
            }
            return allArrStdProofControl;
        }
        #endregion

        #region XML-Methods

        public bool SetXML(ICaliContainerPool caliContainerPool, string scXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException; the method does not return false for
            // it.
            xmlDoc.LoadXml(scXML);
            XmlNode root = xmlDoc.DocumentElement;

            return SetXML(caliContainerPool, root);
        }

        public bool SetXML(ICaliContainerPool caliContainerPool, XmlNode root)
        {
            // Only the details and both indexes are cleared here. After a failed load, whatever
            // was already read, such as properties, proof controls and earlier details, stays in
            // place.
            this._details.Clear();
            this._printerType.Clear();
            this._paperType.Clear();

            // Fills the tagged scalar properties from root; a false result stops the load before
            // any proof control or detail is read.
            if (!QUARORIOXmlSerializableAttribute.FillObject(root, this))
                return false;

            XmlNode allProofNode = XmlTool.GetXmlNode(root, "ProofControlStandards");
            if (allProofNode != null)
            {
                // Each child of ProofControlStandards becomes one entry; a child that cannot be
                // filled aborts the whole load with false.
                for (XmlNode proofNode = allProofNode.FirstChild; proofNode != null; proofNode = proofNode.NextSibling)
                {
                    StandardProofControl tmpStdProofControl = new StandardProofControl();
                    if (!QUARORIOXmlSerializableAttribute.FillObject(proofNode, tmpStdProofControl))
                        return false;

                    // The proof control dictionary is not cleared by this method, so an entry
                    // whose ID is already present keeps the existing object and the one just read
                    // is dropped.
                    if (!_stdProofControl.ContainsKey(tmpStdProofControl.ID))
                        _stdProofControl.Add(tmpStdProofControl.ID, tmpStdProofControl);
                }
            }

            XmlNode allDetailNode = XmlTool.GetXmlNode(root, "Details");
            // A standard without a Details node is rejected, even though proof controls may
            // already have been loaded.
            if (allDetailNode == null)
                return false;

            XmlNode detailNode = allDetailNode.FirstChild;
            while (detailNode != null)
            {
                StandardDetail det = new StandardDetail();

                det.ParentStandard = this;
                // A detail that fails to read aborts the load with false, and the details added
                // before it stay in the dictionary.
                if (!det.SetXml(root))
                    return false;

                Guid detID = det.ID;
                // A duplicate detail ID aborts the load with false rather than overwriting the
                // stored detail.
                if (this._details.ContainsKey(detID))
                    return false;

                try
                {
                    // The detail is stored before its bindings are resolved. If the pool rejects a
                    // referenced container, the detail stays loaded but its bindings are indexed
                    // partly or not at all; the exception is only traced and loading goes on.
                    this._details.Add(detID, det);

                    IEnumerable<CaliContainer.Binding> bindings = det.GetCaliContainerCollection(caliContainerPool).GetBindings();
                    LinkDetailByBindings(det, bindings);
                }
                catch (InvalidReferencedCaliContainerException e)
                {
                    GenericTrace.StaticTrace(this, e, "SetXml");
                }

                // The next sibling is taken before the current child is removed from the Details
                // node, so the loop still reaches every child. The XML tree passed in is left
                // without those children.
                XmlNode removeDetailNode = detailNode;
                detailNode = detailNode.NextSibling;

                allDetailNode.RemoveChild(removeDetailNode);
            }

            return true;
        }

        public bool UpdateFrom(Standard source, ICaliContainerPool caliContainerPool, IEnumerable<Guid> restrictedDetailCopy = null)
        {
            // A null source returns false and leaves this standard unchanged.
            if (source == null)
                return false;

            // Copies the scalar properties first, so the copied details below take the source's ID
            // as their ParentID.
            this.ID = source.ID;
            this.ContextID = source.ContextID;
            this.Name = source.Name;
            this.Description = source.Description;
            this.InputCS = source.InputCS;
            this.OutputCS = source.OutputCS;
            this.DefaultControlStrip = source.DefaultControlStrip;
            this.Creator = source.Creator;
            this.InstallationVersion = source.InstallationVersion;
            this.AccountName = source.AccountName;


            // With a restriction list, only the listed detail IDs are copied and IDs unknown in
            // source are skipped. Existing details are never cleared, so details absent from
            // source remain, and a detail with the same ID is replaced by a copy made with the
            // StandardDetail copy constructor.
            if (restrictedDetailCopy != null)
            {
                foreach (Guid detailID in restrictedDetailCopy)
                {
                    StandardDetail detailOnSource = source.GetDetail(detailID);
                    if (detailOnSource != null)
                    {
                        Guid id = detailOnSource.ID;
                        StandardDetail newDet = new StandardDetail(detailOnSource, false);

                        newDet.ParentStandard = this;
                        newDet.ParentID = this.ID;
                        this._details[id] = newDet;
                    }
                }
            }
            else
            {
                StandardDetail[] details = source.GetDetails();
                if (details != null)
                {
                    foreach (StandardDetail detailOnSource in details)
                    {
                        Guid id = detailOnSource.ID;
                        StandardDetail newDet = new StandardDetail(detailOnSource, false);

                        newDet.ParentStandard = this;
                        newDet.ParentID = this.ID;
                        this._details[id] = newDet;
                    }
                }
            }
            // Proof controls are built anew from the source entry's ID, priority, filter, backing
            // and file path, so the two standards do not share entry objects.
            this._stdProofControl.Clear();
            if (source.StdProofControl != null)
            {
                foreach (StandardProofControl item in source.StdProofControl.Values)
                {
                    StandardProofControl stdProofControl = new StandardProofControl(item.ID, item.Priority, item.Filter, item.Backing, item.FilePathName);
                    _stdProofControl.Add(item.ID, stdProofControl);
                }
            }

            // The indexes are rebuilt once, after all details are in place, so the copied details
            // are found by printer and paper type.
            RefreshHelperLists(caliContainerPool);
            return true;
        }

        public void RefreshHelperLists(ICaliContainerPool caliContainerPool, CaliContainer.Binding[] binds = null)
        {
            // Clears both indexes and relinks every detail from the bindings of its containers in
            // the pool. The optional binds are linked to each detail as well, so passing them
            // attaches all details to those printer and paper types.
            this._printerType.Clear();
            this._paperType.Clear();

            foreach (StandardDetail detail in this._details.Values)
            {
                LinkDetailByBindings(detail, binds);

                IEnumerable<CaliContainer.Binding> bindings = detail.GetCaliContainerCollection(caliContainerPool).GetBindings();
                LinkDetailByBindings(detail, bindings);
            }
        }

        public string GetXML(Guid selectedDetail)
        {
            // Serializes the standard, then adds a ProofControlStandards node holding each proof
            // control and a Details node holding either the selected detail or, for Guid.Empty,
            // every detail. Any step that yields no XML, including an unknown selected detail,
            // turns the whole result into an empty string.
            string strTmp = QUARORIOXmlSerializableAttribute.GetXML(this);
            if (string.IsNullOrEmpty(strTmp))
                return string.Empty;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strTmp);
            // The Standard element may sit under the document element or be the document element
            // itself; any other layout is treated as a failure.
            XmlNode tmpRootNode = XmlTool.GetXmlNode(doc.DocumentElement, "Standard");
            if (tmpRootNode == null)
            {
                if (doc.DocumentElement.Name == "Standard")
                {
                    tmpRootNode = doc.DocumentElement;
                }
                else
                {
                    return string.Empty;
                }
            }

            // Appended unconditionally, so the node exists even when there are no proof controls.
            XmlTool.AppendXmlNode(tmpRootNode, "<ProofControlStandards />");
            XmlNode allProofNode = XmlTool.GetXmlNode(tmpRootNode, "ProofControlStandards");
            foreach (StandardProofControl proof in _stdProofControl.Values)
            {
                strTmp = QUARORIOXmlSerializableAttribute.GetXML(proof);
                if (string.IsNullOrEmpty(strTmp))
                    return string.Empty;

                XmlDocument tmpDoc = new XmlDocument();
                tmpDoc.LoadXml(strTmp);
                if (tmpDoc.DocumentElement == null)
                    return string.Empty;

                XmlNode tmpNode = tmpDoc.DocumentElement;
                if (tmpNode == null)
                    return string.Empty;
                
                XmlTool.AppendXmlNode(allProofNode, tmpNode);
            }

            // Reuses a Details node if the serializer already produced one, and creates it
            // otherwise.
            XmlNode allDetNode = XmlTool.GetXmlNode(tmpRootNode, "Details");
            if (allDetNode == null)
            {
                allDetNode = XmlTool.CreateXmlNode(tmpRootNode, "Details");
            }

            if (selectedDetail != Guid.Empty)
            {
                StandardDetail det = this.GetDetail(selectedDetail);
                if (det == null)
                    return string.Empty;

                strTmp = QUARORIOXmlSerializableAttribute.GetXML(det);
                if (string.IsNullOrEmpty(strTmp))
                    return string.Empty;

                XmlDocument tmpDoc = new XmlDocument();
                tmpDoc.LoadXml(strTmp);
                if (tmpDoc.DocumentElement == null)
                    return string.Empty;

                // The path picks the Detail node out of the serialized detail document; only that
                // node is copied into the output.
                XmlNode tmpNode = XmlTool.GetXmlNode(tmpDoc.DocumentElement, "Details|Detail");
                if (tmpNode == null)
                    return string.Empty;

                // The container IDs are written separately, one CaliContainerID element per stored
                // ID in list order.
                XmlNode caliContainerNode = XmlTool.CreateXmlNode(tmpNode, "CaliContainerIDs");
                for (int j = 0; j < det.CaliContainerIDs.Count; j++)
                {
                    XmlTool.WriteXmlNodeAlways(caliContainerNode, "CaliContainerID", det.CaliContainerIDs[j].ToString());
                }

                XmlTool.AppendXmlNode(allDetNode, tmpNode);
            }
            else
            {
                foreach (StandardDetail det in this._details.Values)
                {
                    strTmp = QUARORIOXmlSerializableAttribute.GetXML(det);
                    if (string.IsNullOrEmpty(strTmp))
                        return string.Empty;

                    XmlDocument tmpDoc = new XmlDocument();
                    tmpDoc.LoadXml(strTmp);
                    if (tmpDoc.DocumentElement == null)
                        return string.Empty;

                    XmlNode tmpNode = XmlTool.GetXmlNode(tmpDoc.DocumentElement, "Details|Detail");
                    if (tmpNode == null)
                        return string.Empty;

                    XmlNode caliContainerNode = XmlTool.CreateXmlNode(tmpNode, "CaliContainerIDs");
                    for (int j = 0; j < det.CaliContainerIDs.Count; j++)
                    {
                        // Same per-ID container element as in the single-detail branch, repeated
                        // for every detail in dictionary order.
                        XmlTool.WriteXmlNodeAlways(caliContainerNode, "CaliContainerID", det.CaliContainerIDs[j].ToString());
                    }
                    XmlTool.AppendXmlNode(allDetNode, tmpNode);
                }
            }

            return doc.OuterXml;
        }

        #endregion


        public override string ToString()
        {
            // Name and ID separated by a single space; an empty name gives a leading space before
            // the Guid.
            return string.Format("{0} {1}", this.Name, this.ID);
        }



        #region Helper-Methods

        private List<StandardDetail> GetActivatedDetailIntern(Guid printerTypeID, Guid paperTypeID, string strVersion, List<Guid> caliContainerIDCollection)
        {

            // Returns null, not an empty list, when printer, paper or version is empty, when the
            // printer and paper selection is null, or when no activated detail matches. Example:
            // candidates d1 with version "2" and d2 with version "3" and containers [c1, c2];
            // version "3" with containers [c1] returns [d2].
            if ((printerTypeID == Guid.Empty || paperTypeID == Guid.Empty) || string.IsNullOrEmpty(strVersion))
                return null;

            StandardDetail[] allDetailCandidates = GetActivatedDetails(printerTypeID, paperTypeID);
            if (allDetailCandidates == null)
                return null;

            List<StandardDetail> retColl = null;
            foreach (StandardDetail retDetail in allDetailCandidates)
            {
                if (retDetail.Version == strVersion)
                {
                    bool allContained = true;
                    if (caliContainerIDCollection != null)
                    {
                        // Each caliContainerId of the specifed caliContainerID collection must be contained in the detail list caliconainerId list
                        allContained = caliContainerIDCollection.TrueForAll(delegate(Guid id) { return retDetail.CaliContainerIDs.Contains(id); });
                    }

                    if (allContained)
                    {
                        if (retColl == null)
                            retColl = new List<StandardDetail>();

                        retColl.Add(retDetail);
                    }
                }
            }
            return retColl;
        }

        private bool ContainsDetailWithSupportedActivationStatus(List<Guid> details, List<ActivationStatus> supportedActivationStatus)
        {
            // True when any listed detail ID resolves to a detail whose status is in the list; IDs
            // without a detail are ignored.
            return details.Exists(delegate(Guid detailId)
                                      {
                                          StandardDetail detail;
                                          return (this._details.TryGetValue(detailId, out detail) && supportedActivationStatus.Contains(detail.ActivationStatus));
                                      });
        }

        private void LinkDetailByBindings(StandardDetail det, IEnumerable<CaliContainer.Binding> bindings)
        {
            // Adds the detail's ID under each binding's printer type and paper type, creating the
            // index lists on first use and skipping IDs already present, so linking the same
            // detail twice adds nothing. Null bindings do nothing.
            if (bindings != null)
            {
                foreach (CaliContainer.Binding b in bindings)
                {
                    List<Guid> detailGuidsForPrinter;
                    if (!this._printerType.TryGetValue(b.PrinterType, out detailGuidsForPrinter))
                    {
                        detailGuidsForPrinter = new List<Guid>();
                        this._printerType.Add(b.PrinterType, detailGuidsForPrinter);
                    }
                    if (!detailGuidsForPrinter.Contains(det.ID))
                        detailGuidsForPrinter.Add(det.ID);

                    List<Guid> detailGuidsForPaper;
                    if (!this._paperType.TryGetValue(b.PaperType, out detailGuidsForPaper))
                    {
                        detailGuidsForPaper = new List<Guid>();
                        this._paperType.Add(b.PaperType, detailGuidsForPaper);
                    }
                    if (!detailGuidsForPaper.Contains(det.ID))
                        detailGuidsForPaper.Add(det.ID);
                }
            }
        }
        #endregion

        #region Class-Variables

        /// <summary>
        /// Fixed identifier returned by QUARORIOCreatorID.
        /// </summary>
        static readonly Guid _quarorioCreator = new Guid("{BD1A98C5-4DF2-4a41-A79B-553FB8938B34}");
        //list that holds all proofControl Standards
        private Dictionary<Guid, StandardProofControl> _stdProofControl = new Dictionary<Guid, StandardProofControl>();
        // -Variables holding infos over all detailes
        private readonly Dictionary<Guid, StandardDetail> _details = new Dictionary<Guid, StandardDetail>();
        /// <summary>
        /// Index from printer type ID to the IDs of the details bound to it. Only
        /// LinkDetailByBindings fills it, and RefreshHelperLists and SetXML clear it. SortedList
        /// keeps the keys ordered by Guid.
        /// </summary>
        private readonly SortedList<Guid, List<Guid>> _printerType = new SortedList<Guid, List<Guid>>();
        /// <summary>
        /// Matching index for paper types. Each binding adds the detail under both its printer type
        /// and its paper type, which is what lets the printer and paper lists be intersected.
        /// </summary>
        private readonly SortedList<Guid, List<Guid>> _paperType = new SortedList<Guid, List<Guid>>();

        private Guid _id = Guid.Empty;
        private Guid _contextID = Guid.Empty;
        private string _name = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// Installation version before XML or UpdateFrom sets one.
        /// </summary>
        private string _installationVersion = "0";
        private Guid _creator = Guid.Empty;
        /// <summary>
        /// Hold the colour space types behind InputCS and OutputCS; within this class, only their
        /// ColorSpaceType is changed.
        /// </summary>
        private ColorSpaceClass _input = new ColorSpaceClass();
        private ColorSpaceClass _output = new ColorSpaceClass();
        private string _accountName;
        private string _defaultControlStrip;

        #endregion
    }
}
