/*
 * A spot color set entry holding a name, database source, internal set name, calibration flag,
 * gradation, database type, detail ID, position and active flag, plus two icons for the calibrated
 * and uncalibrated states. Both setters keep Index and Priority one apart, and Index is marked
 * XmlIgnore while Priority is not, so the position travels in XML as Priority. Static helpers
 * clone, compare and merge ISpotSetItem collections by field values, and GetSpotSetsXml and
 * GetSpotSets turn a collection into a SpotSets XML element and back. CompareTo sorts instances by
 * Index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using QUARORIO.CP.Proxy;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Tools.XML;

namespace QUARORIO.Controls
{
    [XmlRoot("SpotColorSet")]
    [Serializable]
    public class SpotSetItem : SyncItemBase, ISpotSetItem, IComparable
    {
        #region private members
        private string _name = "";
        private string _spotDBSource = "";
        private string _internalSpotSetName = "";
        /// <summary>
        /// _index is zero-based; either setter and the nine-argument constructor leave _priority
        /// equal to _index + 1.
        /// </summary>
        private int _index;
        private int _priority;
        private bool _active;
        private bool _calibrated = false;
        /// <summary>
        /// Icons come from InitIcons or from another item; CalibratedImage picks one of them by the
        /// Calibrated flag.
        /// </summary>
        private Image _calibratedImage;
        private Image _NotCalibratedImage;
        private string _gradation = "";
        private SpotDbType _spotSetType;
        /// <summary>
        /// Guid.Empty means no detail ID, and HasMatchingIdOrName then compares by name alone.
        /// </summary>
        private Guid _spotSetDetailID;
        #endregion

        /// <summary>
        /// Index and Priority both start at 0 here; the one-apart pairing holds only after a setter
        /// or the nine-argument constructor assigns them. XML deserialization starts from this
        /// constructor and then applies the stored properties.
        /// </summary>
        public SpotSetItem()
        {
            _index = 0;
            _priority = 0;
            _active = false;
            _name = "";
            _spotDBSource = "";
            _internalSpotSetName = "";
            _calibrated = false;
            _gradation = "";
            _spotSetType = SpotDbType.Db3File;
            _spotSetDetailID = Guid.Empty;
        }

        /// <summary>
        /// Copies every field, including the raw Index and Priority values; the icons come through
        /// GetIcons, so with a SpotSetItem source both items refer to the same Image objects.
        /// </summary>
        public SpotSetItem(ISpotSetItem spotSetItem)
        {
            _index = spotSetItem.Index;
            _priority = spotSetItem.Priority;
            _active = spotSetItem.Active;
            _name = spotSetItem.Name;
            _spotDBSource = spotSetItem.SpotDBSource;
            _internalSpotSetName = spotSetItem.InternalSetName;
            _calibrated = spotSetItem.Calibrated;
            spotSetItem.GetIcons(out _calibratedImage, out _NotCalibratedImage);
            _gradation = spotSetItem.Gradation;
            _spotSetType = spotSetItem.SpotSetType;
            _spotSetDetailID = spotSetItem.SpotSetDetailID;
        }

        /// <summary>
        /// Maps ColorName to Name, SpotColorDbPath to the database source, SpotColorDbSetName to
        /// the internal set name and WithPrinterCalibration to the calibration flag.
        /// </summary>
        public SpotSetItem(int index, bool active, QUARORIO.Caching.Interfaces.IColorDefinitionAdmin cd)
            : this(index, active, cd.ColorName, cd.SpotColorDbPath, cd.SpotColorDbSetName, cd.WithPrinterCalibration, 
                   cd.Gradation, cd.SpotColorDbType, cd.SpotColorDetailID)
        {
            
        }

        /// <summary>
        /// Takes the database path from detail.InputPath, the internal set name from
        /// detail.SelectedSpotColor, and the type and ID from the detail.
        /// </summary>
        public SpotSetItem(int index, bool active, string name,  SpotColorDetail detail, bool calibrated,
                           string gradation)
            : this(index, active, name, detail.InputPath, detail.SelectedSpotColor, calibrated, gradation, 
                  detail.SpotSetType, detail.ID)
        {

        }

        /// <summary>
        /// Runs the defaults first, then derives Priority as index + 1; for example, index 2 gives
        /// Priority 3.
        /// </summary>
        public SpotSetItem(int index, bool active, string name, string db, string set, bool calibrated,
            string gradation, SpotDbType spotSetType, Guid spotSetDetailID)
            : this()
        {
            _index = index;
            _priority = index + 1;
            _active = active;
            _name = name;
            _spotDBSource = db;
            _internalSpotSetName = set;
            _calibrated = calibrated;
            _gradation = gradation;
            _spotSetType = spotSetType;
            _spotSetDetailID = spotSetDetailID;
        }

        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string SpotDBSource
        {
            get { return _spotDBSource; }
            set { _spotDBSource = value; }
        }
        public string InternalSetName
        {
            get { return _internalSpotSetName; }
            set { _internalSpotSetName = value; }
        }
        [XmlIgnore]
        public int Index
        {
            get { return _index; }
            // Setting Index to 4 also sets Priority to 5.
            set { _index = value; _priority = _index + 1; }

        }
        public int Priority
        {
            get { return _priority; }
            // Setting Priority to 5 also sets Index to 4; because Index is XmlIgnore, this setter
            // is what restores Index when an item is read back from XML.
            set { _index = value - 1; _priority = value; }
        }
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        public bool Calibrated
        {
            get { return _calibrated; }
            set { _calibrated = value; }
        }
        [XmlIgnore]
        public Image CalibratedImage
        {
            // Null until InitIcons or the copy constructor supplies the icons.
            get { return _calibrated ? _calibratedImage : _NotCalibratedImage; }
        }
        public string Gradation
        {
            get { return _gradation; }
            set { _gradation = value; }
        }
        public SpotDbType SpotSetType
        {
            get { return _spotSetType; }
            set { _spotSetType = value; }
        }
        public Guid SpotSetDetailID
        {
            get { return _spotSetDetailID; }
            set { _spotSetDetailID = value; }
        }
        #endregion

        /// <summary>
        /// Copies each item with the copy constructor, so the result always holds SpotSetItem
        /// instances, whatever ISpotSetItem types the input held.
        /// </summary>
        public static IEnumerable<ISpotSetItem> Clone(IEnumerable<ISpotSetItem> items)
        {
            return new List<ISpotSetItem>(items).ConvertAll(x => (ISpotSetItem) new SpotSetItem(x));
        }

        /// <summary>
        /// Relies on the ten-field Equals below, so Index, Priority and Active must match too;
        /// icons are not compared.
        /// </summary>
        public static bool Contains(IEnumerable<ISpotSetItem> spotSets, ISpotSetItem item)
        {
            foreach (var set in spotSets)
                if (Equals(set, item))
                    return true;

            return false;
        }

        /// <summary>
        /// Copies Index, Priority and Active from each reference onto the original that matches it
        /// on the seven other fields, then checks that every original now equals some reference on
        /// all ten fields. It returns false at the first reference without a match or original
        /// without an equal reference; originals updated before that point keep their new values.
        /// Two empty collections give true.
        /// </summary>
        public static bool Merge(IEnumerable<ISpotSetItem> referenceSets, IEnumerable<ISpotSetItem> originalSets)
        {
            foreach (var rs in referenceSets)
            {
                bool found = false;

                foreach (var os in originalSets)
                {
                    // The break means only the first matching original is updated; a second
                    // original with the same seven fields keeps its old position and active flag.
                    if ((os.Name == rs.Name) && (os.SpotDBSource == rs.SpotDBSource) &&
                        (os.InternalSetName == rs.InternalSetName) && (os.Calibrated == rs.Calibrated) && 
                        (os.Gradation == rs.Gradation) && os.SpotSetType == rs.SpotSetType && 
                        os.SpotSetDetailID == rs.SpotSetDetailID)
                    {
                        found = true;

                        // Index is set before Priority. For a SpotSetItem the Index setter already
                        // moves Priority: a reference with Index 3 and Priority 4 turns an
                        // original's 0 and 1 into 3 and 4, so the Priority check that follows
                        // finds them equal.
                        if (os.Index != rs.Index)
                        {
                            os.Index = rs.Index;
                        }
                        if (os.Priority != rs.Priority)
                        {
                            os.Priority = rs.Priority;
                        }
                        if (os.Active != rs.Active)
                        {
                            os.Active = rs.Active;
                        }
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            // This pass rejects originals that no reference matched, including every original when
            // referenceSets is empty.
            foreach (var os in originalSets)
            {
                bool found = false;

                foreach (var rs in referenceSets)
                {
                    if (Equals(rs, os))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Treats both collections as sets: each item of one must equal some item of the other, so
        /// order and repeat counts are ignored. {A, A, B} and {B, A} are equal, and two empty
        /// collections are equal.
        /// </summary>
        public static bool Equals(IEnumerable<ISpotSetItem> spotSets1, IEnumerable<ISpotSetItem> spotSets2)
        {
            foreach (var ss1 in spotSets1)
            {
                if (!Contains(spotSets2, ss1))
                {
                    return false;
                }
            }

            foreach (var ss2 in spotSets2)
            {
                if (!Contains(spotSets1, ss2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares ten properties in turn and stops at the first difference; strings use ordinal
        /// value equality, and icons are left out. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(ISpotSetItem item1, ISpotSetItem item2)
        {
            if( item1.Index != item2.Index)
            {
                return false;
            }
            if( item1.Priority != item2.Priority)
            {
                return false;
            }
            if( item1.Active != item2.Active)
            {
                return false;
            }
            if( item1.Name != item2.Name)
            {
                return false;
            }
            if( item1.SpotDBSource != item2.SpotDBSource)
            {
                return false;
            }
            if( item1.InternalSetName != item2.InternalSetName)
            {
                return false;
            }
            if( item1.Calibrated != item2.Calibrated)
            {
                return false;
            }
            if( item1.Gradation != item2.Gradation)
            {
                return false;
            }
            if( item1.SpotSetType != item2.SpotSetType)
            {
                return false;
            }
            if( item1.SpotSetDetailID != item2.SpotSetDetailID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null list gives null, while an empty list gives an empty SpotSets element. Each
        /// SpotSetItem is serialized without a declaration and written inside SpotSets; items of
        /// any other ISpotSetItem type are left out.
        /// </summary>
        public static string GetSpotSetsXml(IEnumerable<ISpotSetItem> list)
        {
            if (list == null)
                return null;

            string xmlString = string.Empty;

            using (XmlTextWriterString xmlWriter = new XmlTextWriterString())
            {
                xmlWriter.WriteStartElement("SpotSets");

                foreach (var spotSet in list)
                {
                    string xmlSetString = string.Empty;
                    if (spotSet is SpotSetItem)
                    {
                        xmlSetString = GenericXmlClassSerializer<SpotSetItem>
                            .SaveXmlToStringWithoutDeclaration(spotSet as SpotSetItem);
                    }
                    if (!String.IsNullOrEmpty(xmlSetString))
                    {
                        // WriteRaw inserts the text unescaped, so each fragment must already be
                        // well-formed XML.
                        xmlWriter.WriteRaw(xmlSetString);
                    }
                }

                xmlWriter.WriteEndElement();

                xmlString = xmlWriter.GetXml();
            }

            return xmlString;
        }

        /// <summary>
        /// Reverses GetSpotSetsXml: null or empty text gives an empty list. Malformed text makes
        /// LoadXml throw, since that call sits outside the try. Starting from the node GetXmlNode
        /// returns, the loop walks the siblings and deserializes each SpotColorSet element; an
        /// element that fails is logged through Trace and skipped, so the rest still load.
        /// </summary>
        public static List<ISpotSetItem> GetSpotSets(string spotSetXml)
        {
            List<ISpotSetItem> retval = new List<ISpotSetItem>();

            if (String.IsNullOrEmpty(spotSetXml))
            {
                return retval;
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(spotSetXml);

            System.Xml.XmlNode n = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.FirstChild, "SpotColorSet");
            
            while (n != null)
            {
                // Siblings with any other name are passed over.
                if (n.Name == "SpotColorSet")
                {
                    try
                    {
                        SpotSetItem spotSetItem = GenericXmlClassSerializer<SpotSetItem>
                            .LoadXmlFromString(n.OuterXml);
                        if (spotSetItem != null)
                        {
                            retval.Add(spotSetItem);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError(String.Format("{0}: {1}", "GetSpotSets", e.Message));
                    }
                }
                n = n.NextSibling;
            }

            return retval;
        }

        #region Overrides
        /// <summary>
        /// A default item yields an empty string here.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
        #endregion

        /// <summary>
        /// Stores the references as given; CalibratedImage returns one of them depending on
        /// Calibrated.
        /// </summary>
        public void InitIcons(Image calibratedImage, Image notCalibratedImage)
        {
            _calibratedImage = calibratedImage;
            _NotCalibratedImage = notCalibratedImage;
        }

        public void GetIcons(out Image calibratedImage, out Image notCalibratedImage)
        {
            calibratedImage = _calibratedImage;
            notCalibratedImage = _NotCalibratedImage;
        }

        /// <summary>
        /// Returns true when both detail IDs are set and equal; otherwise the names decide,
        /// compared case-sensitively. Example: different IDs but both named "Cyan" gives true, and
        /// if either ID is Guid.Empty, only the names count.
        /// </summary>
        public bool HasMatchingIdOrName(ISpotSetItem x)
        {
            if (_spotSetDetailID != Guid.Empty && x.SpotSetDetailID != Guid.Empty)
            {
                if (_spotSetDetailID == x.SpotSetDetailID)
                {
                    return true;
                }

                return _name == x.Name;
            }

            return _name == x.Name;
        }

        //Implementation of IComparable
        public int CompareTo(object obj)
        {
            // Orders by Index only, so sorting SpotSetItem objects puts them in position order; a
            // null or non-SpotSetItem argument throws ArgumentException.
            SpotSetItem ssi = obj as SpotSetItem;
            if (ssi == null)
            {
                throw new ArgumentException("Invalid object for comparing with ChannelTableItem instance!");
            }
            return this.Index.CompareTo(ssi.Index);
        }
    }

}
