/*
 * Holds a workflow's color-management settings: CT and LW preprocess sets, a color process
 * standard, a proof standard ID, post-process sharpening, channel mapping rules and the
 * print-order method choice. Each interface-typed setting sits in a private field. XmlIgnore hides
 * it from XML, and a paired wrapper property writes it instead: the getter wraps the current
 * field, and the setter takes the wrapped Node back. Field initializers give a new instance a
 * complete set of default objects. The copy constructor builds fresh objects from a source's
 * parts.
 */
using System;
using System.Xml.Serialization;

using QUARORIO.CP.Proxy;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using System.Runtime.InteropServices;
using QUARORIO.Tools.XML;
namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class ColorManagement : SyncItemBase, QUARORIO.Types.IColorManagement
    {
        #region Public Properties

        [XmlIgnore]
        public QUARORIO.Types.IColorPreprocessSet CTPreprocessSet
        {
            get { return _CTPreprocessSet; }
            set { _CTPreprocessSet = value; }
        }

        public Boolean UseLWasCT
        {
            get { return _useLWasCT; }
            set { _useLWasCT = value; }
        }

        /// <summary>
        /// The getter builds a new wrapper around the current field on every read; the setter, used
        /// when XML is read, replaces the field with the wrapper's Node, and a null wrapper throws.
        /// </summary>
        [XmlElement("CTPreprocessSet")]
        [SyncParentIgnore()]
        public InterfaceSerializerFree<QUARORIO.Types.IColorPreprocessSet> CTPreprocessSetSerialize
        {
            get { return new InterfaceSerializerFree<QUARORIO.Types.IColorPreprocessSet>(_CTPreprocessSet); }
            set { _CTPreprocessSet = value.Node; }
        }

        [XmlIgnore]
        public QUARORIO.Types.IColorPreprocessSet LWPreprocessSet
        {
            get { return _LWPreprocessSet; }
            set { _LWPreprocessSet = value; }
        }

        [XmlElement("LWPreprocessSet")]
        [SyncParentIgnore()]
        public InterfaceSerializerFree<QUARORIO.Types.IColorPreprocessSet> LWPreprocessSetSerialize
        {
            get { return new InterfaceSerializerFree<QUARORIO.Types.IColorPreprocessSet>(_LWPreprocessSet); }
            set { _LWPreprocessSet = value.Node; }
        }

        public Guid ProofStandardID
        {
            get { return _proofStandardID; }
            set { _proofStandardID = value; }
        }

        [XmlIgnore]
        public QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard ColorProcess
        {
            get { return _ColorProcess; }
            set { _ColorProcess = value; }
        }

        /// <summary>
        /// The XML element name is ColorProcessStandard, not the property name, so stored documents
        /// must use that element for the standard to be read back.
        /// </summary>
        [XmlElement("ColorProcessStandard")]
        [SyncParentIgnore()]
        public InterfaceSerializer<QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard> ColorProcessSerialize
        {
            get { return new InterfaceSerializer<QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard>(_ColorProcess); }
            set { _ColorProcess = value.Node; }
        }
        
        [XmlIgnore]
        public QUARORIO.Types.ISharpening PostprocessSharpening
        {
            get { return _PostprocessSharpening; }
            set { _PostprocessSharpening = value; }
        }

        [XmlElement("Sharpening")]
        [SyncParentIgnore()]
        public InterfaceSerializer<QUARORIO.Types.ISharpening> PostprocessSharpeningSerialize
        {
            get { return new InterfaceSerializer<QUARORIO.Types.ISharpening>(_PostprocessSharpening); }
            set { _PostprocessSharpening = value.Node; }
        }

        [XmlIgnore]
        public QUARORIO.Types.IChannelMapingRules ChannelMappingRules
        {
            get { return _CahnnelMappingRules; }
            set { _CahnnelMappingRules = value; }
        }

        [XmlElement("ChannelMappingRules")]
        [SyncParentIgnore()]
        public InterfaceSerializer<QUARORIO.Types.IChannelMapingRules> ChannelMappingRulesSerialize
        {
            get { return new InterfaceSerializer<QUARORIO.Types.IChannelMapingRules>(_CahnnelMappingRules); }
            set { _CahnnelMappingRules = value.Node; }
        }

        /// <summary>
        /// Serialized directly under its own element, unlike the interface-typed settings, which go
        /// through wrappers.
        /// </summary>
        [XmlElement("IsPrintOrderMethodUsed")]
        [SyncParentIgnore()]
        public Boolean IsPrintOrderMethodUsed
        {
            get { return _isPrintOrderMethodUsed; }
            set { _isPrintOrderMethodUsed = value; }
        }

        [XmlElement("UsedPrintOrderMethod")]
        [SyncParentIgnore()]
        public QUARORIO.CPTypes.Image.ChannelOrder.Method UsedPrintOrderMethod
        {
            get { return _usedPrintOrderMethod; }
            set { _usedPrintOrderMethod = value; }
        }

        #endregion

        #region Private members
        
        /// <summary>
        /// Defaults are new preprocess sets, standard, sharpening and mapping rules, UseLWasCT
        /// true, print order off, a fixed proof standard ID, and the enum's zero value for the
        /// print-order method.
        /// </summary>
        QUARORIO.Types.IColorPreprocessSet _CTPreprocessSet = new QUARORIO.Types.ColorPreprocessSet();
        Boolean _useLWasCT = true;
        QUARORIO.Types.IColorPreprocessSet _LWPreprocessSet = new QUARORIO.Types.ColorPreprocessSet();
        Guid _proofStandardID = new Guid("c478c47c-6f8c-4e3b-8add-3471e2be450b");
        QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard _ColorProcess = new QUARORIO.CP.Standard.ColorProcessStandard();
        QUARORIO.Types.ISharpening _PostprocessSharpening = new QUARORIO.Types.Sharpening();
        QUARORIO.Types.IChannelMapingRules _CahnnelMappingRules = new QUARORIO.Types.ChannelMappingRules();
        Boolean _isPrintOrderMethodUsed = false;
        Method _usedPrintOrderMethod;

        #endregion

        #region Constructors

        public ColorManagement()
        {

        }
        
        /// <summary>
        /// Runs this() first, so the default objects are built and then replaced. Object settings
        /// are rebuilt through each type's source-taking constructor, while the booleans, the GUID
        /// and the enum are assigned directly. A null source throws NullReferenceException.
        /// </summary>
        public ColorManagement(QUARORIO.Types.IColorManagement source)
            :this()
        {
            CTPreprocessSet = new QUARORIO.Types.ColorPreprocessSet(source.CTPreprocessSet);
            _useLWasCT = source.UseLWasCT;
            LWPreprocessSet = new QUARORIO.Types.ColorPreprocessSet(source.LWPreprocessSet);
            ColorProcess = new QUARORIO.CP.Standard.ColorProcessStandard(source.ColorProcess);
            PostprocessSharpening = new QUARORIO.Types.Sharpening(source.PostprocessSharpening);
            _proofStandardID = source.ProofStandardID;
            ChannelMappingRules = new QUARORIO.Types.ChannelMappingRules(source.ChannelMappingRules);
            _isPrintOrderMethodUsed = source.IsPrintOrderMethodUsed;
            _usedPrintOrderMethod = source.UsedPrintOrderMethod;
       }

        #endregion

        #region Factory

        /// <summary>
        /// Both factories return the interface type, so callers never need the concrete class.
        /// </summary>
        public static QUARORIO.Types.IColorManagement Create()
        {
            return new ColorManagement();
        }

        public static QUARORIO.Types.IColorManagement Create(QUARORIO.Types.IColorManagement source)
        {
            return new ColorManagement(source);
        }

        #endregion
    }
}
