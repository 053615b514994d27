/*
 * Adds a media type id and a time stamp string to the shared advanced-paper adapter for one
 * printer model. Both properties are written to and read from XML under their own node names.
 * Clone builds the copy through the constructor that takes an existing paper, passing the current
 * paper type and this object.
 */
using System;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api.CpAction;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Epson.SCS
{
    /// <summary>
    /// Adapter class for special EpsonSCS80600 Advanced Paper Settings
    /// </summary>
    internal class EpsonSCS80600AdvancedPaper : AdapterAdvancedPaper
    {
        #region constructors

        public EpsonSCS80600AdvancedPaper()
            : base(Guid.Empty)
        {
        }

        public EpsonSCS80600AdvancedPaper(Guid paperType): base(paperType)
        {}

        public EpsonSCS80600AdvancedPaper(Guid paperType, IcpAdvancedPaper orig)
            : base(paperType, orig)
        { }

        public EpsonSCS80600AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {}

        #endregion constructors

        #region AdapterAdvancedPaper implementation

        /// <summary>
        /// The copy keeps this class's type, so the extra properties stay part of the cloned paper.
        /// What actually carries over depends on how the base constructor takes data from the
        /// original passed in.
        /// </summary>
        public override object Clone()
        {
            return new EpsonSCS80600AdvancedPaper(PaperType, this);
        }

        #endregion AdapterAdvancedPaper implementation

        #region private_data

        private int _mediaTypeId;

        /// <summary>
        /// Starts as an empty string rather than null, so reading TimeStamp on a fresh paper gives
        /// a string even before any value is loaded.
        /// </summary>
        private string _timeStamp = "";

        #endregion private_data

        #region special properties
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "MediaTypeId")]
        [Instance("PrinterTypePaper")]
        public virtual int MediaTypeId
        {
            get { return _mediaTypeId; }
            set { _mediaTypeId = value; }
        }

        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "TimeStamp")]
        [Instance("PrinterTypePaper")]
        public virtual string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        #endregion
    }
}
