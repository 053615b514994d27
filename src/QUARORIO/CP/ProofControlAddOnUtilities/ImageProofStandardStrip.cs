/*
 * Gathers, for one iX_MAX control strip on an image, the values written to a proof-control XML
 * file. These are the device name, strip type and name, the image's standard name, the
 * proof-control standard names, the wedge file and the output file name. The constructor fills
 * them from the system pools, preferring context entries for embedded jobs, and logs failures
 * instead of throwing. ExportMeasurementService keeps the object only when WedgeFile and
 * ProofControlStandardName are both set, then writes it using GetSerialized and GetXmlName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Measurement;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.ProofControlAddOnUtilities
{
    /// <summary>
    /// ImageProofStandardStrip contains all measured properties of one image.
    /// </summary>
    public class ImageProofStandardStrip : ImageStrip
    {
        #region fields

        /// <summary>
        /// The image's standard name. ExportMeasurementService also uses it to look up the standard
        /// for the spot rule.
        /// </summary>
        private string _proofStandardOrCustomProfileName;

        /// <summary>
        /// Names of all proof-control standards, separated by ";".
        /// </summary>
        private string _proofControlStandardName;

        /// <summary>
        /// Output XML name built by SetProofControlFileName. It stays null when that step does not
        /// run, and then the record is skipped.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// File name of the strip's proof-control definition, without its folder.
        /// </summary>
        private string _wedgeFile;

        /// <summary>
        /// List with the influencing standard definitions of this image strip.
        /// </summary>
        private List<System.Xml.XmlNode> _standardDefinitions;

        #endregion

        #region constructors

        /// <summary>
        /// Leaves every field null. The attributes below come from System.Xml.Serialization, whose
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public ImageProofStandardStrip()
        {

        }

        public ImageProofStandardStrip(QUARORIO.Caching.Interfaces.IJob job, ICPSystem cpSystem,
            IImage image, IStrip strip, string fileName, string serialNumber)
            : base(job, cpSystem, image, serialNumber)
        {
            this._proofStandardOrCustomProfileName = image.ColorProcess.StandardName;

            MeasuringDevice = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasurementDevice);
            TypeOfTheStrip = strip.TypeOfStrip.ToString();

            StripName = strip.Name;

            // Proof-control standard names are looked up only when the image has a standard
            // detail.
            if (image.ColorProcess.StandardDetailID != Guid.Empty)
            {
                QUARORIO.CP.Standard.Standard standard = GetUsedStandard(job, image);
                if (standard != null)
                {
                    try
                    {
                        this.SetProofControlStandardName(standard, cpSystem.ProofControlOutputSettings.ISONormVersion2016);
                    }
                    catch (System.Exception exception)
                    {
                        // Clears any names already appended before the failure, so a partial list
                        // is not exported.
                        ProofControlStandardName = null;
                        Logging.Log(exception);
                    }
                }
            }
            try
            {
                // only loaded first time
                StripCacheItem voItem = GetUsedStripCacheItem(job, strip);
                // The wedge file is set only when the strip cache item names a definition file
                // that exists.
                if (voItem != null && string.IsNullOrEmpty(voItem.ProofControlDefinitionFilePathName) == false)
                {
                    this.SetProofControlDefinitionFilePathName(voItem);
                }
                // This call is inside the same try, so if the strip lookup throws, the file name
                // stays null.
                SetProofControlFileName(job, fileName);
            }
            catch (System.Exception exception)
            {
                Logging.Log(exception);
            }
        }

        #endregion

        #region properties

        public string ProofStandardOrCustomProfileName
        {
            get { return _proofStandardOrCustomProfileName; }
            set { _proofStandardOrCustomProfileName = value; }
        }

        public string ProofControlStandardName
        {
            get { return _proofControlStandardName; }
            set { _proofControlStandardName = value; }
        }

        /// <summary>
        /// File name of the used iso table Wedge,
        /// </summary>
        public string WedgeFile
        {
            get { return _wedgeFile; }
            set { _wedgeFile = value; }
        }

        /// <summary>
        /// Serialized as a StandardDefinitions element with one Standard item per loaded root node.
        /// It stays null unless ExportMeasurementService fills it.
        /// </summary>
        [XmlArray(ElementName = "StandardDefinitions")]
        [XmlArrayItem(ElementName = "Standard")]
        public List<XmlNode> StandardDefinitions
        {
            get { return _standardDefinitions; }
            set { _standardDefinitions = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds "&lt;job name&gt;_&lt;fileName&gt;.xml". A job name containing "Job_" with
        /// exactly 8 characters gives "Job_&lt;fileName&gt;.xml" instead. For example, job
        /// "Job_0042" with "A7-1" gives "Job_A7-1.xml", and job "Print" gives "Print_A7-1.xml".
        /// </summary>
        private void SetProofControlFileName(Caching.Interfaces.IJob job, string fileName)
        {
            if (job.Name.Contains("_"))
            {
                if (job.Name.Contains("Job_") && job.Name.Length == 8)
                {
                    _fileName = "Job_" + fileName + ".xml";
                }
                else
                {
                    _fileName = job.Name + "_" + fileName + ".xml";
                }
            }
            else
            {
                _fileName = job.Name + "_" + fileName + ".xml";
            }
        }

        private void SetProofControlDefinitionFilePathName(StripCacheItem stripCacheItem)
        {
            FileInfo fileInfo = new FileInfo(stripCacheItem.ProofControlDefinitionFilePathName);
            // A missing file is traced at Info level and leaves WedgeFile unchanged.
            if (!fileInfo.Exists)
            {
                global::BasicTools.TraceBase<GenericTrace>.StaticTrace(global::BasicTools.Logging.TraceLevels.Info, stripCacheItem.Name + " Could not find ProofControlDefinition File for strip");
                return;
            }
            _wedgeFile = fileInfo.Name;
        }

        /// <summary>
        /// Used when the 2016 ISO norm setting is off. It first tries removing "_ISO12647-7_2016"
        /// from the path, then replacing "iso12647-7_2016" with "iso12647-7", and returns the first
        /// variant that exists. Otherwise, or on an exception, it returns the path unchanged. Both
        /// replacements are case-sensitive.
        /// </summary>
        private string ExchangeFileName(string filePathName)
        {
            try
            {
                string fileForVersion2016 = filePathName;
                fileForVersion2016 = fileForVersion2016.Replace("_ISO12647-7_2016", "");
                if (File.Exists(fileForVersion2016))
                {
                    return fileForVersion2016;
                }
                fileForVersion2016 = filePathName;
                fileForVersion2016 = fileForVersion2016.Replace("iso12647-7_2016", "iso12647-7");
                if (File.Exists(fileForVersion2016))
                {
                    return fileForVersion2016;
                }

            }
            catch(Exception e)
            {
                Logging.LogException(e);
            }
            return filePathName;
        }

        private void SetProofControlStandardName(QUARORIO.CP.Standard.Standard std, bool isISONormVersion2016)
        {
            // Works on cloned entries, so rewriting FilePathName below does not touch the
            // standard.
            List<StandardProofControl> allProofControlStandards = std.GetClonedAllProofControlStandards();
            if (!isISONormVersion2016)
            {
                foreach (StandardProofControl proofControl in allProofControlStandards)
                {
                    proofControl.FilePathName = ExchangeFileName(proofControl.FilePathName);
                }
            }
            // Names are appended in list order with ";" between them; for example, "A" and "B"
            // give "A;B". An empty name is not appended.
            for (int i = 0; i < allProofControlStandards.Count; ++i)
            {
                var standardDocument = new XmlDocument();
                standardDocument.Load(allProofControlStandards[i].FilePathName);
                // Load throws if a file is missing, and InnerText throws if there is no
                // Standard/Name node. The constructor logs this and leaves the name empty, so the
                // caller skips the strip.
                string name = standardDocument.SelectSingleNode("Standard/Name").InnerText;
                if (!string.IsNullOrEmpty(name))
                {
                    ProofControlStandardName += name;

                    if (i < allProofControlStandards.Count - 1)
                    {
                        ProofControlStandardName += ";";
                    }
                }
            }
        }

        /// <summary>
        /// For embedded jobs the context strip pool is asked first. The global pool is the fallback
        /// and the only source for other jobs.
        /// </summary>
        private StripCacheItem GetUsedStripCacheItem(QUARORIO.Caching.Interfaces.IJob job, IStrip strip)
        {
            StripCacheItem stripCacheItem = null;
            if (job.IsEmbedded)
            {
                stripCacheItem = _cpSystem.SystemPools.StripPool.GetContextStripInfo(strip.StripTypeID);
            }
            if (stripCacheItem == null)
            {
                stripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(strip.StripTypeID);
            }
            return stripCacheItem;
        }

        /// <summary>
        /// Same order for the standard: the context standard for the image's detail first when the
        /// job is embedded, then the global one.
        /// </summary>
        private QUARORIO.CP.Standard.Standard GetUsedStandard(QUARORIO.Caching.Interfaces.IJob job, IImage image)
        {
            Guid standardID = Guid.Empty;
            QUARORIO.CP.Standard.Standard overrideStandard = null;
            if (job.IsEmbedded)
            {
                _cpSystem.SystemPools.StdPool.GetContextStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out standardID);
                overrideStandard = _cpSystem.SystemPools.StdPool.GetContextStandard(standardID);
            }
            if (overrideStandard == null)
            {
                _cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out standardID);
                overrideStandard = _cpSystem.SystemPools.StdPool.GetStandard(standardID);
            }

            return overrideStandard;
        }

        /// <summary>
        /// Serializes this object to the XML string that SaveXmlToFile writes.
        /// </summary>
        public override string GetSerialized()
        {
            return GenericXmlClassSerializer<ImageProofStandardStrip>.SaveXmlToString(this);
        }

        /// <summary>
        /// Returns the name from SetProofControlFileName. SaveDataForProofControl skips the record
        /// when the name is empty.
        /// </summary>
        public override string GetXmlName()
        {
            return _fileName;
        }

        #endregion

    }
}
