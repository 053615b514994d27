/*
 * Turns the cut images of the side jobs reached while visiting a print job into per-image cut path
 * files, once in normal orientation and once mirrored across the job width, and reports the file
 * paths as an XML fragment. Start walks the print job's children twice through
 * VisitChildPattern.VisitChild. The shared _createReverse flag is false on the first pass and true
 * on the second, and it decides whether CreateResultCTM mirrors and which list VisitSideJob
 * appends to. For each cut-enabled image, VisitSideJob chains the layout CTMs in millimetres,
 * applies the crop, and hands one transformation with its perforation settings to the
 * ICuttingCombiner. ReadResult then serializes the collected paths and device configurations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    public class SideJobCuttingCombinerVisitor : IVisitorLauncher<IJob, string>, IVisitor, IRelatedJobsVisitor
    {
        #region private fields

        /// <summary>
        /// Supplied by the caller and called once per cut-enabled image per pass to write each .ccp
        /// file.
        /// </summary>
        private ICuttingCombiner _cuttingCombiner;
        /// <summary>
        /// Root folder; each side job's files go into a subfolder named after its MainJobID.
        /// </summary>
        private string _tempPath;
        private string _cuttingPathCombined;
        private string _cuttingPathCombinedReversed;
        private List<string> _cutPaths;
        private List<string> _cutPathsReversed;
        /// <summary>
        /// Mirror offset for the reverse pass, which maps x to _jobWidth - x.
        /// </summary>
        private double _jobWidth;
        private Guid _mmUnit;
        private Guid _inchUnit;
        /// <summary>
        /// False during Start's first pass and true during its second. CreateResultCTM and
        /// VisitSideJob both read it, so it must not change in the middle of a pass.
        /// </summary>
        private bool _createReverse;
        /// <summary>
        /// Cut constraints XML of the cut-enabled images of the most recently visited side job. It
        /// is rebuilt on every VisitSideJob call, so ReadResult writes only the last side job's
        /// entries.
        /// </summary>
        private List<string> _deviceConfigurations;
        private IJob _printJob;

        #endregion

        #region public members

        /// <summary>
        /// Paths filled by the first pass of Start; the list is replaced on every Start call.
        /// </summary>
        public List<string> CutPaths
        {
            get { return _cutPaths; }
        }

        /// <summary>
        /// Paths filled by the second, mirrored pass of Start.
        /// </summary>
        public List<string> CutPathsReversed
        {
            get { return _cutPathsReversed; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="tempPath">Path for the temp files.</param>
        /// <param name="mmUnit">MM Unit-Guid.</param>
        /// <param name="inchUnit">Inch Unit-Guid.</param>
        /// <param name="jobWidth">Width of the paper.</param>
        /// <param name="cuttingCombiner">ICuttingCombiner.</param>
        public SideJobCuttingCombinerVisitor(string tempPath, Guid mmUnit, Guid inchUnit, double jobWidth, ICuttingCombiner cuttingCombiner)
        {
            _tempPath = tempPath;
            _mmUnit = mmUnit;
            _inchUnit = inchUnit;
            _jobWidth = jobWidth;
            _cuttingCombiner = cuttingCombiner;
        }

        #endregion

        #region IVisitorLauncher<IJob, string> Members

        public IQuarorioResult Start(IJob printJob, out string combinedPathsXml)
        {
            // State is reset so one instance can be started again. The out value stays empty
            // unless ReadResult fills it.
            _printJob = printJob;
            _cuttingPathCombined = string.Empty;
            _cuttingPathCombinedReversed = string.Empty;
            _cutPaths = new List<string>();
            _cutPathsReversed = new List<string>();
            combinedPathsXml = string.Empty;
            _createReverse = false;

            if (printJob == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("printJob"));

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IComposite composite = printJob;

            // First pass: _createReverse is false, so cut files land in _cutPaths. The first
            // failing child ends Start with its result.
            foreach (IJobElement jobElement in composite.ChildsList)
            {
                result = VisitChildPattern.VisitChild(this, jobElement);

                if (!result.Succeeded)
                {
                    return result;
                }
            }
            // Second pass over the same children. Each visited side job writes a mirrored file for
            // every cut-enabled image into _cutPathsReversed, so both lists grow by one path per
            // image.
            _createReverse = true;

            foreach (IJobElement jobElement in composite.ChildsList)
            {
                result = VisitChildPattern.VisitChild(this, jobElement);

                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return ReadResult(out combinedPathsXml);
        }
        #endregion

        #region IVisitor Members

        /// <summary>
        /// Element types other than SideJob need no cutting work and report success so the walk
        /// continues.
        /// </summary>
        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// Collects the CutConstraints of the cut-enabled images in child order, using the same
        /// filter as VisitSideJob.
        /// </summary>
        private void GetDeviceConfiguration(SideJob sideJob)
        {
            _deviceConfigurations = new List<string>();

            // for every job element, store the device configuration in the list
            foreach (IJobElement jobElement in sideJob.ReadOnlyChildsList)
            {
                ICutImage cutImage = jobElement as ICutImage;

                if (cutImage != null)
                {
                    if (IsCutForImageEnabled(cutImage))
                    {
                        _deviceConfigurations.Add(cutImage.CutConstraints);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one entry per cut-enabled image in child order, the same filter and order
        /// VisitSideJob uses for its transformation list, so index i in both lists refers to the
        /// same image. CutConstraints must be well-formed XML, because LoadXml exceptions are not
        /// caught here.
        /// </summary>
        private List<PerforationConfiguration> CreateJobPerforationConfiguration(SideJob sideJob)
        {
            List<PerforationConfiguration> jobPerforationConfiguration = new List<PerforationConfiguration>();

            foreach (IJobElement jobElement in sideJob.ReadOnlyChildsList)
            {
                ICutImage cutImage = jobElement as ICutImage;
                if (cutImage != null)
                {
                    if (IsCutForImageEnabled(cutImage))
                    {
                        XmlDocument document = new XmlDocument();
                        document.LoadXml(cutImage.CutConstraints);
                        XmlNode usePerforationNode = document.SelectSingleNode("/InterfaceSerializerOfIcpCuttingSettings/UsePerforation");
                        XmlNode perforationCutLenghtNode = document.SelectSingleNode("/InterfaceSerializerOfIcpCuttingSettings/PerforationCutLenght");
                        XmlNode perforationBarLenghtNode = document.SelectSingleNode("/InterfaceSerializerOfIcpCuttingSettings/PerforationBarLenght");
                        // If any of the three nodes is missing, the image still gets an all-zero
                        // entry, which keeps the indexes aligned.
                        if (usePerforationNode != null && perforationCutLenghtNode != null && perforationBarLenghtNode != null)
                        {
                            bool usePerforation = false;
                            Boolean.TryParse(usePerforationNode.InnerText, out usePerforation);
                            double perforationCutLenght = 0.0;
                            double perforationBarLenght = 0.0;
                            // Lengths are read only when perforation is enabled; otherwise they
                            // stay 0. Example: UsePerforation "true", PerforationCutLenght "2.5"
                            // and PerforationBarLenght "1" give cut 2.5 and bar 1, with the dot
                            // read the same under any machine culture. Unparsable numbers also
                            // leave 0, since TryParse writes 0 on failure.
                            if (usePerforation)
                            {
                                Double.TryParse(perforationCutLenghtNode.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out perforationCutLenght);
                                Double.TryParse(perforationBarLenghtNode.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out perforationBarLenght);
                            }
                            jobPerforationConfiguration.Add(new PerforationConfiguration() { PerforationBarLenght = perforationBarLenght, PerforationCutLenght = perforationCutLenght });
                        }
                        else
                        {
                            jobPerforationConfiguration.Add(new PerforationConfiguration() { PerforationBarLenght = 0, PerforationCutLenght = 0 });
                        }
                    }
                }
            }
            return jobPerforationConfiguration;
        }

        /// <summary>
        /// Builds one cut file per cut-enabled child image. All transformations are computed first,
        /// so a failure returns before any folder or file is created.
        /// </summary>
        public IQuarorioResult VisitSideJob(SideJob sideJob)
        {
            if (sideJob == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("sideJob"));

            GetDeviceConfiguration(sideJob);
            List<PerforationConfiguration> perforationConfigurations = CreateJobPerforationConfiguration(sideJob);
            List<KeyValuePair<ICutImage, ICTM>> cutImageTransformationList = new List<KeyValuePair<ICutImage, ICTM>>();
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            foreach (IJobElement jobElement in sideJob.ReadOnlyChildsList)
            {
                ICutImage cutImage = jobElement as ICutImage;

                if (cutImage != null)
                {
                    if (IsCutForImageEnabled(cutImage))
                    {
                        ICTM resultCTM = null;
                        result = CreateResultCTM(cutImage, out resultCTM);

                        if (!result.Succeeded)
                        {
                            return result;
                        }

                        cutImageTransformationList.Add(new KeyValuePair<ICutImage, ICTM>(cutImage, resultCTM));
                    }
                }
            }

            // A side job with no cut-enabled image creates no folder and adds no paths, though
            // GetDeviceConfiguration has already reset the device list.
            if (cutImageTransformationList.Count == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // Folder per main job, shared by the normal and the reversed files; failure to create
            // it is returned as an error result.
            string cutPath = Path.Combine(_tempPath, XmlConvert.ToString(sideJob.MainJobID));

            try
            {
                if (!Directory.Exists(cutPath))
                {
                    Directory.CreateDirectory(cutPath);
                }
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            List<KeyValuePair<KeyValuePair<Clip, ICTM>, string>> singleCutTransformation = new List<KeyValuePair<KeyValuePair<Clip, ICTM>, string>>();

            for (int i = 0; i < cutImageTransformationList.Count; i++)
            {
                // The list is reused and holds exactly one entry per combiner call, so each image
                // gets its own file.
                singleCutTransformation.Clear();
                // crop data and mm/inch-transformation preparation
                KeyValuePair<KeyValuePair<Clip, ICTM>, string> cutCropTransformation = CreateCropTransformationData(cutImageTransformationList[i]);
                singleCutTransformation.Add(cutCropTransformation);

                // combine all data to the final cut path
                cutPath = Path.Combine(Path.Combine(_tempPath, XmlConvert.ToString(sideJob.MainJobID)), XmlConvert.ToString(Guid.NewGuid()) + ".ccp");
                List<PerforationConfiguration> currentPerforationConfigurations = new List<PerforationConfiguration>();
                // perforationConfigurations[i] matches cutImageTransformationList[i] because both
                // were built with the same filter over the same child order.
                currentPerforationConfigurations.Add(perforationConfigurations[i]);
                _cuttingCombiner.CombineCuttingInformation(singleCutTransformation, cutPath, currentPerforationConfigurations);
                if (_createReverse)
                {
                    _cutPathsReversed.Add(cutPath);
                }
                else
                {
                    _cutPaths.Add(cutPath);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            return QuarorioResultFactory.GetSuccess();
        }

       
        #endregion

        #region public methods

        /// <summary>
        /// Applies the crop value of an cutImageLayout to a box.
        /// </summary>
        /// <param name="cutImageLayout">:ILayout with offset coordinates.</param>
        /// <returns>:ImageBox with result data.</returns>
        public ImageBox ApplyCrop(ILayout cutImageLayout)
        {
            // ImageBox is a struct declared without initialization, so all four fields are
            // assigned before use. Clip X1 and Y1 are subtracted from the far edges. Example:
            // OrgWidth 100, OrgHeight 50 and Clip X0 5, X1 10, Y0 2, Y1 3 give Top 2, Left 5,
            // Bottom 47, Right 90.
            ImageBox box;

            box.Top = 0;
            box.Left = 0;
            box.Bottom = cutImageLayout.OrgHeight;
            box.Right = cutImageLayout.OrgWidth;

            // crop offsets
            box.Top += cutImageLayout.Clip.Y0;
            box.Left += cutImageLayout.Clip.X0;
            box.Bottom -= cutImageLayout.Clip.Y1;
            box.Right -= cutImageLayout.Clip.X1;

            // retrieve the unit of the layout
            LengthUnit unit = GetLengthUnit(cutImageLayout.UnitID);

            // Crop values are in the layout's unit, so the box is converted only when
            // GetLengthUnit reports inches.
            if (unit == LengthUnit.mm)
            {
                // layout is already in MM
                return box;
            }

            // layout uses currently inches
            box.Top = UnitConverter.Convert(box.Top, unit, LengthUnit.mm);
            box.Bottom = UnitConverter.Convert(box.Bottom, unit, LengthUnit.mm);
            box.Left = UnitConverter.Convert(box.Left, unit, LengthUnit.mm);
            box.Right = UnitConverter.Convert(box.Right, unit, LengthUnit.mm);

            return box;
        }

        /// <summary>
        /// Retrieves the unit enumeration by a given unit guid.
        /// </summary>
        /// <param name="unitID">:unit guid.</param>
        /// <returns>: LengthUnit enumeration.</returns>
        private LengthUnit GetLengthUnit(Guid unitID)
        {
            // Only _inchUnit maps to inches; any other id, including an unknown one, is treated as
            // millimetres.
            if (unitID == _inchUnit)
                return LengthUnit.inch;
            else
                return LengthUnit.mm;
        }

        /// <summary>
        /// Recalculates a CTM with an imageBox so that the coordinates of the
        /// resulting CTM are greater or equal to zero.
        /// </summary>
        /// <param name="ctm">:CTM.</param>
        /// <param name="imageBox">:ImageBox.</param>
        /// <returns>:CTM with results.</returns>
        public ICTM RecalculateCTM(ICTM ctm, ImageBox imageBox)
        {
            // Works on a new CTM built from the input's values, so the input matrix is not
            // modified.
            CTM recalcCTM = new CTM(ctm.a0, ctm.a1, ctm.a2, ctm.a3, ctm.a4, ctm.a5);

            // Swaps the magnitudes of a1 and a2 while each keeps its own sign; Math.Sign of 0 is
            // 0, so a zero term stays zero.
            recalcCTM.a1 = Math.Abs(ctm.a2) * Math.Sign(ctm.a1);
            recalcCTM.a2 = Math.Abs(ctm.a1) * Math.Sign(ctm.a2);

            ImageBox newBox;

            // Maps the corners (Left, Top) and (Right, Bottom) with x' = x*a0 + y*a2 + a4 and y' =
            // x*a1 + y*a3 + a5.
            newBox.Top = imageBox.Left * recalcCTM.a1 + imageBox.Top * recalcCTM.a3 + recalcCTM.a5;
            newBox.Left = imageBox.Left * recalcCTM.a0 + imageBox.Top * recalcCTM.a2 + recalcCTM.a4;
            newBox.Bottom = imageBox.Right * recalcCTM.a1 + imageBox.Bottom * recalcCTM.a3 + recalcCTM.a5;
            newBox.Right = imageBox.Right * recalcCTM.a0 + imageBox.Bottom * recalcCTM.a2 + recalcCTM.a4;


            // move coordinates a4 and a5 to start with zero
            double moveX;

            // On each axis the smaller transformed coordinate is moved to zero, whichever corner
            // it comes from after a flip. Example: CTM (1, 0, 0, 1, 10, 20) with box Top 2, Left
            // 5, Bottom 47, Right 90 gives Left 15 and Top 22, so a4 becomes -5 and a5 becomes -2,
            // putting the cropped corner at the origin.
            if (newBox.Left < newBox.Right)
            {
                moveX = -newBox.Left;
            }
            else
            {
                moveX = -newBox.Right;
            }

            double moveY;

            if (newBox.Top < newBox.Bottom)
            {
                moveY = -newBox.Top;
            }
            else
            {
                moveY = -newBox.Bottom;
            }

            recalcCTM.a4 += moveX;
            recalcCTM.a5 += moveY;

            return recalcCTM;
        }

        /// <summary>
        /// Creates a result CTM from the given cutimage.
        /// </summary>
        /// <param name="cutImage">:ICutImage.</param>
        /// <param name="resultCTM">(out):ICTM with result data.</param>
        /// <returns>:IQuarorioResult.</returns>
        public IQuarorioResult CreateResultCTM(ICutImage cutImage, out ICTM resultCTM)
        {
            // Composes the CTMs of the image's tree path, root first, all in millimetres. Success
            // is returned on every path, so any error surfaces as an exception.
            resultCTM = null;

            // apply units to root ctm
            resultCTM = GetMMUnitCTM(cutImage.TreePathTransformations[0]);

            // The root's vertical translation a5 is dropped, while its horizontal translation a4
            // is kept.
            resultCTM = new CTM(resultCTM.a0, resultCTM.a1, resultCTM.a2, resultCTM.a3, resultCTM.a4, 0);

            // append further ctms, break before the last ctm, apply units to each
            for (int i = 1; i < cutImage.TreePathTransformations.Count - 1; i++)
            {
                ILayout layout = cutImage.TreePathTransformations[i];
                resultCTM = resultCTM.Multiply(GetMMUnitCTM(layout));
            }

            // last layout, apply crop data, apply units
            ILayout cutLayout = cutImage.TreePathTransformations[cutImage.TreePathTransformations.Count - 1];
            ImageBox box = ApplyCrop(cutLayout);
            // The cut layout's CTM is recalculated so the cropped box starts at zero before it is
            // appended.
            resultCTM = resultCTM.Multiply(RecalculateCTM(GetMMUnitCTM(cutLayout), box));

            if (_createReverse == true)
            {
                // Mirror matrix placed on the left of the product: x' = -x + _jobWidth, with y
                // unchanged. Example: _jobWidth 300 maps x 40 to 260.
                CTM reverseTransformation = new CTM(-1.0, 0.0, 0.0, 1.0, _jobWidth, 0);
                resultCTM = reverseTransformation.Multiply(resultCTM);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Retrieves the CTM of a layout. Returns it directly or updates it to
        /// the mm-unit if needed.
        /// </summary>
        /// <param name="layout">:ILayout.</param>
        /// <returns>:ICTM.</returns>
        private ICTM GetMMUnitCTM(ILayout layout)
        {
            LengthUnit unit = GetLengthUnit(layout.UnitID);
            ICTM rootCTM = layout.GetCTM();

            if (unit == LengthUnit.mm)
            {
                return rootCTM;
            }

            // Only the translation terms a4 and a5 are converted to mm; a0 to a3 are factors
            // without a unit and are copied as they are.
            return new CTM()
            {
                a0 = rootCTM.a0,
                a1 = rootCTM.a1,
                a2 = rootCTM.a2,
                a3 = rootCTM.a3,
                a4 = UnitConverter.Convert(rootCTM.a4, unit, LengthUnit.mm),
                a5 = UnitConverter.Convert(rootCTM.a5, unit, LengthUnit.mm)
            };
        }

        /// <summary>
        /// Retrieves cut file paths and their corresponding CTMs and stores them in the given list.
        /// </summary>
        /// <param name="cutImageTransformationList">:List of KeyValuePair of ICutImage and ICTM.</param>
        /// <param name="cutCropTransformationList">:List of KeyValuePair of KeyValuePair of Clip and ICTM with a string.</param>
        public void CreateReadInputData(List<KeyValuePair<ICutImage, ICTM>> cutImageTransformationList, List<KeyValuePair<KeyValuePair<Clip, ICTM>, string>> cutCropTransformationList)
        {
            // Appends to the caller's list in input order and keeps any existing entries.
            foreach (KeyValuePair<ICutImage, ICTM> cutImageTransformation in cutImageTransformationList)
            {
                KeyValuePair<KeyValuePair<Clip, ICTM>, string> cutCropTransformation = CreateCropTransformationData(cutImageTransformation);
                cutCropTransformationList.Add(cutCropTransformation);
            }
        }

        /// <summary>
        /// Creates the Crop Transformation Data with the chosen unit.
        /// </summary>
        /// <param name="cutImageTransformation">:KeyValuePair with ICutImage and ICTM.</param>
        /// <returns>:KeyValuePair with KeyValuePair of Clip and ICTM with a string.</returns>
        private KeyValuePair<KeyValuePair<Clip, ICTM>, string> CreateCropTransformationData(KeyValuePair<ICutImage, ICTM> cutImageTransformation)
        {
            // Clip values are converted using the unit of the image's own Layout, not the layouts
            // of the tree path.
            LengthUnit layoutUnit = GetLengthUnit(cutImageTransformation.Key.Layout.UnitID);

            Clip layoutClip = new Clip(
                false,  // all because Clip-Class offers a "Rotate"-Property
                UnitConverter.Convert(cutImageTransformation.Key.Layout.Clip.X0, layoutUnit, LengthUnit.mm),
                UnitConverter.Convert(cutImageTransformation.Key.Layout.Clip.X1, layoutUnit, LengthUnit.mm),
                UnitConverter.Convert(cutImageTransformation.Key.Layout.Clip.Y0, layoutUnit, LengthUnit.mm),
                UnitConverter.Convert(cutImageTransformation.Key.Layout.Clip.Y1, layoutUnit, LengthUnit.mm)
            );

            KeyValuePair<Clip, ICTM> clipValuePair = new KeyValuePair<Clip, ICTM>(layoutClip, cutImageTransformation.Value);
            // The string part is the image's CutPathDescription, passed on unchanged alongside the
            // crop and CTM.
            KeyValuePair<KeyValuePair<Clip, ICTM>, String> cutCropTransformation = new KeyValuePair<KeyValuePair<Clip, ICTM>, String>(clipValuePair, cutImageTransformation.Key.CutPathDescription);

            return cutCropTransformation;
        }

        /// <summary>
        /// Reads out result from public members.
        /// </summary>
        /// <param name="combinedPathFileXml">(out):Xml-Formatted string.</param>
        /// <returns>:IQuarorioResult.</returns>
        public IQuarorioResult ReadResult(out string combinedPathFileXml)
        {
            StringBuilder sb = new StringBuilder();

            combinedPathFileXml = string.Empty;

            // Both passes must have produced paths; otherwise the out string stays empty and
            // success is still returned. Non-empty lists also mean GetDeviceConfiguration has run,
            // so _deviceConfigurations is set when it is read below.
            if (_cutPaths.Count == 0 || _cutPathsReversed.Count == 0)
                return QuarorioResultFactory.GetSuccess();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = false;
            // With Fragment conformance no XML declaration is emitted, so the output is the bare
            // CuttingCombinedData element.
            settings.ConformanceLevel = ConformanceLevel.Fragment;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("CuttingCombinedData");

                writer.WriteElementString("CombinedPathFile", _cuttingPathCombined);
                writer.WriteElementString("CombinedPathFileReverse", _cuttingPathCombinedReversed);

                // One repeated sibling element per path, in the order the files were created.
                foreach (string cutPath in _cutPaths)
                {
                    writer.WriteElementString("PathFiles", cutPath);
                }

                foreach (string cutPath in _cutPathsReversed)
                {
                    writer.WriteElementString("PathFilesReverse", cutPath);
                }

                foreach (string deviceConfiguration in _deviceConfigurations)
                {
                    writer.WriteElementString("DeviceConfiguration", deviceConfiguration);
                }

                writer.WriteEndElement();
            }

            combinedPathFileXml = sb.ToString();
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region helper

        /// <summary>
        /// Retrieves whether the cutImage is cutable.
        /// </summary>
        /// <param name="cutImage">ICutImage.</param>
        /// <returns>True if cutable.</returns>
        private static bool IsCutForImageEnabled(ICutImage cutImage)
        {
            // True if at least one channel has a cut color definition with CutEnabled set. An
            // image with no channels, or none with such a definition, is skipped throughout this
            // class.
            bool result = false;
            foreach (IChannel channel in cutImage.Channels)
            {
                if (channel.ColorDefinition is ICutColorDefinition)
                {
                    result |= (channel.ColorDefinition as ICutColorDefinition).CutEnabled;
                }
            }

            return result;
        }

        #endregion


        /// <summary>
        /// Box edges in the layout's coordinate space, converted to mm by ApplyCrop; Bottom and
        /// Right are far edges, not sizes.
        /// </summary>
        public struct ImageBox
        {
            public double Top;
            public double Left;
            public double Right;
            public double Bottom;
        }
    }
}
