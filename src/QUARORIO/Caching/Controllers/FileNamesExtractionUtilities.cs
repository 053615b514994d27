using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.Controllers
{
	/// <summary>
	/// Helper class, that can run getting some duties from ImageFileGroup
	/// </summary>
	internal static class FileNamesExtractionUtilities
	{
		#region services

		/// <summary>
		///  parse ImageFileGroup taking pre-set list of FilePathNames
		/// </summary>
		/// <param name="imageFileGroup">file group to read the file names from</param>
		/// <param name="fileNameList">list of FilePathNames strings to be filled</param>
		/// <returns>true at success</returns>
		internal static bool ExtractFileNames(ImageFileGroup imageFileGroup, ref List<string> fileNameList)
		{
			// Walks the "filelist" siblings under "page" and stops at the first sibling with
			// another name, so only a run of adjacent filelist nodes is read. Names are appended
			// to the list, which is never cleared here.
			for (XmlNode nameNode = XmlTool.GetXmlNode(
				XmlUtil.GetXmlDocumentFromString(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml).DocumentElement,
				"page/filelist"); nameNode != null && nameNode.Name == "filelist"; nameNode = nameNode.NextSibling)
			{
				string fullPathFileName = XmlTool.ReadXmlNode(nameNode, "filepathname");
				fileNameList.Add(fullPathFileName);
			}
			// Always returns true; a bad XML string or a missing node throws instead of returning
			// false.
			return true;
		}

		/// <summary>
		/// creates list of new FileInfo objects corresponded with fileNameList obtained before
		/// </summary>
		/// <param name="imageFileGroup">file group to make description for</param>
		/// <param name="combinedRootImage">image whose file info list is rebuilt</param>
		/// <param name="fileNameList">list of FilePathNames becoming a step of normal FileInfoList</param>
		/// <returns>true at success</returns>
		internal static bool CorrectFileInfoList(ImageFileGroup imageFileGroup, IImage combinedRootImage, ref List<string> fileNameList)
		{
			// Rebuilds the list from scratch so its length and order match fileNameList exactly,
			// entry i taking name i.
			combinedRootImage.SourceImageDescription.FileInfoList.Clear();
			for (int i = 0; i < fileNameList.Count; i++)
			{
				JobElements.SourceImageDescription.FileInfo newFileInfo = new JobElements.SourceImageDescription.FileInfo();
				combinedRootImage.SourceImageDescription.FileInfoList.Add(newFileInfo);
			}
			for (int i = 0; i < fileNameList.Count; i++)
			{
				combinedRootImage.SourceImageDescription.FileInfoList[i].FilePathName = fileNameList[i];
			}
			return true;
		}

		/// <summary>
		/// Builds a shared display name: "n.n." for no files, the bare name for one file, otherwise
		/// the common prefix of the first two names plus "...".
		/// </summary>
		internal static bool SetNameForRootImage(List<string> fileNameList, ref IImage combinedImage)
		{
			combinedImage.Name = "n.n.";
			if (fileNameList.Count < 1)
			{
				return true;
			}

			combinedImage.Name = Path.GetFileNameWithoutExtension(fileNameList[0]);
			if (fileNameList.Count < 2)
			{
				return true;
			}

			// else
			for (int i = 1; i < fileNameList.Count; i++)
			{
				// This joined "a|b|c" name is kept only when cutIndex stays -1, which can happen
				// only if the first name is empty.
				combinedImage.Name = combinedImage.Name + "|" + Path.GetFileNameWithoutExtension(fileNameList[i]);
			}
			// Define the sames begin
			int cutIndex = -1;
			// cutIndex counts matching characters from the start and ends at the first mismatch.
			// Example: "scan_01" and "scan_02" give cutIndex 6, so the name is "scan_0...". Only
			// the first two names are compared.
			for (int i = 0; i < Path.GetFileNameWithoutExtension(fileNameList[0]).Length; i++)
			{
				// When the first name is a full prefix of the second, the loop ends without a
				// break and cutIndex is length-1, which drops the last matching character.
				++cutIndex;
				// Cut over length
				if (Path.GetFileNameWithoutExtension(fileNameList[0]).Length <= i || Path.GetFileNameWithoutExtension(fileNameList[1]).Length <= i ||
					// Cut over difference
					Path.GetFileNameWithoutExtension(fileNameList[0])[i] != Path.GetFileNameWithoutExtension(fileNameList[1])[i])
				{
					break;
				}
			}
			// if something similar
			if (cutIndex != -1)
			{
				// A cutIndex of 0, from a mismatch at the first character, yields just "...".
				combinedImage.Name = Path.GetFileNameWithoutExtension(fileNameList[0]).Remove(cutIndex);
				combinedImage.Name += "...";
			}
			return true;
		}

		#endregion services
	}
}
