/*
 * Exposes database reads and preview writes to hotfolder tools over COM, and hands each call on to
 * one backend object held by a static WeakRefSingleton. Each interface method wraps its backend
 * call, logs any exception at the COM boundary and rethrows it. GetPreviewConfiguration is the
 * exception: it rethrows only DbComPassThroughFailure and turns other failures into false. The
 * nested backend builds a DbAccessFactory from the connection string and runs its work through
 * TransactionRepeater. Queries use read-only access, and writes use transactions that are
 * committed only on success. Preview configuration requests arrive as XML and are rewritten with
 * RIP settings from the database before they are returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTools.Caches;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.Util.Interfaces;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Db {
    [Guid("242FFD60-3432-4A72-8455-C6043A43B4A7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DbForHfToolsComFacade : IDbTypesForCom, IDbForHfTools {
        /// <summary>
        /// All facade instances share this holder, and every call reaches the backend through its
        /// Instance property. Building the backend can throw, which is why each access sits inside
        /// a try block and gets logged.
        /// </summary>
        private static readonly WeakRefSingleton<DbForHfToolsTransacted> s_singletonBackend = new WeakRefSingleton<DbForHfToolsTransacted>();

        /// <summary>
        /// Holds the file-settings XML from the first backend read on this instance. Null means it
        /// has not been fetched yet. Reads and writes of this field take _lock.
        /// </summary>
        private string _cachedImageTypesXml;
        private readonly object _lock = new object();

        // com constructor
        public DbForHfToolsComFacade() {
        }

        #region Implementation of IDbTypesForCom

        /// <summary>
        /// The lock covers only the field access, not the backend call. A cached value is answered
        /// with true and no database work. Otherwise the backend result is stored for later calls
        /// and returned.
        /// </summary>
        bool IDbTypesForCom.GetDbFileSettings(out string typesXML) {
            lock (_lock) {
                typesXML = _cachedImageTypesXml;
            }

            if (typesXML != null) {
                return true;
            }

            try {
                var result = s_singletonBackend.Instance.GetDbFileSettings(out typesXML);
                lock (_lock) {
                    _cachedImageTypesXml = typesXML;
                }
                return result;
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                // A bare throw keeps the original stack trace, so the COM caller sees the backend
                // failure as it was raised.
                throw;
            }
        }

        bool IDbTypesForCom.GetImageTypesForNativeType(Guid nativeTypeID, ref string typesXML) {
            try {
                return s_singletonBackend.Instance.GetImageTypesForNativeType(nativeTypeID, out typesXML);
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                throw;
            }
        }

        bool IDbForHfTools.GetPatterns(ref string patternsXML) {
            try {
                return s_singletonBackend.Instance.GetPatterns(out patternsXML);
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                throw;
            }
        }

        bool IDbForHfTools.GetPreviewConfiguration(ref string previewConfigurationXml) {
            // Validation runs outside the try block, so its exceptions reach the caller without a
            // border log and are not turned into false.
            PreviewTools.ValidatePreviewConfigurationRequest(previewConfigurationXml);

            try {
                return s_singletonBackend.Instance.GetPreviewConfiguration(ref previewConfigurationXml);
            }
            catch (DbComPassThroughFailure) {
                throw;
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                return false;
            }
        }

        bool IDbForHfTools.SetPreview(Guid imageID, byte[] data, int size) {
            try {
                return s_singletonBackend.Instance.SetPreview(imageID, data, size);
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                throw;
            }
        }

        bool IDbForHfTools.SetStripPreview(Guid stripID, byte[] data, int size) {
            try {
                return s_singletonBackend.Instance.SetStripPreview(stripID, data);
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                throw;
            }
        }

        bool IDbForHfTools.SetStrips(string stripsXML) {
            try {
                return s_singletonBackend.Instance.SetStrips(stripsXML);
            }
            catch (Exception exception) {
                ComBorderLog(exception);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Shared by every interface method: it logs to the Core thread category with a fixed
        /// message, and the caller then decides whether to rethrow.
        /// </summary>
        void ComBorderLog(Exception ex) {
            Logging.Log(ex, ColorProofProductThread.Core, "DbForHfToolsComFacade has seen an exception and escalates it to the caller.");
        }

        /// <summary>
        /// Created lazily through the singleton holder. The factory, path translator and job tree
        /// accessor built in its constructor are reused by every later call.
        /// </summary>
        class DbForHfToolsTransacted {
            private readonly DbAccessFactory _factory;
            private readonly IPathTranslate _pathTranslator;
            private readonly IJobTreeAccessor _jobTreeAccessor;

            public DbForHfToolsTransacted() {
                var connString = new QUARORIOConnectString();
                // The connection string object is converted to a string for the check. A null or
                // empty value stops construction with an ArgumentException, which the facade then
                // logs and rethrows.
                if (string.IsNullOrEmpty((string)connString)) {
                    throw new ArgumentException("connString is null.");
                }
                _factory = new DbAccessFactory(connString);
                _pathTranslator = UtilityFactory.GetPathTranslator(_factory);
                _jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            }

            public bool GetDbFileSettings(out string xml) {
                // Always reports true; the XML is whatever ManagedDbEntities returns, and the
                // facade caches it.
                xml = ManagedDbEntities.GetDbFileSettings(_factory);
                return true;
            }

            public bool GetImageTypesForNativeType(Guid nativeTypeID, out string typesXML) {
                // The lambda opens its own read-only accessor and disposes it when it leaves. The
                // value it writes to localTypesXML comes back to the caller through typesXML.
                return TransactionRepeater.Run<bool, string>(false, out typesXML, (out string localTypesXML) => {
                    using (var accessor = _factory.BeginReadOnlyAccess()) {
                        return DbFileTypes.GetImageTypesForNativeType(accessor, nativeTypeID, out localTypesXML);
                    }
                });
            }

            public bool GetPatterns(out string patternsXML) {
                return DbPattern.GetPatterns(_factory, out patternsXML);
            }

            public bool GetPreviewConfiguration(ref string previewConfigurationXml) {
                return ModifyPreviewConfigurationXml(ref previewConfigurationXml);
            }

            /// <summary>
            /// Reads three RipSettings entries inside a single read-only access, translating paths
            /// through _pathTranslator. The caller checks only the font directory for emptiness.
            /// </summary>
            bool GetPreviewConfigurationDbInfo(out string fontDir, out string ripOutputFolder, out string quarorioManualRipServiceURL) {
                return TransactionRepeater.Run<bool, string, string, string>(false, out fontDir, out ripOutputFolder, out quarorioManualRipServiceURL, (out string localFontDir, out string localRipOutputFolder, out string localQuarorioManualRipServiceURL) => {
                    using (var accessor = _factory.BeginReadOnlyAccess()) {
                        DbUtil.ReadInfo(accessor, _pathTranslator, "RipSettings", "DefaultFontDirectory", out localFontDir);
                        DbUtil.ReadInfo(accessor, _pathTranslator, "RipSettings", "RipOutputFolder", out localRipOutputFolder);
                        DbUtil.ReadInfo(accessor, _pathTranslator, "RipSettings", "QuarorioManualRipServiceURL", out localQuarorioManualRipServiceURL);
                        return true;
                    }
                });
            }

            /// <summary>
            /// Parses the request and finds the RipProperties, ImageTree and Frame nodes. If any is
            /// missing, it logs which ones and returns false with the string untouched. Otherwise
            /// it lets PreviewTools fill the document, removes Frame and ImageTree, and writes the
            /// remaining XML back. The result is whether PreviewTools reported a real preview.
            /// </summary>
            private bool ModifyPreviewConfigurationXml(ref string previewConfigurationXml) {
                try {
                    XmlDataDocument doc = new XmlDataDocument();
                    doc.LoadXml(previewConfigurationXml);

                    // These XPath expressions are relative to the document node, so they match
                    // only when the root element is Preview.
                    XmlNode ripPropertiesXmlNode = doc.SelectSingleNode("Preview/Images/Frame/FrameTreeRoot/ImageDef/RipProperties");
                    XmlNode imageTreeXmlNode = doc.SelectSingleNode("Preview/Images/ImageTree");
                    XmlNode frameXmlNode = doc.SelectSingleNode("Preview/Images/Frame");
                    if (ripPropertiesXmlNode == null || imageTreeXmlNode == null || frameXmlNode == null) {
                        Logging.Log(string.Format("ModifyPreviewConfigurationXml: Leaving because {0}{1}{2}",
                            ripPropertiesXmlNode == null ? "ripPropertiesXmlNode == null " : string.Empty,
                            imageTreeXmlNode == null ? "imageTreeXmlNode == null " : string.Empty,
                            frameXmlNode == null ? "frameXmlNode == null" : string.Empty),
                            ColorProofProductThread.Core);
                        return false;
                    }

                    bool realPreviewExists = false;
                    {
                        var ripProperties = _jobTreeAccessor.GetRipPropertiesFromXml(ripPropertiesXmlNode.OuterXml);
                        if (ripProperties != null) {
                            string localFontDir, localRipOutputFolder, localQuarorioManualRipServiceURL;
                            // The Boolean result is not checked; any entry that was not read is
                            // handled through the empty checks that follow.
                            GetPreviewConfigurationDbInfo(out localFontDir, out localRipOutputFolder, out localQuarorioManualRipServiceURL);

                            // replace, but only, if its not empty in the database
                            if (!string.IsNullOrEmpty(localFontDir)) {
                                ripProperties.AdvancedRipProperties.DefaultFontDirectory = localFontDir;
                            }

                            // ImageTree is passed as a string taken before the node is removed
                            // below. PreviewTools may add to doc, and those additions stay in the
                            // returned XML.
                            realPreviewExists = PreviewTools.GetPreviewConfiguration(doc, imageTreeXmlNode.OuterXml, ripProperties, _pathTranslator.SystemPath, localRipOutputFolder, localQuarorioManualRipServiceURL);
                        }
                    }

                    // Frame and ImageTree are removed even when ripProperties is null. In that
                    // case the trimmed XML is still written back, and false is returned.
                    frameXmlNode.ParentNode.RemoveChild(frameXmlNode);
                    imageTreeXmlNode.ParentNode.RemoveChild(imageTreeXmlNode);

                    // Reached only on the success path, so after an early return or a suppressed
                    // exception the caller's string stays exactly as it was sent.
                    previewConfigurationXml = doc.OuterXml;

                    return realPreviewExists;
                }
                catch (DbComPassThroughFailure) {
                    throw;
                }
                catch (Exception ex) {
                    Logging.Log(ex, ColorProofProductThread.Core, "ModifyPreviewConfigurationXml catched an exception and supressed it");
                    return false;
                }

            }

            /// <summary>
            /// The transaction is committed only when PreviewTools succeeds. On false, the accessor
            /// is disposed without Commit and the repeater receives false.
            /// </summary>
            public bool SetPreview(Guid imageID, byte[] data, int size) {
                return TransactionRepeater.Run(false, () => {
                    using (var accessor = _factory.BeginTransaction()) {
                        if (!PreviewTools.SetPreview(accessor, imageID, data, size)) {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
            }

            public bool SetStripPreview(Guid stripID, byte[] data) {
                return TransactionRepeater.Run(false, () => {
                    using (var accessor = _factory.BeginTransaction()) {
                        if (!PreviewTools.SetStripPreview(accessor, stripID, data)) {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
            }

            /// <summary>
            /// Strip XML is applied with path translation in one transaction, committed only when
            /// PreviewTools.SetStrips succeeds.
            /// </summary>
            public bool SetStrips(string stripsXML) {
                return TransactionRepeater.Run(false, () => {
                    using (var accessor = _factory.BeginTransaction()) {
                        if (!PreviewTools.SetStrips(accessor, _pathTranslator, stripsXML)) {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
            }
        }
    }
}
