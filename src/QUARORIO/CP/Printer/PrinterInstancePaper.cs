/*
 * Wraps one printer paper entity and keeps a snapshot of its advanced-settings XML, taken at
 * construction and after each successful Save. IsResetAvailable compares the live XML with that
 * snapshot, Reset rebuilds the settings from it, and Save passes the entity to the pool before
 * refreshing it. The property-grid members present the current advanced settings as the single
 * object being edited.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// The paper of one printer (or of a printer type, for an empty printer id) as the printer
    /// paper pool hands it out: a printer paper entity, its advanced settings offered to the
    /// property grid, Reset back to what was last read or saved, and Save through the pool.
    /// </summary>
    public class PrinterInstancePaper : IPrinterPaper
    {
        private readonly PrinterPaper _paper;
        private readonly IPrinterPaperPool _pool;
        /// <summary>
        /// Snapshot used by IsResetAvailable and Reset; null and empty count as the same.
        /// </summary>
        private string _savedXml;
        private Guid _printerTypeID;
        private Guid _paperTypeID;
        private int _mediaConfigurationLevel;

        public PrinterInstancePaper(PrinterPaper paper, IPrinterPaperPool pool)
        {
            _paper = paper;
            _pool = pool;
            // The type ids are copies: their setters change only these fields and never the
            // entity, and IsValid checks the copies.
            _printerTypeID = paper.PrinterTypeID;
            _paperTypeID = paper.PaperTypeID;
            _savedXml = paper.AdvancedXml;
        }

        /// <summary>
        /// The printer paper entity behind this paper.
        /// </summary>
        public PrinterPaper Paper
        {
            get { return _paper; }
        }

        public Guid ID
        {
            get { return _paper.ID; }
        }

        public Guid PrinterTypeID
        {
            get { return _printerTypeID; }
            set { _printerTypeID = value; }
        }

        public Guid PaperTypeID
        {
            get { return _paperTypeID; }
            set { _paperTypeID = value; }
        }

        public Guid PrinterID
        {
            get { return _paper.PrinterID; }
            set { _paper.PrinterID = value; }
        }

        public string AdvancedSettingsXml
        {
            get { return _paper.AdvancedXml; }
        }

        public PrinterPaperAccessRight AccessRight { get; set; }

        public IAdvancedPaper AdvancedSettings
        {
            get { return _paper.AdvancedSettings; }
            set { _paper.AdvancedSettings = value; }
        }

        /// <summary>
        /// A reset is possible once the settings differ from those last read or saved.
        /// </summary>
        public bool IsResetAvailable()
        {
            // Null and empty both become "", so an entity without XML and an empty snapshot report
            // no reset.
            return !string.Equals(_paper.AdvancedXml ?? string.Empty, _savedXml ?? string.Empty);
        }

        public bool IsValid()
        {
            return _printerTypeID != Guid.Empty && _paperTypeID != Guid.Empty && _paper.PrinterTypePaper != null;
        }

        public void Reset()
        {
            // Settings are dropped first and refilled from the snapshot only when it is non-empty
            // and the entity then yields a settings object.
            _paper.DropSettings();
            if (!string.IsNullOrEmpty(_savedXml))
            {
                IAdvancedPaper settings = _paper.AdvancedSettings;
                if (settings != null)
                {
                    QUARORIOXmlSerializableAttribute.FillObject(_savedXml, settings);
                }
            }
        }

        public bool Save()
        {
            // A read-only paper or one without a pool fails without touching the pool or the
            // snapshot.
            if (AccessRight == PrinterPaperAccessRight.ReadOnly || _pool == null)
            {
                return false;
            }

            if (!_pool.UpdatePrinterPaper(_paper, true))
            {
                return false;
            }

            // The snapshot moves only after the pool accepts the update, so a failed save leaves
            // Reset pointing at the last saved state.
            _savedXml = _paper.AdvancedXml;
            return true;
        }

        public void BeginMediaConfiguration()
        {
            // A counter rather than a flag, so calls nest: Begin, Begin, End leaves
            // InMediaConfiguration true until a second End.
            _mediaConfigurationLevel++;
        }

        public void EndMediaConfiguration()
        {
            // An End without a matching Begin is ignored instead of driving the count negative.
            if (_mediaConfigurationLevel > 0)
            {
                _mediaConfigurationLevel--;
            }
        }

        /// <summary>
        /// True between BeginMediaConfiguration and its matching EndMediaConfiguration.
        /// </summary>
        public bool InMediaConfiguration
        {
            get { return _mediaConfigurationLevel > 0; }
        }

        #region Property grid

        public IPropertyProvider GetPropertyProvider(IPropertyProvider defaultProvider)
        {
            return new InstancePropertyProvider(defaultProvider);
        }

        public Type InstanceType
        {
            get
            {
                IAdvancedPaper settings = AdvancedSettings;
                return settings != null ? settings.GetType() : null;
            }
        }

        public List<object> GetPropertyInstances(string name)
        {
            IAdvancedPaper settings = AdvancedSettings;
            // The name is not used; the list holds the current settings object, or is empty when
            // there is none.
            return settings != null ? new List<object> { settings } : new List<object>();
        }

        public object GetDefaultPropertyInstance()
        {
            return AdvancedSettings;
        }

        #endregion
    }
}
