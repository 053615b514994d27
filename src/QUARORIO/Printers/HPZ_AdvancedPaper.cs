/*
 * Holds the advanced-paper settings for HPZ-series printers: a parent paper ID from which print
 * modes are derived, a parent paper name, a drying time and a cloneable flag, all marked for XML
 * serialization. While a paper is being edited, the media configuration passed to Begin is kept in
 * a field. GetParentPapers reads it to build the choices for ParentPaper, and End clears it, so
 * GetParentPapers only works between those two calls. CopyData and IsEqualTo copy or compare these
 * values.
 */
using System;
using System.Reflection;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.Printers
{
    public class HPZ_AdvancedPaper: AdvancedPaperBase, INeedsMediaConfigDuringEditing, IAdvancedPaperContainer, IAdvancedPaperLegacy
    {
        #region Constants

        /// <summary>
        /// Sentinel ID meaning "use the default parent paper". It is the initial ParentPaper and
        /// the first choice GetParentPapers offers.
        /// </summary>
        public const string HP_ID_DEFAULT_STR = "-1";

        #endregion

        #region Fields

        bool                                _cloneable;
        /// <summary>
        /// Null outside Begin/End, and also null when Begin receives a configuration that is not an
        /// HPZ one.
        /// </summary>
        HPZSeriesBase.IMediaConfiguration                 _mediaConfig;
        string                              mParentPaper = HP_ID_DEFAULT_STR;
        string                              _parentQuarorioPaper = string.Empty;
        /// <summary>
        /// Drying time in seconds, per the property description.
        /// </summary>
        int mDryingTime = 300;
        #endregion

        #region Constructors
        
        public HPZ_AdvancedPaper(Guid paperType)
            : base(paperType)
        {
        }

        public HPZ_AdvancedPaper(Guid paperType, HPZ_AdvancedPaper orig)
            : base(paperType, orig)
        {
        }
        #endregion

        #region Public Properties

        [QUARORIODisplay("Parent Paper", "Advanced", "The paper to derive the print modes from.", ResourceType = typeof(Resources), SourceName = "GetParentPapers", DisplayNameSearchValue = "ParentPaper", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes", Priority = 10)]
        [QUARORIOEnumGroup("AdvancedParentPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
        [Instance("PrinterTypePaper")]
        public string ParentPaper
        {
            get { return mParentPaper; }
            set { mParentPaper = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "ParentQUARORIOPaper")]
        [Instance("PrinterTypePaper")]
        public string ParentQUARORIOPaper
        {
            get { return _parentQuarorioPaper; }
            set { _parentQuarorioPaper = value; }
        }

        [QUARORIODisplay("Drying Time", "Auto Calibration", "The drying time for internal measuring device in seconds.", ResourceType = typeof(Resources), DisplayNameSearchValue = "DryingTime", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "DryingTimeForInternalMeasureDevice", Priority = 10)]
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIOXmlSerializeProperty(NodeName = "DryingTimeBeforeMeasure")]
        [Instance("PrinterPaper")]
        public int DryingTime
        {
            get { return mDryingTime; }
            set { 
                // Negative input is clamped, so -5 is stored as 0. There is no upper bound.
                if (value < 0)
                   mDryingTime = 0;
                else
                   mDryingTime = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Cloneable")]
        public bool Cloneable
        {
            get { return _cloneable; }
            set { _cloneable = value; }
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return Resources.AdvancedPaper;
        }

        public override void CopyData(IAdvancedPaperLegacy from)
        {
            // The argument must be an HPZ_AdvancedPaper, because the cast yields null otherwise
            // and the following reads would throw.
            HPZ_AdvancedPaper fromHpz = from as HPZ_AdvancedPaper;

            // Only the four HPZ-specific values are copied here, and the base class is not called.
            mParentPaper = fromHpz.ParentPaper;
            _parentQuarorioPaper = fromHpz._parentQuarorioPaper;
            mDryingTime = fromHpz.DryingTime;
            _cloneable = fromHpz._cloneable;
        }
        #endregion

        #region Delegates

        public QUARORIOPropertyItemCollection GetParentPapers(object target, PropertyInfo property)
        {
            // Requires Begin to have supplied an HPZ media configuration, because the property
            // getter returns null otherwise.
            HPZSeriesBase.IPaperPrinmodesQuery paperPrintModes = HpzBaseMediaConfig.Model.PaperPrintModeList;

            QUARORIOPropertyItemCollection result = new QUARORIOPropertyItemCollection();
            // The default entry goes first, so a count of 1 after the loop means no clonable paper
            // with a known name was found.
            result.Add(new QUARORIOPropertyItem(Resources.DefaultParentPaper, HP_ID_DEFAULT_STR));

            foreach (var paperPrintMode in paperPrintModes)
            {
                // Only clonable print modes whose paper type has a non-empty name are offered, and
                // each is keyed by its HP ID.
                if (paperPrintMode.Value.Clonable)
                {
                    string paperTypeName = HpzBaseMediaConfig.PaperPool.GetPaperTypeName(paperPrintMode.Key);

                    if (!string.IsNullOrEmpty(paperTypeName))
                    {
                        result.Add(new QUARORIOPropertyItem(paperTypeName, paperPrintMode.Value.HPID));
                    }
                }
            }

            // do the same thing for HPZ2100 printer 
            if (typeof (HPZ3100).IsAssignableFrom(HpzBaseMediaConfig.Model.PrinterClassType) && result.Count == 1 && mParentPaper != HP_ID_DEFAULT_STR)
            {
                // For an HPZ3100-derived model whose list holds only the default entry while a
                // non-default parent is stored, the stored ID is looked up in the HPZ2100 table so
                // the current value can still be shown. For example, a stored ID "7" with a
                // matching HPZ2100 entry adds that entry's paper name with value "7".
                foreach (var paperPrintMode in HPZ2100.PrinterModelCapabilities.PaperPrintQuery)
                {
                    if (paperPrintMode.Value.HPID == mParentPaper)
                    {
                        string paperTypeName = HpzBaseMediaConfig.PaperPool.GetPaperTypeName(paperPrintMode.Key);

                        if (!string.IsNullOrEmpty(paperTypeName))
                        {
                            result.Add(new QUARORIOPropertyItem(paperTypeName, mParentPaper));
                        }

                        // Stops at the first matching HP ID, so at most one extra entry is added,
                        // and none if the name lookup is empty.
                        break;
                    }
                }
        }


            return result;
        }

        public override object Clone()
        {
            // The constructor passes this to the base constructor and assigns no HPZ field itself.
            return new HPZ_AdvancedPaper(PaperType, this);
        }

        protected HPZSeriesBase.IMediaConfiguration HpzBaseMediaConfig
        {
            get { return _mediaConfig; }
        }

        void INeedsMediaConfigDuringEditing.Begin(PrinterBase.IMediaConfiguration mediaConfig)
        {
            // An 'as' cast, so any non-HPZ configuration leaves the field null.
            _mediaConfig = mediaConfig as HPZSeriesBase.IMediaConfiguration;
        }

        void INeedsMediaConfigDuringEditing.End()
        {
            _mediaConfig = null;
        }

        #endregion

        #region IAdvancedPaperLegacy

        public override bool IsEqualTo(IAdvancedPaper objToCompare)
        {
            HPZ_AdvancedPaper objHpzPaperToCompare = objToCompare as HPZ_AdvancedPaper;
            // The argument must be an HPZ_AdvancedPaper. Cloneable takes no part in the
            // comparison, while the base class's own comparison does.
            return (DryingTime == objHpzPaperToCompare.DryingTime && ParentPaper == objHpzPaperToCompare.ParentPaper 
                    && ParentQUARORIOPaper == objHpzPaperToCompare.ParentQUARORIOPaper
                           && base.IsEqualTo(objHpzPaperToCompare));
        }

        #endregion
    }
}
