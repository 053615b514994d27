using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;
using BasicTools.Logging;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    /// <summary>
    /// To prevent multiple loadings of ProofControl files the file and the Wedge or Standard Class are stored in an 
    /// dictionary and reused in case of request for the same file
    /// </summary>
    class StaticXmlLoaders
    {
        /// <summary>
        /// These caches are static and keyed by the exact path string, so different spellings of
        /// one file load it twice. Plain dictionaries give no locking.
        /// </summary>
        private static Dictionary<string, WedgeBase> stripProofControlInfos = new Dictionary<string, WedgeBase>();
        private static Dictionary<string, StandardBase> standardFiles = new Dictionary<string, StandardBase>();

        /// <summary>
        /// Load and manage/reuse Strip Proof definition files
        /// </summary>
        public static WedgeBase GetStripProofControlInfo(string ProofControlDefinitionFilePathName)
        {
            if (String.IsNullOrEmpty(ProofControlDefinitionFilePathName))
            {
                return null;
            }

            WedgeBase result;
            if (!stripProofControlInfos.TryGetValue(ProofControlDefinitionFilePathName, out result))
            {
                XmlDocument loadWegdeDoc = new XmlDocument();
                // A missing file is not cached, so a file added to disk later can still be loaded.
                if (!File.Exists(ProofControlDefinitionFilePathName))
                {
                    Logging.LogMessage($"Internal Message: File {ProofControlDefinitionFilePathName} is not on disk.");
                    return null;
                }
                loadWegdeDoc.Load(ProofControlDefinitionFilePathName);

                // add strip proof control file
                result = new WedgeBase();
                var errMessage = string.Empty;
                result.LoadFromXml(loadWegdeDoc.OuterXml, out errMessage);
                // A wedge that fails to parse returns null and is not cached, so every request
                // reparses it.
                if (!String.IsNullOrEmpty(errMessage))
                {
                    return null;
                }

                stripProofControlInfos.Add(ProofControlDefinitionFilePathName, result);
            }
            return result;
        }

        /// <summary>
        /// Load and manage/reuse standard definition files
        /// </summary>
        public static StandardBase GetStandardProofControlInfo(string standardXmlFilePath)
        {
            if (String.IsNullOrEmpty(standardXmlFilePath))
            {
                return null;
            }

            StandardBase result = null;
            if (!standardFiles.TryGetValue(standardXmlFilePath, out result))
            {
                // As in the wedge loader, a missing file is not cached and returns null.
                if (!File.Exists(standardXmlFilePath))
                {
                    Logging.LogMessage($"Internal Message: File {standardXmlFilePath} is not on disk.");
                    return null;
                }
                result = new StandardBase(100);

                XmlDocument loadStdDoc = new XmlDocument();
                loadStdDoc.Load(standardXmlFilePath);
                var errMessage = string.Empty;

                result.LoadFromXml(loadStdDoc.OuterXml, out errMessage, true);
                if (!String.IsNullOrEmpty(errMessage))
                {
                    // A failed parse caches null, so later requests for this path return null
                    // without reloading.
                    result = null;
                }

                standardFiles.Add(standardXmlFilePath, result);
            }

            return result;
        }
    }
}
