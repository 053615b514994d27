/*
 * Checks the parameters of a TD strip and returns a list of error and information entries for
 * display. GetValidationResults runs the name, import folder and chart data checks in order, and
 * each check appends prebuilt warning objects to one shared list. The import folder check goes on
 * to the image, TPL, wedge and output folder checks only when the folder exists. Several checks
 * apply only when the device pool reports the selected measurement device as internal. A
 * file-listing information entry is added only when nothing else was reported, and any exception
 * replaces all results with a single error entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Tools;
using QUARORIO.Controls;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CP.Strips.StripsTD;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Strip.StripsTD
{
   public class StripsValidatorTD
   {
      /// <summary>
      /// Character class of characters rejected in strip names: &lt; &gt; : " / \ | ? *. Any match
      /// anywhere in the trimmed name fails the check.
      /// </summary>
      private const string FORBIDDEN_CHARACTERS_REGEX = @"[<>:""/\\|?*]+";

      private readonly IInterop _interop;

      /// <summary>
      /// Result list reused across calls: GetValidationResults clears and refills this same
      /// instance and returns it, so a list obtained from an earlier call changes on the next call.
      /// </summary>
      private IList<IWarningDescription> _warrningDescriptionList;

      private IWarningDescription _noStripNameWarning;

      private IWarningDescription _stripNameExistsWarning;

      private IWarningDescription _noStripNameForbbidenCharsWarning;

      private IWarningDescription _noTiffWarrning;

      private IWarningDescription _noPdfWarrning;

      private IWarningDescription _noProofControlDefinitionFileWarning;

      private IWarningDescription _proofControlDefinitionNotValidWarning;

      private IWarningDescription _noTplFileWarning;

      private IWarningDescription _noPermissionForOutputFolder;

      private IWarningDescription _noImportFolderWarning;

      /// <summary>
      /// Created without text; the exception message is written into it each time it is raised, so
      /// the text of the last failure stays on this shared object.
      /// </summary>
      private IWarningDescription _unexpectedError;

      /// <summary>
      /// Filled per call with the file names from the params, so its text reflects the most recent
      /// successful validation.
      /// </summary>
      private IWarningDescription _infoAboutFiles;

      private IWarningDescription _notCorrectSize;

      private IWarningDescription _noWedgeIDWarning;

      private IWarningDescription _deviceNotCorrectInXmlWarning;

      /// <summary>
      /// Created without text; the computed checksum is written into it when a wedge file fails to
      /// load.
      /// </summary>
      private IWarningDescription _checkSumNotCorrect;

      /// <summary>
      /// Created without text; the resolved templates folder path is written into it when the check
      /// fails.
      /// </summary>
      private IWarningDescription _tplDestinationFolderNotCorrect;

      private IWarningDescription _noChartDataEntryName;

      private IWarningDescription _noChartDataEntryManufacturer;

      /// <summary>
      /// Decides whether the strip's measurement device is internal, which turns on the TPL, wedge
      /// and chart-data checks and the four-file info message.
      /// </summary>
      private readonly IMeasurementDevicePool _devicePool;

      public StripsValidatorTD(IMeasurementDevicePool devicePool, IInterop interop)
      {
         // Must run before any validation, because it creates the list that GetValidationResults
         // clears.
         CreateWarnings();

         _devicePool = devicePool;
         _interop = interop;
      }

      /// <summary>
      /// If any of the conditions is not met appropriate warning message will be added 
      /// for each invalid field. 
      /// </summary>
      /// <param name="stripParamsSTD"></param>
      /// <returns>List of warnings.</returns>
      public IList<IWarningDescription> GetValidationResults(StripParamsTD stripParamsSTD)
      {
         try
         {
            // Clearing first keeps entries from a previous call from carrying over into this
            // result.
            _warrningDescriptionList.Clear();

            // The order sets the order of the output: name errors first, then import folder and
            // file errors, then chart data errors. A null StripName makes Trim throw, which ends
            // up in the catch below as an unexpected error.
            ValidateName(stripParamsSTD);
            ValidateImportFolder(stripParamsSTD);
            ValidateChardDataEntry(stripParamsSTD);
            // Runs last because it tests whether any earlier step produced an entry.
            AddInfoMessageIfNoErrors(stripParamsSTD);
         }
         catch (Exception exception)
         {
            // Entries gathered before the exception are dropped, so the caller sees exactly one
            // error entry.
            _warrningDescriptionList.Clear();
            _unexpectedError.Description = string.Format("Exception is thrown during validation with message: {0}", exception.Message);
            _unexpectedError.TooltipText = string.Format("Exception is thrown during validation with message: {0}", exception.Message);
            _warrningDescriptionList.Add(_unexpectedError);
         }

         return _warrningDescriptionList;
      }

      public bool IsImportFolderExist(string folderPath)
      {
         // Null or empty paths return false without touching the file system.
         return !string.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath);
      }

      private void AddInfoMessageIfNoErrors(StripParamsTD stripParamsSTD)
      {
         // Reached only when every check passed, so an error-free strip yields exactly one
         // Information entry. Example: an internal device with a.tif, a.pdf, a.tpl and w.xml gives
         // "Files in Import Control Folder are: a.tif, a.pdf, a.tpl and w.xml"; only the file name
         // part of each path is shown.
         if (_warrningDescriptionList.Count == 0)
         {
            if (IsInternalMeasurementDeviceStrip(stripParamsSTD))
            {
               _infoAboutFiles.Description = String.Format("Files in Import Control Folder are: {0}, {1}, {2} and {3}",
                  Path.GetFileName(stripParamsSTD.TiffFile), Path.GetFileName(stripParamsSTD.PdfFile),
                  Path.GetFileName(stripParamsSTD.TplFile), Path.GetFileName(stripParamsSTD.PCIWedgeFile));

               _infoAboutFiles.TooltipText = String.Format("Files in Import Control Folder are: {0}, {1}, {2} and {3}",
                  Path.GetFileName(stripParamsSTD.TiffFile), Path.GetFileName(stripParamsSTD.PdfFile),
                  Path.GetFileName(stripParamsSTD.TplFile), Path.GetFileName(stripParamsSTD.PCIWedgeFile));
            }
            else
            {
               _infoAboutFiles.Description = String.Format("Files in Import Control Folder are: {0} and {1}",
                  Path.GetFileName(stripParamsSTD.TiffFile), Path.GetFileName(stripParamsSTD.PdfFile));

               _infoAboutFiles.TooltipText = String.Format("Files in Import Control Folder are: {0} and {1}",
                  Path.GetFileName(stripParamsSTD.TiffFile), Path.GetFileName(stripParamsSTD.PdfFile));
            }

            _warrningDescriptionList.Add(_infoAboutFiles);
         }
      }

      /// <summary>
      /// If we are validating TD strip, measurement device should be internal CGATS one
      /// </summary>
      /// <param name="stripParamsSTD">Strip Params</param>
      /// <returns></returns>
      private bool IsInternalMeasurementDeviceStrip(StripParamsTD stripParamsSTD)
      {
         // Evaluated afresh by each caller, so every check uses the device ID on the params passed
         // in.
         return _devicePool.IsInternalMeasurementDevice(stripParamsSTD.MeasurementDeviceId);
      }

      private void ValidateImportFolder(StripParamsTD stripParamsSTD)
      {
         // A missing or empty folder path yields one warning and skips every file check below,
         // since those files are expected inside that folder.
         if (!IsImportFolderExist(stripParamsSTD.ImportFolder))
         {
            _warrningDescriptionList.Add(_noImportFolderWarning);

            return;
         }

         // These four checks run independently; each adds its own warnings, and none of them stops
         // the others.
         ValidateImages(stripParamsSTD);
         ValidateTpl(stripParamsSTD);
         ValidatePciWedge(stripParamsSTD);
         ValidateOutput(stripParamsSTD);
      }


      private void ValidateChardDataEntry(StripParamsTD stripParamsSTD)
      {
         // Only internal-device strips need a ChartData entry and a TPL destination; for other
         // devices this method adds nothing.
         if (IsInternalMeasurementDeviceStrip(stripParamsSTD))
         {
            // The destination only has to contain this path as a substring. Example: with a
            // templates folder of C:\Data\Templates, C:\Data\Templates\Custom passes and C:\Other
            // fails.
            string templatesFolder =
              Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Templates");

            //We need file destination when creating TD strip
            if (string.IsNullOrEmpty(stripParamsSTD.TplFileDestination) ||
                 !stripParamsSTD.TplFileDestination.Contains(templatesFolder))
            {
               _tplDestinationFolderNotCorrect.Description = string.Format(
                  "TPL destination folder must be in {0} folder or subfolder of it.", templatesFolder);
               _tplDestinationFolderNotCorrect.TooltipText = string.Format(
                  "TPL destination folder must be in {0} folder or subfolder of it.", templatesFolder);

               _warrningDescriptionList.Add(_tplDestinationFolderNotCorrect);
            }

            // Name and manufacturer are checked independently, so both can be reported together.
            if (string.IsNullOrEmpty(stripParamsSTD.ChartEntryName))
            {
               _warrningDescriptionList.Add(_noChartDataEntryName);
            }

            if (string.IsNullOrEmpty(stripParamsSTD.Manufacturer))
            {
               _warrningDescriptionList.Add(_noChartDataEntryManufacturer);
            }
         }
      }

      private void ValidateOutput(StripParamsTD stripParamsSTD)
      {
         try
         {
            // Tests write permission by creating the Output subfolder and deleting it at once; an
            // Output folder that already exists is left as it is and not tested.
            var outputPath = Path.Combine(stripParamsSTD.ImportFolder, "Output");

            if (!Directory.Exists(outputPath))
            {
               Directory.CreateDirectory(outputPath);
               Directory.Delete(outputPath);
            }
         }
         catch
         {
            // Any failure of the create or the delete, whatever the cause, is reported as a
            // permission problem.
            _warrningDescriptionList.Add(_noPermissionForOutputFolder);
         }
      }

      private void ValidateSizes(StripParamsTD stripParamsSTD)
      {
         // Reached only when both the PDF and TIFF paths are non-empty, because ValidateImages
         // returns earlier otherwise.
         if (!IsSizeCorrect(stripParamsSTD.TiffFile, stripParamsSTD.PdfFile))
         {
            _warrningDescriptionList.Add(_notCorrectSize);
         }
      }

      private bool IsSizeCorrect(string tiffPath, string pdfPath)
      {
         // First reads the TIFF size through the image COM wrapper, with complete info and no
         // raster info; an unreadable or invalid TIFF counts as a size mismatch.
         var imageInfo = new ImageCOMInfo(_interop);
         imageInfo.InParams.CompleteInfo = true;
         imageInfo.InParams.RasterInfo = false;
         if (!imageInfo.GetFileInfo(tiffPath, true))
         {
            return false;
         }

         if (!imageInfo.OutParams.IsValid)
         {
            return false;
         }

         // Inch values are converted to millimetres at 25.4 per inch, so 8.5 in becomes 215.9 mm;
         // values in other units are kept as reported.
         double widthCmp = imageInfo.OutParams.Width;
         double heightCmp = imageInfo.OutParams.Height;
         if (imageInfo.OutParams.WidthUnit == LengthUnit.inch)
            widthCmp *= 25.4;
         if (imageInfo.OutParams.HeightUnit == LengthUnit.inch)
            heightCmp *= 25.4;

         string parameters = string.Empty;
         string retParams = string.Empty;
         XmlDocument imageInfoDoc = new XmlDocument();

         // The PDF is queried separately through the interop ImageGetParams call, which takes and
         // returns XML; namespaces are ignored when the reply is parsed.
         var inParams = new ImageCOMInfo.InputParams {FilePathName = pdfPath};
         parameters = inParams.SaveToXML();
         _interop.HFTools.ImageGetParams(parameters, out retParams);
         imageInfoDoc = XmlUtil.GetXmlDocumentFromStringIgnoreNS(retParams);

         // If the reply has no page size unit, the PDF size is not compared and the method returns
         // true.
         if (imageInfoDoc.SelectSingleNode("/ImageInfo/page/size/usedUnit") != null)
         {
            var unit = (LengthUnit) Enum.Parse(typeof(LengthUnit),
                     imageInfoDoc.SelectSingleNode("/ImageInfo/page/size/usedUnit")
                        .InnerText);

            // Invariant parsing reads a "." decimal separator the same way under any UI culture. A
            // missing width or height node throws, and GetValidationResults reports that as an
            // unexpected error.
            double width = double.Parse(imageInfoDoc.SelectSingleNode("/ImageInfo/page/size/width").InnerText,
               NumberFormatInfo.InvariantInfo);
            double height = double.Parse(imageInfoDoc.SelectSingleNode("/ImageInfo/page/size/height").InnerText,
               NumberFormatInfo.InvariantInfo);

            if (unit == LengthUnit.inch)
            {
               width *= 25.4;
               height *= 25.4;
            }

            // Width and height are compared separately, each with 1 passed to Comparer.IsNotEqual;
            // a difference in either one reports the sizes as not matching.
            if (Comparer.IsNotEqual(width, widthCmp, 1) || Comparer.IsNotEqual(height, heightCmp, 1))
            {
               return false;
            }
         }

         return true;
      }

      private void ValidatePciWedge(StripParamsTD stripParamsSTD)
      {
         // Wedge checks apply only to internal-device strips; the first check that fails adds its
         // warning and ends the method.
         if (IsInternalMeasurementDeviceStrip(stripParamsSTD))
         {
            if (string.IsNullOrEmpty(stripParamsSTD.PCIWedgeFile))
            {
               _warrningDescriptionList.Add(_noProofControlDefinitionFileWarning);
               return;
            }

            StripProofControlWrapper pciStrip = new StripProofControlWrapper();
            string errorString;
            if (!pciStrip.LoadWedge(stripParamsSTD.PCIWedgeFile, out errorString))
            {
               // When loading fails, a read checksum that differs from the computed one selects
               // the checksum message, which shows the computed value; any other load failure gets
               // the generic invalid-file message.
               if (pciStrip.ReadChecksum != pciStrip.TmpChecksum)
               {
                  _checkSumNotCorrect.Description =
                     string.Format("PCI wedge file has checksum that is not correct. Correct checksum is: {0}",
                        pciStrip.TmpChecksum);
                  _checkSumNotCorrect.TooltipText =
                     string.Format("PCI wedge file has checksum that is not correct. Correct checksum is: {0}",
                        pciStrip.TmpChecksum);

                  _warrningDescriptionList.Add(_checkSumNotCorrect);
               }
               else
               {
                  _warrningDescriptionList.Add(_proofControlDefinitionNotValidWarning);
               }

               return;
            }

            //Check if Device is the same as Device selected in Strip Parameters
            if (pciStrip.MeasureDeviceGUID != stripParamsSTD.MeasurementDeviceId)
            {
               _warrningDescriptionList.Add(_deviceNotCorrectInXmlWarning);

               return;
            }

            // An empty GUID counts as a missing wedge ID.
            if (pciStrip.WedgeID == Guid.Empty)
            {
               _warrningDescriptionList.Add(_noWedgeIDWarning);
            }
         }
      }

      private void ValidateTpl(StripParamsTD stripParamsSTD)
      {
         // The TPL file is required only for internal-device strips; a path that is present is not
         // checked any further here.
         if (IsInternalMeasurementDeviceStrip(stripParamsSTD) && string.IsNullOrEmpty(stripParamsSTD.TplFile))
         {
            _warrningDescriptionList.Add(_noTplFileWarning);
         }
      }

      private void ValidateName(StripParamsTD stripParamsSTD)
      {
         // A whitespace-only name counts as empty, and the forbidden-character check is skipped in
         // that case.
         if (string.IsNullOrEmpty(stripParamsSTD.StripName.Trim()))
         {
            _warrningDescriptionList.Add(_noStripNameWarning);

            return;
         }

         // Example: "Strip A/B" fails because of the "/", while "Strip_A-B" passes.
         Regex forbiddenCharsRegex = new Regex(FORBIDDEN_CHARACTERS_REGEX);
         if (forbiddenCharsRegex.IsMatch(stripParamsSTD.StripName.Trim()))
         {
            _warrningDescriptionList.Add(_noStripNameForbbidenCharsWarning);
         }
      }

      private void ValidateImages(StripParamsTD stripParamsSTD)
      {
         // The PDF is checked before the TIFF, and the first missing file ends the method, so at
         // most one of the two warnings appears.
         if (string.IsNullOrEmpty(stripParamsSTD.PdfFile))
         {
            _warrningDescriptionList.Add(_noPdfWarrning);

            return;
         }

         if (string.IsNullOrEmpty(stripParamsSTD.TiffFile))
         {
            _warrningDescriptionList.Add(_noTiffWarrning);

            return;
         }

         ValidateSizes(stripParamsSTD);
      }

      private void CreateWarnings()
      {
         // Each warning object is created once here and reused for every validation; afterwards
         // only the list changes, along with the few objects whose text is set when they are
         // raised.
         _warrningDescriptionList = new List<IWarningDescription>();

         // ERROR WARNINGS
         _noStripNameWarning = new QuarorioWarningDescription
         {
            Description = "Please enter Strip name.",
            TooltipText = "Please enter Strip name.",
            Type = WarningType.Error
         };
         _stripNameExistsWarning = new QuarorioWarningDescription
         {
            Description = "Strip name already used.",
            TooltipText = "Strip name already used.",
            Type = WarningType.Error
         };
         _noStripNameForbbidenCharsWarning = new QuarorioWarningDescription
         {
            Description = "Name contains forbidden characters.",
            TooltipText = "Name contains forbidden characters.",
            Type = WarningType.Error
         };
         _noTiffWarrning = new QuarorioWarningDescription
         {
            Description = "Tiff image is not provided in Import Control Folder.",
            TooltipText = "Tiff image is not provided in Import Control Folder.",
            Type = WarningType.Error
         };
         _noPdfWarrning = new QuarorioWarningDescription
         {
            Description = "PDF image is not provided in Import Control Folder.",
            TooltipText = "PDF image is not provided in Import Control Folder.",
            Type = WarningType.Error
         };
         _noProofControlDefinitionFileWarning = new QuarorioWarningDescription
         {
            Description = "PCI wedge file is not provided in Import Control Folder.",
            TooltipText = "PCI wedge file is not provided in Import Control Folder.",
            Type = WarningType.Error
         };
         _proofControlDefinitionNotValidWarning = new QuarorioWarningDescription
         {
            Description = "PCI wedge file is not valid.",
            TooltipText = "PCI wedge file is not valid.",
            Type = WarningType.Error
         };
         _noTplFileWarning = new QuarorioWarningDescription
         {
            Description = "TPL file is not provided in Import Control Folder.",
            TooltipText = "TPL file is not provided in Import Control Folder.",
            Type = WarningType.Error
         };
         _noPermissionForOutputFolder = new QuarorioWarningDescription
         {
            Description = "No permission to create Output folder.",
            TooltipText = "No permission to create Output folder.",
            Type = WarningType.Error
         };
         _noImportFolderWarning = new QuarorioWarningDescription
         {
            Description = "Import Folder not provided.",
            TooltipText = "Import Folder not provided.",
            Type = WarningType.Error
         };
         // An Information entry, not an Error, with no text until AddInfoMessageIfNoErrors fills
         // it.
         _infoAboutFiles = new QuarorioWarningDescription
         {
            Type = WarningType.Information
         };
         _notCorrectSize = new QuarorioWarningDescription
         {
            Description = "Size of Tiff and PDF not same.",
            TooltipText = "Size of Tiff and PDF not same.",
            Type = WarningType.Error
         };
         _noWedgeIDWarning = new QuarorioWarningDescription
         {
            Description = "No Wedge ID in Xml.",
            TooltipText = "No Wedge ID in Xml.",
            Type = WarningType.Error
         };
         _deviceNotCorrectInXmlWarning = new QuarorioWarningDescription
         {
            Description = "Device ID in PCI wedge file is not same as selected Device ID.",
            TooltipText = "Device ID in PCI wedge file is not same as selected Device ID.",
            Type = WarningType.Error
         };
         // These three get their text when they are raised, because the text includes values known
         // only at that point.
         _checkSumNotCorrect = new QuarorioWarningDescription
         {
            Type = WarningType.Error
         };

         _unexpectedError = new QuarorioWarningDescription
         {
            Type = WarningType.Error
         };

         _tplDestinationFolderNotCorrect = new QuarorioWarningDescription
         {
            Type = WarningType.Error
         };

         _noChartDataEntryName = new QuarorioWarningDescription
         {
            Description = "Please enter ChartData.xml entry Name",
            TooltipText = "Please enter ChartData.xml entry Name",
            Type = WarningType.Error
         };

         _noChartDataEntryManufacturer = new QuarorioWarningDescription
         {
            Description = "Please enter ChartData.xml entry Manufacturer",
            TooltipText = "Please enter ChartData.xml entry Manufacturer",
            Type = WarningType.Error
         };
      }
   }
}
