/*
 * Holds a filter template: lists of criteria persisted through XmlSerializer. These cover
 * file-name include and ignore elements, file-format GUIDs, PDF properties, color depths, color
 * spaces and ICC profile/rendering-intent pairs. Interface-typed lists are hidden with XmlIgnore
 * and written through wrapper properties, whose getters wrap the live list and whose setters take
 * back the wrapper's Node. The Add methods refuse entries already present, and the Remove methods
 * drop one match. The copy constructor gives the copy its own lists, rebuilds ICC profile filters
 * and reuses the name-filter elements. The CLSCompliant attribute here applies to the whole
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

[assembly: CLSCompliant(true)]
namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public sealed class FilterTemplate : SyncItemBase, IFilterTemplate, IVisited
    {
        /// <summary>
        /// ID starts as Guid.Empty and Name as a localized default text until set or copied.
        /// </summary>
        private Guid _ID = System.Guid.Empty;
        private string _Name = Resources.NewFilterTemplateName;
        private string _Message = string.Empty;
        /// <summary>
        /// XmlSerializer writes the List&lt;&gt; fields through their own properties. These
        /// interface-typed lists go through the *Serialize surrogate properties instead.
        /// </summary>
        private IList<IICCProfileFilter> _ICCProfileCollection = new List<IICCProfileFilter>();
        private IList<IFileFilterElement> _NameIncludeFilters = new List<IFileFilterElement>();
        private IList<IFileFilterElement> _NameIgnoreFilters = new List<IFileFilterElement>();
        private List<Guid> _FileFormatFilterCollection = new List<Guid>();
        private List<WorkflowPDFPropertyFilter> _pdfPropertyFilterCollection = new List<WorkflowPDFPropertyFilter>();
        private List<WorkflowColorDepth> _colorDepthFilterCollection = new List<WorkflowColorDepth>();
        private List<WorkflowColorSpace> _ColorSpaceFilterCollection = new List<WorkflowColorSpace>();
 
        public FilterTemplate()
        {
        }

        /// <summary>
        /// Builds new lists, so changing the copy's lists leaves the source's lists alone. The
        /// IFileFilterElement objects are added by reference and are shared with the source, while
        /// each ICC profile filter is rebuilt with new ICCProfileFilter. Name passes through
        /// string.Copy, which throws ArgumentNullException if source.Name is null.
        /// </summary>
        public FilterTemplate(IFilterTemplate source) : this()
        {
            ID = source.ID;
            Name = string.Copy(source.Name);
            // Message is assigned without string.Copy, so a null source message stays null here.
            Message = source.Message;

            foreach (IFileFilterElement fileNameIncludeFilter in source.NameIncludeFilters)
            {
                NameIncludeFilters.Add(fileNameIncludeFilter);
            }

            foreach (IFileFilterElement includeFilter in source.NameIgnoreFilters)
            {
                NameIgnoreFilters.Add(includeFilter);
            }

            foreach (Guid fileFormat in source.FileFormatFilterCollection)
            {
                FileFormatFilterCollection.Add(fileFormat);
            }

            foreach (WorkflowPDFPropertyFilter pdfFlag in source.PDFPropertyFilterCollection)
            {
                PDFPropertyFilterCollection.Add(pdfFlag);
            }

            foreach (WorkflowColorSpace format in source.ColorSpaceFilterCollection)
            {
                ColorSpaceFilterCollection.Add(format);
            }

            foreach (WorkflowColorDepth format in source.ColorDepthFilterCollection)
            {
                ColorDepthFilterCollection.Add(format);
            }

            // A null ICC list on the source is skipped, and this template keeps its own empty
            // list.
            if (source.ICCProfileCollection != null)
            {
                foreach (IICCProfileFilter profileFilter in source.ICCProfileCollection)
                {
                    ICCProfileCollection.Add(new ICCProfileFilter(profileFilter));
                }
            }
        }

        #region IFilterTemplate Members

        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        [XmlIgnore]
        public IList<IICCProfileFilter> ICCProfileCollection
        {
            get
            {
                return _ICCProfileCollection;
            }
            set
            {
                _ICCProfileCollection = value;
            }
        }
        
        /// <summary>
        /// The getter wraps the live list each time it is read, so serialization writes the current
        /// contents. The setter ignores a wrapper whose Node is null, keeping the existing list
        /// rather than storing null.
        /// </summary>
        [XmlElement("ICCProfileFilters")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<IList<IICCProfileFilter>, IICCProfileFilter> ICCProfileCollectionSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<IList<IICCProfileFilter>, IICCProfileFilter>(
                    _ICCProfileCollection);
            }
            set
            {
                if(value.Node != null)
                    _ICCProfileCollection = value.Node;
            }
        }      

        [XmlIgnore]
        public IList<IFileFilterElement> NameIncludeFilters
        {
            get
            {
                return _NameIncludeFilters;
            }
            set
            {
                _NameIncludeFilters = value;
            }
        }

        /// <summary>
        /// Follows the same wrap-and-unwrap pattern as ICCProfileCollectionSerialize: a wrapper
        /// with a null Node keeps the current include list.
        /// </summary>
        [XmlElement("NameIncludeFilters")]
        [SyncParentIgnore]
        public BackwardsCompatibleCollectionInterfaceDeserializer<IList<IFileFilterElement>, IFileFilterElement, FileFilterElement, NameIncludeFilters,
            string> NameIncludeFiltersSerialize
        {
            get
            {
                return new BackwardsCompatibleCollectionInterfaceDeserializer<IList<IFileFilterElement>, IFileFilterElement, FileFilterElement, NameIncludeFilters,
                        string>(_NameIncludeFilters);
            }
            set
            {
                if (value.Node != null)
                    _NameIncludeFilters = value.Node;
            }
        }

        [XmlIgnore]
        public IList<IFileFilterElement> NameIgnoreFilters
        {
            get
            {
                return _NameIgnoreFilters;
            }

            set
            {
                _NameIgnoreFilters = value;
            }
        }

        /// <summary>
        /// Mirrors NameIncludeFiltersSerialize for the ignore list, differing only in the fourth
        /// type argument.
        /// </summary>
        [XmlElement("NameIgnoreFilters")]
        [SyncParentIgnore]
        public BackwardsCompatibleCollectionInterfaceDeserializer<IList<IFileFilterElement>, IFileFilterElement, FileFilterElement, NameIgnoreFilters,
            string> NameIgnoreFiltersSerialize
        {
            get
            {
                return new BackwardsCompatibleCollectionInterfaceDeserializer<IList<IFileFilterElement>, IFileFilterElement, FileFilterElement, NameIgnoreFilters,
                        string>(_NameIgnoreFilters);
            }
            set
            {
                if (value.Node != null)
                    _NameIgnoreFilters = value.Node;
            }
        }

        /// <summary>
        /// Stored as plain GUIDs. AddFileFormatFilter keeps at most one copy of each, but this
        /// setter and direct list access do not check.
        /// </summary>
        [XmlArray("FileFormatFilters")]
        [XmlArrayItem("FileFormatFilter")]
        public List<Guid> FileFormatFilterCollection
        {
            get
            {
                return _FileFormatFilterCollection;
            }
            set 
            { 
                _FileFormatFilterCollection = value; 
            }
        }

        [XmlArray("PDFPropertyFilters")]
        [XmlArrayItem("PDFPropertyFilter")]
        public List<WorkflowPDFPropertyFilter> PDFPropertyFilterCollection
        {
            get
            {
                return _pdfPropertyFilterCollection;
            }

            set
            {
                _pdfPropertyFilterCollection = value;
            }
        }

        [XmlArray("ColorDepthFilters")]
        [XmlArrayItem("ColorDepthFilter")]
        public List<WorkflowColorDepth> ColorDepthFilterCollection
        {
            get
            {
                return _colorDepthFilterCollection;
            }

            set
            {
                _colorDepthFilterCollection = value;
            }
        }

        [XmlArray("WorkflowColorSpaces")]
        [XmlArrayItem("WorkflowColorSpace")]
        public List<WorkflowColorSpace> ColorSpaceFilterCollection
        {
            get
            {
                return _ColorSpaceFilterCollection;
            }

            set
            {
                _ColorSpaceFilterCollection = value;
            }
        }

        /// <summary>
        /// Creates the candidate first, then scans every entry for one with the same file name
        /// (String.Compare, culture-aware and case-sensitive) and the same rendering intent. With
        /// no match, the candidate is appended and returned. Otherwise nothing is added and null is
        /// returned, so adding "a.icc" with one intent twice gives the new object first and null
        /// second. The same file with a different intent counts as a new entry.
        /// </summary>
        public IICCProfileFilter AddICCProfileFilter(String fileName, QUARORIO.CPTypes.Types.ICCRenderingIntent renderingIntent)
        {
            ICCProfileFilter f = new ICCProfileFilter();
            f.ICCProfileFile = fileName;
            f.RenderingIntent = renderingIntent;

            bool found = false;

            // The loop does not stop at a match. It only sets found, so every entry is visited.
            foreach (ICCProfileFilter temp in ICCProfileCollection)
            {
                if (String.Compare(temp.ICCProfileFile, fileName) == 0 && temp.RenderingIntent == renderingIntent)
                {
                    found = true;
                }
            }

            if (!found)
            {
                ICCProfileCollection.Add(f);
                return f;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the first entry whose file name equals filter.ICCProfileFile (ordinal ==) and
        /// whose intent matches, then removes that index. cntr rises with i until the break, so it
        /// holds the matched position. With no match the list is left unchanged. Only the first
        /// match is removed.
        /// </summary>
        public void RemoveICCProfileFilter(IICCProfileFilter filter)
        {
            int cntr = 0;
            bool found = false;
            for (int i = 0; i < ICCProfileCollection.Count; i++)
            {
                if (ICCProfileCollection[i].ICCProfileFile ==  filter.ICCProfileFile &&
                    ICCProfileCollection[i].RenderingIntent == filter.RenderingIntent)
                {
                    found = true;
                    break;
                }
                cntr++;
            }
            if (found)
            {
                ICCProfileCollection.RemoveAt(cntr);
            }
        }

        /// <summary>
        /// The Contains guard makes adding a GUID that is already listed a no-op.
        /// </summary>
        public void AddFileFormatFilter(Guid typeID)
        {
            if (! (FileFormatFilterCollection.Contains(typeID)))
            {
                FileFormatFilterCollection.Add(typeID);
            }
        }

        /// <summary>
        /// Remove drops the first occurrence; the Contains check only skips the call when the GUID
        /// is absent.
        /// </summary>
        public void RemoveFileFormatFilter(Guid typeID)
        {
            if ((FileFormatFilterCollection.Contains(typeID)))
            {
                FileFormatFilterCollection.Remove(typeID);
            }
        }

        /// <summary>
        /// Same guard as AddFileFormatFilter, with the type's default equality deciding what counts
        /// as already present.
        /// </summary>
        public void AddPDFPropertyFilter(WorkflowPDFPropertyFilter pdfXFlag)
        {
            if (!(PDFPropertyFilterCollection.Contains(pdfXFlag)))
            {
                PDFPropertyFilterCollection.Add(pdfXFlag);
            }
        }

        public void RemovePDFPropertyFilter(WorkflowPDFPropertyFilter pdfXFlag)
        {
            if (PDFPropertyFilterCollection.Contains(pdfXFlag))
            {
                PDFPropertyFilterCollection.Remove(pdfXFlag);
            }
        }

        /// <summary>
        /// Adds the color depth only when it is not yet listed, so the list keeps each value once.
        /// </summary>
        public void AddColorDepthFilter(WorkflowColorDepth colourDepth)
        {
            if (!(ColorDepthFilterCollection.Contains(colourDepth)))
            {
                ColorDepthFilterCollection.Add(colourDepth);
            }
        }

        public void RemoveColorDepthFilter(WorkflowColorDepth colourDepth)
        {
            if (ColorDepthFilterCollection.Contains(colourDepth))
            {
                ColorDepthFilterCollection.Remove(colourDepth);
            }
        }

        /// <summary>
        /// Adds the color space only when it is not yet listed.
        /// </summary>
        public void AddColorSpaceFilter(WorkflowColorSpace colourDomain)
        {
            if (!(ColorSpaceFilterCollection.Contains(colourDomain)))
            {
                ColorSpaceFilterCollection.Add(colourDomain);
            }
        }

        public void RemoveColorSpaceFilter(WorkflowColorSpace colourDomain)
        {
            if (ColorSpaceFilterCollection.Contains(colourDomain))
            {
                ColorSpaceFilterCollection.Remove(colourDomain);
            }
        }

        /// <summary>
        /// Always throws, so visiting this template through IVisited fails at runtime.
        /// </summary>
        IQuarorioResult IVisited.Accept(IVisitor visitor)
        {
            throw new Exception("Critical Error: Not longer used because of proxy problems");
        }

        #endregion
    }
}
