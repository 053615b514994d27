/*
 * Adds a parent paper, the paper the print modes are derived from, to AdvancedPaperBase. The
 * property editor fills the parent picker through GetParentPapers. That list comes from a media
 * configuration handed in by Begin and dropped by End, so it can only be built while an edit
 * session is open.
 */
using System;
using System.Reflection;

using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Adapter
{
    internal class AdapterAdvancedPaper : AdvancedPaperBase,
        QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaperUiFrontend, IAdvancedPaperWithParent, INeedsMediaConfigDuringEditing
    {
        /// <summary>
        /// Set only between Begin and End; null outside that session, and also null when Begin
        /// receives a configuration that is not an AdapterBase.MediaConfiguration.
        /// </summary>
        private AdapterBase.IMediaConfiguration _mediaConfig;
        /// <summary>
        /// Guid.Empty means no parent was chosen, matching the default entry that GetParentPapers
        /// lists first.
        /// </summary>
        private Guid _parentPaper = Guid.Empty;

        public AdapterAdvancedPaper(Guid paperType)
            : base(paperType)
        { }

        public AdapterAdvancedPaper(Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaper orig)
            : base(paperType, orig)
        { }

        public AdapterAdvancedPaper(Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {
        }

        [QUARORIODisplay("Parent Paper", "Advanced",
            "The paper to derive the print modes from.", SourceName = "GetParentPapers", Priority = 10,
            ResourceType = typeof(Resources), DisplayNameSearchValue = "ParentPaper",
            CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes")]
        [QUARORIOEnumGroup(new string[] {"AdvancedParentPaper"})]
        [QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
        [Instance("PrinterTypePaper")]
        public virtual Guid ParentPaper
        {
            get { return _parentPaper; }
            set { _parentPaper = value; }
        }

        public override String ToString()
        {
            return Resources.AdvancedPaper;
        }

        #region IAdvancedPaper Members

        /// <summary>
        /// Copies only the parent id, and only when the source also carries one; any other source
        /// leaves ParentPaper unchanged. The base implementation is not called here.
        /// </summary>
        public override void CopyData(IAdvancedPaperLegacy from)
        {
            IAdvancedPaperWithParent fromThis = from as IAdvancedPaperWithParent;
            if (fromThis != null) ParentPaper = fromThis.ParentPaper;
        }
        /// <summary>
        /// Takes nothing from a capability paper, so ParentPaper keeps its value.
        /// </summary>
        public virtual void CopyData(ICapPaper from)
        { }

        public override object Clone()
        {
            return new AdapterAdvancedPaper(PaperType, this);
        }

        #endregion

        #region Devicetype Dependant Methods

        /// <summary>
        /// The picker lists the default entry with Guid.Empty first, then one entry per media
        /// paper, shown by name and valued by id. It needs an open edit session, since
        /// AdapterBaseMediaConfig is null otherwise.
        /// </summary>
        public virtual QUARORIOPropertyItemCollection GetParentPapers(object target, PropertyInfo property)
        {
            QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection
                                              {
                                                  new QUARORIOPropertyItem(Resources.DefaultParentPaper, Guid.Empty),
                                              };

            foreach (ICapPaper aPaper in AdapterBaseMediaConfig.GetPapersWithFallback())
                items.Add(new QUARORIOPropertyItem(aPaper.Name, aPaper.Id));

            return items;
        }
        #endregion

        #region INeedsMediaConfigDuringEditing Members

        protected AdapterBase.IMediaConfiguration AdapterBaseMediaConfig
        {
            get { return _mediaConfig; }
        }
        void INeedsMediaConfigDuringEditing.Begin(QUARORIO.CP.Printer.PrinterBase.IMediaConfiguration mediaConfig)
        {
            // The as cast stores null for any other configuration type instead of throwing.
            _mediaConfig = mediaConfig as AdapterBase.MediaConfiguration;
        }

        void INeedsMediaConfigDuringEditing.End()
        {
            _mediaConfig = null;
        }

        #endregion


        public override bool IsEqualTo(IAdvancedPaper objToCompare)
        {
            AdapterAdvancedPaper objAdapterAdvPaper = objToCompare as AdapterAdvancedPaper;
            // Only another AdapterAdvancedPaper can be equal, so null or any other paper type
            // gives false; the parent ids must match before the base comparison runs.
            return objAdapterAdvPaper != null &&
                   ParentPaper == objAdapterAdvPaper.ParentPaper &&
                   base.IsEqualTo(objAdapterAdvPaper);
        }
    }
}
