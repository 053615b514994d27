/*
 * Helps build and maintain dot-proof strips. It exports the strip PDF through a save dialog,
 * imports screening images (converting LEN files to TIFF first and keeping their raster angle and
 * size), prepares unrotated and 90-degree TIFF copies per colour, and records descreening angle
 * and size in strips.xml. ImportStripScreenigFiles converts the inputs, reads their descriptions,
 * and then overlays the conversion's raster data by index, which relies on one output per input in
 * the same order. WriteStripDescreeningInfo looks up the strip's K0 and K90 file names for each
 * colour in the strip pool XML, then updates or appends matching File nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CPInterop.Rip;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Utilities;
using QUARORIO.CP.Preview;
using QUARORIO.CP.Tools;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util.Interfaces;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Strips
{
   public class DotProofStripCreationHelper
   {
      private readonly ICPSystem _cpSystem;
      public DotProofStripCreationHelper(ICPSystem cpSystem)
      {
         _cpSystem = cpSystem;
      }

      public bool ExportStripPdfFile(string pdfFileLocation, ref DialogResult dialogResult)
      {
         // Returns false without showing a dialog when the PDF does not exist, leaving
         // dialogResult as OK. If the user cancels, it returns true and dialogResult carries the
         // cancel, so callers need to check both.
         bool success = true;
         dialogResult = DialogResult.OK;

         FileInfo originalFile = new FileInfo(pdfFileLocation);
         
         if (originalFile.Exists)
         {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = Resources.DPStripDialog_ExportFilesDialogTitle;
            saveDialog.FileName = originalFile.Name;
            dialogResult = saveDialog.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
               // Overwrites any file at the chosen path; success means the copy reports that it
               // exists afterwards.
               success = originalFile.CopyTo(saveDialog.FileName, overwrite: true).Exists;
            }
         }
         else
         {
            success = false;
         }

         return success;
      }

      public List<SourceImageDescription> ImportStripScreenigFiles(string[] inputFileNames)
      {
         // Convert input files to tiff one bit 1 channel
         ImageCOMInfo.OutputParams[] preProcessTiffInfo = null;
         // Both arrays have one slot per input, so index i refers to the same file across the
         // inputs, the processed names and the pre-process info.
         string[] processedInput = ConvertInputFromLen2Tiff(inputFileNames, out preProcessTiffInfo);

         List<SourceImageDescription> result = GetSourceImageDescritions(processedInput);

         if (null != preProcessTiffInfo)
         {
            int index = 0;
            foreach (SourceImageDescription description in result)
            {
               // Only converted LEN inputs carry raster info. For those, the angle is copied and
               // the size is converted from the conversion's unit into the description's unit,
               // which GetSourceImageDescritions has already set to the default screen unit.
               if (null != preProcessTiffInfo[index])
               {
                  description.RasterAngle = preProcessTiffInfo[index].RasterAngle;
                  description.RasterSize = UnitConverter.Convert(preProcessTiffInfo[index].RasterSize, preProcessTiffInfo[index].RasterSizeUnit, description.RasterSizeUnit);
               }
               index++;
            }
         }

         return result;
      }

      private string[] ConvertInputFromLen2Tiff(string[] inputFileNames, out ImageCOMInfo.OutputParams[] fileParams)
      {
         string[] returnVal = new string[inputFileNames.Length];

         fileParams = new ImageCOMInfo.OutputParams[inputFileNames.Length];

         OneBit2TiffImageConverter converter = new OneBit2TiffImageConverter(_cpSystem);

         // Create temp dir
         string cpPath = string.Empty;
        // The temp folder sits under the CP path read from the info table. It is wiped if present,
        // with delete failures ignored, and then recreated.
        _cpSystem.SystemPools.InfoTablePool.ReadInfo("CPPathVariable", "*FileSystem*", out cpPath);

         string strWorkingDir = Path.Combine(cpPath, @"QUARORIO_Temp\Len2TiffTemp");

         if (Directory.Exists(strWorkingDir))
         {
            try
            {
            Directory.Delete(strWorkingDir, true);
            }
            catch (Exception)
            {
            }
         }

         DirectoryInfo tempDirInfo = Directory.CreateDirectory(strWorkingDir);
         bool bCreated = tempDirInfo.Exists;

         // Non-LEN files pass through unchanged with null info. On the first failed conversion the
         // loop stops, leaving that entry and all later entries of both arrays null.
         for (int i = 0; i < inputFileNames.Length; i++)
         {
            // Convert if needed
            if (IsLenFile(inputFileNames[i]))
            {
               string convertedFile = string.Empty;
               ImageCOMInfo.OutputParams printTiffInfo = null;
               // Converts without rotation into the temp folder; the converter returns the new
               // path and the output TIFF's parameters.
               QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = converter.ConvertOneBit2Tiff(inputFileNames[i], strWorkingDir, out convertedFile, out printTiffInfo, QUARORIO.BasicTypes.Types.RotationOption.rot0);
               if (result.IsError || string.IsNullOrEmpty(convertedFile))
               {
                  break;
               }

               returnVal[i] = convertedFile;
               fileParams[i] = printTiffInfo;
            }
            else
            {
               returnVal[i] = inputFileNames[i];
               fileParams[i] = null;
            }
         }
         
         return returnVal;
      }

      private bool IsLenFile(string inputFileName)
      {
         // Requests complete and raster info; a file the wrapper cannot read counts as not LEN.
         ImageCOMInfo fileInformation = new ImageCOMInfo(_cpSystem.Interop);
         fileInformation.InParams.CompleteInfo = true;
         fileInformation.InParams.RasterInfo = true;

         // Only check if file is LEN not if it is one bit 1 chennel since it's not important
         if (fileInformation.GetFileInfo(inputFileName) && fileInformation.OutParams.FileTypeEnum == FileType.FileLen)
         {
            return true;
         }

         return false;
      }

      private List<SourceImageDescription> GetSourceImageDescritions(string[] inputFileNames)
      {
         List<SourceImageDescription> returnVal = new List<SourceImageDescription>();

         if (inputFileNames.Length > 0)
         {
            ImageGetParams imageParams = new ImageGetParams(_cpSystem.Interop);

            foreach (string fileName in inputFileNames)
            {
               // Builds one description per name, in input order. A null result becomes an empty
               // description, so the list length always equals the input length.
               SourceImageDescription description = imageParams.DoImageGetParams(fileName,
                                                                                 true,
                                                                                 true,
                                                                                 true);
               if (null == description)
               {
                  description = new SourceImageDescription();
               }

               // Check Input raster size units and convert if needed
               if (description.RasterSizeUnit != _cpSystem.SystemDefaults.DefaultScreenUnit)
               {
                  // Converts the raster size into the system's default screen unit, so all
                  // returned descriptions share one unit.
                  double convertedDoubleVal = UnitConverter.Convert(description.RasterSize, description.RasterSizeUnit, _cpSystem.SystemDefaults.DefaultScreenUnit);
                  description.RasterSizeUnit = _cpSystem.SystemDefaults.DefaultScreenUnit;
                  description.RasterSize = convertedDoubleVal;
               }

               returnVal.Add(description);
            }
         }

         return returnVal;
      }

      public string[] PrepareInputTempFiles(Dictionary<Guid, SourceImageDescription> inputImages, Dictionary<Guid, string> imageToColorMap)
      {
         // Two slots per image, the K0 copy followed by the K90 conversion. Slots for skipped
         // images stay null at the end of the array, because the index advances only for processed
         // images.
         string[] outpuTempFiles = new string[inputImages.Count * 2];

         // Delete old and prepare new Input Strip Ripper Output Location
         PSandPDFtoTIFFPreviewPreprocess previewPreprocess = PSandPDFtoTIFFPreviewPreprocess.CreateForCP(_cpSystem);
         // The output location comes from the preview preprocess and goes through its recreate
         // step before any file is written.
         string inputTempLocation = previewPreprocess.GetStripRipOutputLocation();
         previewPreprocess.CheckAndRecreateStripRipOutputLocation(inputTempLocation);

         OneBit2TiffImageConverter converter = new OneBit2TiffImageConverter(_cpSystem);

         int outpuTempFilesIndex = 0;
         foreach (KeyValuePair<Guid, SourceImageDescription> item in inputImages)
         {
            // We only process one channel image and not cmyk 4 channel Tiff
            if (item.Value.FileInfoList.Count == 1)
            {
               FileInfo inputFile = new FileInfo(item.Value.FileInfoList[0].FilePathName);

               if (inputFile.Exists)
               {
                  // The map needs an entry for every image key; a missing key makes the dictionary
                  // indexer throw KeyNotFoundException.
                  string colorToAdd = imageToColorMap[item.Key];

                  // Create k0 image
                  // Rename task
                  string currentInputName = inputFile.Name.Remove(inputFile.Name.IndexOf(inputFile.Extension), inputFile.Extension.Length);
                  string inputNameWithoutChannelCode = ClearOldChannelNameFromFileName(currentInputName);

                  // Appending color depending on selected color
                  if (!inputNameWithoutChannelCode.EndsWith("_"))
                  {
                     inputNameWithoutChannelCode += "_";
                  }

                  if (!string.IsNullOrEmpty(colorToAdd))
                  {
                     inputNameWithoutChannelCode = inputNameWithoutChannelCode + colorToAdd + "_";
                  }

                  inputNameWithoutChannelCode += "k0.tif";
                  
                  string fileToSave = Path.Combine(inputTempLocation, inputNameWithoutChannelCode);

                  string firstProcessedLocation = string.Empty;
                  ImageCOMInfo.OutputParams firstTiffParams = null;
                  // A failed 90-degree conversion stops processing of this image and all later
                  // ones, and the slots filled so far are returned.
                  if (!converter.ConvertOneBit2Tiff(inputFile.FullName, inputTempLocation, out firstProcessedLocation, out firstTiffParams, RotationOption.rot90).Succeeded)
                  {
                     break;
                  }

                  // move it to output directory
                  FileInfo firstProcessedFile = new FileInfo(firstProcessedLocation);

                  // append to orginal stripName
                  string inputNameWithoutChannelCodeFirst = ClearOldChannelNameFromFileName(currentInputName);

                  // Appending color depending on selected color
                  if (!inputNameWithoutChannelCodeFirst.EndsWith("_"))
                  {
                     inputNameWithoutChannelCodeFirst += "_";
                  }

                  if (!string.IsNullOrEmpty(colorToAdd))
                  {
                     inputNameWithoutChannelCodeFirst = inputNameWithoutChannelCodeFirst + colorToAdd + "_";
                  }

                  inputNameWithoutChannelCodeFirst += "k90.tif";
                  
                  // Renames the converted file to the k90 name next to the k0 copy; MoveTo throws
                  // if a file with that name already exists.
                  firstProcessedFile.MoveTo(Path.Combine(inputTempLocation, inputNameWithoutChannelCodeFirst));

                  

                  // CopyTo without overwrite throws if the k0 name already exists in the location.
                  FileInfo secondFile = inputFile.CopyTo(fileToSave);

                  outpuTempFiles[outpuTempFilesIndex] = secondFile.FullName;
                  outpuTempFilesIndex++;
                  outpuTempFiles[outpuTempFilesIndex] = firstProcessedFile.FullName;
                  outpuTempFilesIndex++;
               }
            }
         }

         return outpuTempFiles;
      }

      private string ClearOldChannelNameFromFileName(string inputFileName)
      {
         // Case-sensitive removals of the capitalised and lower-case spellings only, so
         // "Proof_Cyan" becomes "Proof_" while "CYAN" is kept. Every occurrence is removed,
         // including ones inside other words, such as "Blackboard" becoming "board".
         inputFileName = inputFileName.Replace("Cyan", String.Empty);
         inputFileName = inputFileName.Replace("Magenta", String.Empty);
         inputFileName = inputFileName.Replace("Yellow", String.Empty);
         inputFileName = inputFileName.Replace("Black", String.Empty);

         inputFileName = inputFileName.Replace("cyan", String.Empty);
         inputFileName = inputFileName.Replace("magenta", String.Empty);
         inputFileName = inputFileName.Replace("yellow", String.Empty);
         inputFileName = inputFileName.Replace("black", String.Empty);

         return inputFileName;
      }

      public IQuarorioResult WriteStripDescreeningInfo(Guid stripId, Dictionary<Guid, SourceImageDescription> inputImages, Dictionary<Guid, string> imageToColorMap)
      {
         // Open strips.xml;
        var subFolder = PathType.Absolute;
        string customStripsPath = string.Empty;
        // Resolves the strips.xml location from the FileSystem alias; subFolder is needed only as
        // an in/out argument of the translation.
        _cpSystem.PathTranslator.TranslateToAbsolutePath(@"*FileSystem*\Strips\strips.xml",
                                                       ref customStripsPath, ref subFolder);
        
        if (!File.Exists(customStripsPath))
        {
            // A missing file is created with an empty Strips root, so the Load and the /Strips
            // lookup below work.
            CreateDefaultStipsXml(customStripsPath);
        }
        
        var doc = new XmlDocument();
        doc.Load(customStripsPath);
        var fileNodeList = doc.SelectNodes("/Strips/File");

         // Add irms descreaning info
         foreach (KeyValuePair<Guid, SourceImageDescription> item in inputImages)
         {
            bool bFileFound = false;
            // The angle is rounded to two decimals. The size is converted from lines per inch to
            // lines per cm when its unit is lpi, so 150 lpi becomes 59.06; sizes in other units
            // are written as they are.
            string descreaningAngle = Math.Round(item.Value.RasterAngle, 2).ToString();
            double descreaningSizeInCm = item.Value.RasterSize;

            if (item.Value.RasterSizeUnit == ScreenSizeUnit.lpi)
            {
               descreaningSizeInCm = descreaningSizeInCm / 2.54;
            }

            string descreaningSize = Math.Round(descreaningSizeInCm, 2).ToString();

            // Find file in strip.xml file
            // For now, if the same file exists we update our value with the new descreaning size and angle
            string colorValue = imageToColorMap[item.Key];

            // Colour names from the map are translated to the channel identifiers used in the
            // strip XML; any other value is looked up unchanged.
            switch(colorValue)
            {
               case "Cyan":
                  colorValue = "ch_cyan";
                  break;
               case "Yellow":
                  colorValue = "ch_yellow";
                  break;
               case "Magenta":
                  colorValue = "ch_magenta";
                  break;
               case "Black":
                  colorValue = "ch_black";
                  break;
               default:
                  break;
            }

            // Handles both the K0 and the K90 file name for that colour; empty names, where no
            // matching node exists, are skipped.
            foreach (string fileName in GetStripInputFilePaths(stripId, colorValue))
            {
               if (!string.IsNullOrEmpty(fileName))
               {
                  string name = new FileInfo(fileName).Name;

                  foreach (XmlNode fileNode in fileNodeList)
                  {
                     // Names are compared case-insensitively, and every matching node is updated,
                     // not just the first.
                     if (fileNode.SelectSingleNode(@"Name").InnerText.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                     {
                        bFileFound = true;
                        fileNode.SelectSingleNode(@"DescreeningAngle").InnerText = descreaningAngle;
                        fileNode.SelectSingleNode(@"DescreeningSize").InnerText = descreaningSize;
                     }
                  }

                  // Write new nodes if the file was not found
                  if (false == bFileFound)
                  {
                     XmlNode stripsNode = doc.SelectSingleNode("/Strips");

                     if (stripsNode != null)
                     {
                        // New entries use the \strips subfolder and carry the same angle and size
                        // text.
                        XmlNode fileNode = XmlTool.CreateXmlNodeAlways(stripsNode, @"File");

                        XmlTool.WriteXmlNodeAlways(fileNode, @"Name", name);
                        XmlTool.WriteXmlNodeAlways(fileNode, @"SubFolder", @"\strips");
                        XmlTool.WriteXmlNodeAlways(fileNode, @"DescreeningAngle", descreaningAngle);
                        XmlTool.WriteXmlNodeAlways(fileNode, @"DescreeningSize", descreaningSize);
                     }
                  }
               }
            }
         }

         // The document is saved once after all images, so an exception partway through leaves the
         // file on disk unchanged.
         doc.Save(customStripsPath);

         return QuarorioResultFactory.GetSuccess();
      }

      private string[] GetStripInputFilePaths(Guid stripId, string colorValue)
      {
         // The result is [K0 path, K90 path], each empty when no File node of that colour exists;
         // if several nodes match, the last one wins.
         string[] returnVal = new string[2];

         // The strip is read from the strip pool, and its stored XML holds the K0 and K90 file
         // lists.
         StripCacheItem strip = ((IMainPools)_cpSystem.SystemPools).StripPool.GetStripInfo(stripId);
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(strip.Xml);

         XmlNodeList nodeList = doc.SelectNodes("/Strip/Params/FileList/K0/File");

         string pathK0 = string.Empty;
         foreach (XmlNode node in nodeList)
         {
            if (node.SelectSingleNode("color").InnerText.Equals(colorValue, StringComparison.InvariantCultureIgnoreCase))
            {
               pathK0 = node.SelectSingleNode("filepathname").InnerText;
            }
         }

         nodeList = doc.SelectNodes("/Strip/Params/FileList/K90/File");

         string pathK90 = string.Empty;
         foreach (XmlNode node in nodeList)
         {
            if (node.SelectSingleNode("color").InnerText.Equals(colorValue, StringComparison.InvariantCultureIgnoreCase))
            {
               pathK90 = node.SelectSingleNode("filepathname").InnerText;
            }
         }

         returnVal[0] = pathK0;
         returnVal[1] = pathK90;

         return returnVal;
      }

      private bool CreateDefaultStipsXml(string filePath)
      {
         // Writes a document with nothing but an empty Strips root element, then reloads the text
         // through XmlDocument to save it to disk.
         XmlTextWriterString stripsXmlDoc = new XmlTextWriterString();

         // Stips Node
         stripsXmlDoc.WriteStartDocument();
         stripsXmlDoc.WriteStartElement("Strips");
         stripsXmlDoc.WriteEndElement();
         stripsXmlDoc.WriteEndDocument();

         // Add all nodes to document
         XmlDocument newXmlStripsDoc = new XmlDocument();
         newXmlStripsDoc.LoadXml(stripsXmlDoc.GetXml());
         newXmlStripsDoc.Save(filePath);

         return true;
      }
   }
}
