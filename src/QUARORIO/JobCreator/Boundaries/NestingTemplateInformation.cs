/*
 * Reads a nesting template from an XML string into grouped settings fields and exposes every field
 * through a plain get/set property. ReadXML loads the document and reads IsOneImagePerJob from the
 * root. It then looks for the Images, Job, Frames and Cluster child nodes. For each node it finds,
 * it sets that group's flag, resets the group's values to defaults, and passes the node to a
 * private reader that overwrites only the values whose text is non-empty. Groups whose node is
 * absent keep whatever values and flags they already held. The single-line nesting and
 * measurable-area fields are never touched by ReadXML and change only through their setters.
 */
using System;
using System.Xml;

using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.JobCreator.Boundaries
{
    class NestingTemplateInformation
    {
        #region variables
        /// <summary>
        /// ReadXML assigns this from the root element on every load that gets past LoadXml, before
        /// any group node is read.
        /// </summary>
        bool isOneImagePerJob = false;

        /// <summary>
        /// The four group flags (image, job, frame, cluster) mean their node was found by a ReadXML
        /// call. ReadXML only ever sets them to true, so a later call without the node leaves the
        /// flag and values from the earlier call.
        /// </summary>
        bool imageSettings = false;
        ImageOrientation imgOrientation = 0;
        OneImageOrientation oneImgOrientation = OneImageOrientation.oioNoRotate;
        bool centerImage = false;

        bool jobSettings = false;
        double rollMaxLength = 0;
        LengthUnit rollMaxLengthUnit = LengthUnit.inch;

        bool frameSettings = false;
        double frameDistance = 0;
        LengthUnit frameDistUnit = LengthUnit.inch;

        bool clusterSettings = false;
        LengthUnit clusterDistUnit = LengthUnit.inch;
        double clusterDistance = 0;
        double clusterWidth = 0;
        double clusterHeight = 0;

        private bool _singleLineNesting = false;

        /// <summary>
        /// The default of 75 stays until the property setter changes it, because no XML element
        /// feeds it.
        /// </summary>
        private int _singleLineNestingPaperWidthFillDegree = 75;

        private bool _isMeasurableAreaUsedForNestingInternalStrips = false;
        #endregion

        #region constructors
        public NestingTemplateInformation()
        {
        }
        #endregion

        #region public functions
        public IQuarorioResult ReadXML(string transformationXML)
        {
            XmlDocument transformationXMLDocument;

            IQuarorioResult result;

            // An empty string returns an error at once and leaves every field unchanged.
            if (transformationXML != string.Empty)
            {
                // A failure part way through leaves the groups read before it already changed. The
                // catch only turns the exception into the returned result.
                try
                {
                    #region setting members
                    transformationXMLDocument = new XmlDocument();
                    transformationXMLDocument.LoadXml(transformationXML);
                    XmlElement root = transformationXMLDocument.DocumentElement;

                    isOneImagePerJob = XmlTool.ReadXmlNodeBool(transformationXMLDocument.DocumentElement, "IsOneImagePerJob", true);

                    XmlNode imagesNode = XmlTool.GetXmlNode(root, "Images");
                    if (imagesNode != null)
                    {
                        // The defaults are set before the reader runs, so elements missing from
                        // the node fall back to them rather than to earlier values. For example,
                        // an Images node holding only CenterImage=true yields ioAuto, oioNoRotate
                        // and true.
                        imageSettings = true;
                        imgOrientation = ImageOrientation.ioAuto;
                        oneImgOrientation = OneImageOrientation.oioNoRotate;
                        centerImage = false;

                        ReadImageRotation(imagesNode, ref imgOrientation, ref oneImgOrientation, ref centerImage);
                    }

                    XmlNode jobNode = XmlTool.GetXmlNode(root, "Job");
                    if (jobNode != null)
                    {
                        // Roll length falls back to 0 in inches when the Job node omits it.
                        jobSettings = true;
                        rollMaxLength = 0;
                        rollMaxLengthUnit = LengthUnit.inch;

                        ReadJobSettings(jobNode, ref rollMaxLength, ref rollMaxLengthUnit);
                    }

                    XmlNode frameNode = XmlTool.GetXmlNode(root, "Frames");
                    if (frameNode != null)
                    {
                        frameSettings = true;
                        frameDistance = 0;
                        frameDistUnit = LengthUnit.inch;

                        ReadFrameSettings(frameNode, ref frameDistance, ref frameDistUnit);
                    }

                    XmlNode clusterNode = XmlTool.GetXmlNode(root, "Cluster");
                    if (clusterNode != null)
                    {
                        // All three cluster sizes share the single unit reset here and read from
                        // the Unit element.
                        clusterSettings = true;
                        clusterWidth = 0;
                        clusterHeight = 0;
                        clusterDistance = 0;
                        clusterDistUnit = LengthUnit.inch;

                        ReadClusteringSettings(clusterNode, ref clusterWidth, ref clusterHeight, ref clusterDistance, ref clusterDistUnit);
                    }

                    // Success is reported only after all four optional groups have been read
                    // without an exception.
                    result = QuarorioResultFactory.GetSuccess();
                    #endregion
                }
                catch (Exception ex)
                {
                    result = QuarorioResultFactory.GetErrorFromException(ex);
                }
            }
            else
            {
                // This returns directly and skips the shared result variable, which is only
                // assigned inside the try.
                return QuarorioResultFactory.GetCustomError("No XML for Nesting Template");
            }

            return result;
        }

        #endregion

        #region properties
        public bool IsMeasurableAreaUsedForNestingInternalStrips
        {
            get { return _isMeasurableAreaUsedForNestingInternalStrips; }
            set { _isMeasurableAreaUsedForNestingInternalStrips = value; }
        }

        public bool IsOneImagePerJob
        {
            get { return isOneImagePerJob; }
            set { isOneImagePerJob = value; }
        }

        public bool ImageSettings
        {
            get { return imageSettings; }
            set { imageSettings = value; }
        }
        public ImageOrientation ImgOrientation
        {
            get { return imgOrientation; }
            set { imgOrientation = value; }
        }
        public OneImageOrientation OneImgOrientation
        {
            get { return oneImgOrientation; }
            set { oneImgOrientation = value; }
        }
        public bool CenterImage
        {
            get { return centerImage; }
            set { centerImage = value; }
        }

        public bool JobSettings
        {
            get { return jobSettings; }
            set { jobSettings = value; }
        }
        public double RollMaxLength
        {
            get { return rollMaxLength; }
            set { rollMaxLength = value; }
        }
        public LengthUnit RollMaxLengthUnit
        {
            get { return rollMaxLengthUnit; }
            set { rollMaxLengthUnit = value; }
        }

        public bool FrameSettings
        {
            get { return frameSettings; }
            set { frameSettings = value; }
        }
        public double FrameDistance
        {
            get { return frameDistance; }
            set { frameDistance = value; }
        }
        public LengthUnit FrameDistUnit
        {
            get { return frameDistUnit; }
            set { frameDistUnit = value; }
        }

        public bool ClusterSettings
        {
            get { return clusterSettings; }
            set { clusterSettings = value; }
        }
        public LengthUnit ClusterDistUnit
        {
            get { return clusterDistUnit; }
            set { clusterDistUnit = value; }
        }
        public double ClusterDistance
        {
            get { return clusterDistance; }
            set { clusterDistance = value; }
        }
        public double ClusterWidth
        {
            get { return clusterWidth; }
            set { clusterWidth = value; }
        }
        public double ClusterHeight
        {
            get { return clusterHeight; }
            set { clusterHeight = value; }
        }

        public bool SingleLineNesting
        {
            get { return _singleLineNesting; }
            set { _singleLineNesting = value; }
        }

        public int SingleLineNestingPaperWidthFillDegree
        {
            get { return _singleLineNestingPaperWidthFillDegree; }
            set { _singleLineNestingPaperWidthFillDegree = value; }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Each element is parsed only when its text is non-empty. Enum.Parse matches names
        /// case-sensitively by default, and an unknown name throws ArgumentException, which ReadXML
        /// catches and reports.
        /// </summary>
        private void ReadImageRotation(XmlNode imagesNode, ref ImageOrientation imgOrientation, ref OneImageOrientation oneImgOrientation, ref bool centerImage)
        {
            string ret = XmlTool.ReadXmlNode(imagesNode, "ImageOrientation");
            if (!string.IsNullOrEmpty(ret))
            {
                imgOrientation = (ImageOrientation)Enum.Parse(typeof(ImageOrientation), ret);
            }

            ret = XmlTool.ReadXmlNode(imagesNode, "OneImageOrientation");
            if (!string.IsNullOrEmpty(ret))
            {
                oneImgOrientation = (OneImageOrientation)Enum.Parse(typeof(OneImageOrientation), ret);
            }

            ret = XmlTool.ReadXmlNode(imagesNode, "CenterImage");
            if (!string.IsNullOrEmpty(ret))
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                // FormatException on anything else, such as "1".
                centerImage = Convert.ToBoolean(ret);
            }

            // The one-image rotation overrides the general orientation even when ImageOrientation
            // was given explicitly. For example, ioLandscape combined with Rotate90 ends as
            // ioPortrait, and Rotate270 forces ioLandscape. Any other value leaves the orientation
            // as read.
            switch (oneImgOrientation)
            {
                case OneImageOrientation.Rotate90:
                    {
                        imgOrientation = ImageOrientation.ioPortrait;
                        break;
                    }

                case OneImageOrientation.Rotate270:
                    {
                        imgOrientation = ImageOrientation.ioLandscape;
                        break;
                    }
            }
        }

        private void ReadJobSettings(XmlNode jobNode, ref double rollMaxLength, ref LengthUnit rollMaxLengthUnit)
        {
            string ret = XmlTool.ReadXmlNode(jobNode, "RollMaxLength");
            if (!string.IsNullOrEmpty(ret))
            {
                rollMaxLength = Convert.ToDouble(ret);
            }

            ret = XmlTool.ReadXmlNode(jobNode, "RollMaxLengthUnit");
            if (!string.IsNullOrEmpty(ret))
            {
                rollMaxLengthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), ret);
            }
        }

        private void ReadFrameSettings(XmlNode framesNode, ref double frameDistance, ref LengthUnit frameDistUnit)
        {
            string ret = XmlTool.ReadXmlNode(framesNode, "FrameDistance");
            if (!string.IsNullOrEmpty(ret))
            {
                frameDistance = Convert.ToDouble(ret);
            }

            // The element name here is FrameDistanceUnit, which differs from the field name
            // frameDistUnit.
            ret = XmlTool.ReadXmlNode(framesNode, "FrameDistanceUnit");
            if (!string.IsNullOrEmpty(ret))
            {
                frameDistUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), ret);
            }
        }

        /// <summary>
        /// Width, Height and Distance are read independently, and the single Unit element applies
        /// to all three.
        /// </summary>
        private void ReadClusteringSettings(XmlNode clusterNode, ref double clusterWidth, ref double clusterHeight, ref double clusterDistance, ref LengthUnit clusterDistUnit)
        {
            string ret = XmlTool.ReadXmlNode(clusterNode, "Width");
            if (!string.IsNullOrEmpty(ret))
            {
                clusterWidth = Convert.ToDouble(ret);
            }

            ret = XmlTool.ReadXmlNode(clusterNode, "Height");
            if (!string.IsNullOrEmpty(ret))
            {
                clusterHeight = Convert.ToDouble(ret);
            }

            ret = XmlTool.ReadXmlNode(clusterNode, "Distance");
            if (!string.IsNullOrEmpty(ret))
            {
                clusterDistance = Convert.ToDouble(ret);
            }

            ret = XmlTool.ReadXmlNode(clusterNode, "Unit");
            if (!string.IsNullOrEmpty(ret))
            {
                clusterDistUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), ret);
            }

            //FitMode settings:
            XmlNode fitModeNode = XmlTool.GetXmlNode(clusterNode, "FitMode");

            ret = XmlTool.ReadXmlNode(fitModeNode, "Enabled");
            if (!string.IsNullOrEmpty(ret))
            {
                bool isFitModeEnabled = Convert.ToBoolean(ret);
            }

            ret = XmlTool.ReadXmlNode(fitModeNode, "FitToClusterSize");
            ret = XmlTool.ReadXmlNode(fitModeNode, "Method");
        }
        #endregion
    }
}
