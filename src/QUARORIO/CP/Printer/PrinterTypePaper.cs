using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using System;
using System.Diagnostics;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Contains printer type specific paper related data.
    /// </summary>
    public class PrinterTypePaperAssignment
    {
        /// <summary>
        /// Protected so PrinterTypePaper can move the data between this XML and a live settings
        /// object. Null or empty means no XML is held.
        /// </summary>
        protected string _advancedSettingsXml = null;

        /// <summary>
        /// GUID of the assignment (must be unique and never changes).
        /// </summary>
        private readonly Guid _id = Guid.Empty;

        /// <summary>
        /// Printer type ID for that this paper type assignment is.
        /// </summary>
        private readonly Guid _printerType = Guid.Empty;

        /// <summary>
        /// Paper type ID for this paper type assignment.
        /// </summary>
        private readonly Guid _paperType = Guid.Empty;

        /// <summary>
        /// Create new paper type assignment.
        /// </summary>
        /// <param name="id">Assignment ID.</param>
        /// <param name="printerType">Printer type ID.</param>
        /// <param name="paperType">Paper type ID.</param>
        public PrinterTypePaperAssignment(Guid id, Guid printerType, Guid paperType, string advancedSettingsXml)
        {
            // The three IDs are readonly and fixed for the object's lifetime; only the advanced
            // XML can change, and only in subclasses.
            _id = id;
            _printerType = printerType;
            _paperType = paperType;
            _advancedSettingsXml = advancedSettingsXml;
        }

        /// <summary>
        /// Create new paper type assignment.
        /// </summary>
        /// <param name="printerType">Printer type ID.</param>
        /// <param name="paperType">Paper type ID.</param>
        public PrinterTypePaperAssignment(Guid printerType, Guid paperType, string advancedSettingsXml) : this(Guid.Empty, printerType, paperType, advancedSettingsXml)
        {
        }

        /// <summary>
        /// Get the unique assignment ID.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Get the printer type ID.
        /// </summary>
        public Guid PrinterType
        {
            get { return _printerType; }
        }

        /// <summary>
        /// Get the paper type ID.
        /// </summary>
        public Guid PaperType
        {
            get { return _paperType; }
        }

        /// <summary>
        /// Get advanced settings XML.
        /// </summary>
        public virtual string AdvancedXml
        {
            get { return _advancedSettingsXml; }
        }
    }

    /// <summary>
    /// Printer type, paper type specific settings.
    /// </summary>
    [QUARORIONotSerializable]
    public class PrinterTypePaper : PrinterTypePaperAssignment, IAdvancedPaperSettingsProvider, ICloneable
    {
        // Fields ---------------------------------------------------------------------------------

        /// <summary>
        /// Advanced settings instance.
        /// </summary>
        private QUARORIO.CPTypes.Printer.IAdvancedPaper _advancedSettings = null;

        /// <summary>
        /// Printer type pool instance.
        /// </summary>
        private IPrinterTypePool _printerTypePool = null;

        // Static methods -------------------------------------------------------------------------

        /// <summary>
        /// Creates a new instance of a PrinterTypePaper from a XML string.
        /// </summary>
        /// <param name="printerTypeID">The ID of the printer type.</param>
        /// <param name="paperTypeID">The ID of the paper type.</param>
        /// <param name="pool">The printer type pool.</param>
        /// <param name="xml">XML string containing the paper type & advanced paper settings data..</param>
        /// <returns>The new instance of PrinterTypePaper, or one with default values if the XML is invalid.</returns>
        public static PrinterTypePaper Create(Guid printerTypeID, Guid paperTypeID, IPrinterTypePool pool, string xml)
        {
            // On success the IDs come from the XML and printerTypeID and paperTypeID are ignored;
            // pool may then be null. Those two IDs are used only for the fallback instance.
            PrinterTypePaper ptp = null;

            if(!string.IsNullOrEmpty(xml))
            {
                try
                {
                    // The container is a single static instance shared with GetXML, so every fill
                    // or read of it must hold this lock.
                    lock(s_sharedContainer)
                    {
                        s_sharedContainer.AdvancedSettings = null;
                        if(QUARORIOXmlSerializableAttribute.FillObject(xml, s_sharedContainer))
                        {
                            ptp = new PrinterTypePaper(s_sharedContainer.ID, s_sharedContainer.PrinterType, s_sharedContainer.PaperType, s_sharedContainer.AdvancedSettings);
                            ptp.PrinterTypePool = pool;
                        }
                    }
                }
                catch(Exception e)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(PrinterTypePaper).ToString(), "SetXML", e.Message));
                }
            }

            // This also logs when xml is null or empty, because that path never attempts a parse.
            Logging.TraceIf(ptp == null, "PrinterTypePaper", TraceLevels.Error, "PrinterTypePaper set xml failed.");

            if(ptp == null)
            {
                // The fallback gets a new ID on every call and no advanced XML. It throws
                // ArgumentNullException when pool is null.
                ptp = new PrinterTypePaper(Guid.NewGuid(), pool, printerTypeID, paperTypeID);
            }

            return ptp;
        }

        /// <summary>
        /// Create a new instance of a PrinterTypePaper with default values.
        /// </summary>
        /// <param name="printerTypeID">The ID of the printer type.</param>
        /// <param name="paperTypeID">The ID of the paper type.</param>
        /// <param name="pool">The printer type pool.</param>
        /// <returns>The PrinterTypePaper that was created.</returns>
        public static PrinterTypePaper Load(Guid printerTypeID, Guid paperTypeID, IPrinterTypePool pool)
        {
            // Nothing is read here: the result always has a new ID and default settings, and pool
            // must not be null.
            return new PrinterTypePaper(Guid.NewGuid(), pool, printerTypeID, paperTypeID);
        }

        /// <summary>
        /// No pool is attached, so AdvancedXml returns the given XML as is, while AdvancedSettings
        /// needs a pool to build an object.
        /// </summary>
        public static PrinterTypePaper Create(Guid id, Guid printerTypeID, Guid paperTypeID, string advPaperSettingsXml)
        {
            return new PrinterTypePaper(id, printerTypeID, paperTypeID, advPaperSettingsXml);
        }

        public static PrinterTypePaper Create(IPrinterTypePool pool, PrinterTypePaperAssignment assignment)
        {
            // Reading AdvancedXml on an assignment that is a PrinterTypePaper converts its live
            // settings object to XML, so any reference a caller held to that object is detached
            // from it.
            return new PrinterTypePaper(assignment.ID, assignment.PrinterType, assignment.PaperType, assignment.AdvancedXml)
            {
                PrinterTypePool = pool
            };
        }

        // Private container for proper XML serialization object ----------------------------------

        /// <summary>
        /// Container for proper XML serialization object.
        /// </summary>
        [QUARORIOXmlSerializable(NodeName = "PrinterTypePaper")]
        private class DeserializationContainer
        {
            /// <summary>
            /// Object ID.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodeName = "ID")]
            public Guid ID { get { return _id; } set { _id = value; } }

            /// <summary>
            /// Printer type ID.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodeName = "PrinterType")]
            public Guid PrinterType { get { return _printerType; } set { _printerType = value; } }

            /// <summary>
            /// Paper type ID.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodeName = "PaperType")]
            public Guid PaperType { get { return _paperType; } set { _paperType = value; } }

            /// <summary>
            /// Advanced paper settings XML string.
            /// </summary>
            private string _advancedSettings = null;
            /// <summary>
            /// Optional, so XML without an AdvancedPaper node still fills the container.
            /// </summary>
            [QUARORIOXmlSerializeProperty(IsSubXML = true, IsOptional = true, NodeName = "AdvancedPaper")]
            public string AdvancedSettings { get { return _advancedSettings; } set { _advancedSettings = value; } }

            private Guid _id = Guid.Empty;
            private Guid _printerType = Guid.Empty;
            private Guid _paperType = Guid.Empty;
        }

        /// <summary>
        /// Shared by Create and GetXML, and guarded by locking on the instance itself.
        /// </summary>
        private static DeserializationContainer s_sharedContainer = new DeserializationContainer();

        // Constructors ---------------------------------------------------------------------------

        private PrinterTypePaper(Guid id, Guid printerTypeID, Guid paperTypeID, string advPaperSettingsXml) : base(id, printerTypeID, paperTypeID, advPaperSettingsXml)
        {
        }

        /// <summary>
        /// Create a new instance of PrinterTypePaper.
        /// </summary>
        /// <param name="id">The object id.</param>
        /// <param name="pool">The printer type pool.</param>
        /// <param name="printerTypeID">The printer type id</param>
        /// <param name="paperTypeID">The paper type id</param>
        private PrinterTypePaper(Guid id, IPrinterTypePool pool, Guid printerTypeID, Guid paperTypeID) : base(id, printerTypeID, paperTypeID, null)
        {
            if(pool == null)
            {
                throw new ArgumentNullException("Pool is null");
            }

            _printerTypePool = pool;
        }

        /// <summary>
        /// Reading instance.AdvancedXml converts the source's settings to XML first, so the clone
        /// gets its own copy and never shares a settings object with the source.
        /// </summary>
        private PrinterTypePaper(PrinterTypePaper instance) : base(instance.ID, instance.PrinterType, instance.PaperType, instance.AdvancedXml)
        {
            this._printerTypePool = instance.PrinterTypePool;
        }

        // Properties -----------------------------------------------------------------------------

        /// <summary>
        /// Get or set the printer type pool.
        /// </summary>
        public IPrinterTypePool PrinterTypePool { get { return _printerTypePool; } set { _printerTypePool = value; } }

        /// <summary>
        /// At most one of _advancedSettings and _advancedSettingsXml holds the data. The
        /// AdvancedSettings setter empties the XML, LazyCreateAdvancedPaperSettings clears it after
        /// filling, and this getter turns the object back into XML and drops it. A reference
        /// obtained earlier from AdvancedSettings is detached afterwards.
        /// </summary>
        public override string AdvancedXml
        {
            get
            {
                // With neither form present, a default object is built from the pool. Without a
                // pool, null or empty is returned. With a pool but an empty type ID, an
                // ArgumentException is thrown.
                if(_advancedSettings == null && string.IsNullOrEmpty(_advancedSettingsXml))
                {
                    //Avoid null return value
                    LazyCreateAdvancedPaperSettings();
                }

                if(_advancedSettings != null)
                {
                    _advancedSettingsXml = QUARORIOXmlSerializableAttribute.GetXML(_advancedSettings);
                    _advancedSettings = null;
                }

                return _advancedSettingsXml;
            }
        }

        // Methods --------------------------------------------------------------------------------

        /// <summary>
        /// Get or set the advanced settings.
        /// </summary>
        public IAdvancedPaper AdvancedSettings { get { LazyCreateAdvancedPaperSettings(); return _advancedSettings; } set { _advancedSettings = value; _advancedSettingsXml = string.Empty; } }

        /// <summary>
        /// Build the advanced settings instance if not already done.
        /// </summary>
        private void LazyCreateAdvancedPaperSettings()
        {
            // Turns stored XML into a settings object. The object's type comes from the printer
            // model, so only a pool with both type IDs set can create one.
            if(_advancedSettings != null)
            {
                return;
            }

            // No advanced settings may be exists.
            if(_printerTypePool == null && string.IsNullOrEmpty(_advancedSettingsXml))
            {
                // No pool and no XML: the settings stay null and nothing is thrown.
                return;
            }

            // We have a printer type pool so try to create from there.
            if(_printerTypePool != null && this.PrinterType != Guid.Empty && this.PaperType != Guid.Empty)
            {
                // At least the correct printer family is important to create the right instance.
                PrinterBase.PrinterModelCapabilities modelCap = _printerTypePool.GetPrinterModelCapabilities(this.PrinterType);

                // A model without an advanced paper frontend discards any stored XML and leaves
                // the settings null without throwing.
                if((_advancedSettings = modelCap.CreateAdvancedPaperUiFrontend(this.PaperType)) == null)
                {
                    _advancedSettingsXml = null;
                    return;
                }
            }

            // Init advanced settings with data from xml
            if(!string.IsNullOrEmpty(_advancedSettingsXml))
            {
                QUARORIOXmlSerializableAttribute.FillObject(_advancedSettingsXml, _advancedSettings);
                // Cleared so the filled object is the only copy of the data.
                _advancedSettingsXml = null;
            }

            // Theoretical but not realistic issue: Advanced settings instance may be null if no printer type pool was given and Xml is corrupt
            // But to avoid null reference in other classes this is not allowed.
            if(_advancedSettings == null)
            {
                // Reached, for example, when a pool is set but PrinterType or PaperType is
                // Guid.Empty.
                throw new ArgumentException("Pool or input xml not set.");
            }
        }

        public string GetXML()
        {
            lock(s_sharedContainer)
            {
                s_sharedContainer.ID = this.ID;
                s_sharedContainer.PrinterType = this.PrinterType;
                s_sharedContainer.PaperType = this.PaperType;
                // Reading AdvancedXml here converts the live settings object to XML, as described
                // for the getter.
                s_sharedContainer.AdvancedSettings = this.AdvancedXml;

                return QUARORIOXmlSerializableAttribute.GetXML(s_sharedContainer);
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            return new PrinterTypePaper(this);
        }

        #endregion
    }
}
