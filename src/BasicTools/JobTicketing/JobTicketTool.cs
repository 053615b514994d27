/*
 * Collects the files that a job ticket XML file refers to. It returns image file names and, when
 * profile cleanup is switched on, the color profile path, with relative paths resolved against the
 * ticket's folder. Rooted profile paths are also appended to the caller's generatePostActionEntry
 * list. Any failure gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CPTypes.ImageTypes;

namespace BasicTools.JobTicketing
{
	public class JobTicketTool
	{
		/// <summary>
		/// Reads the filenames referred from JT
		/// </summary>
		/// <returns>list of filenames</returns>
		public static List<string> GetProofFileReferences(string file, List<string> generatePostActionEntry)
		{
			if (string.IsNullOrEmpty(file)) return new List<string>();

			string extension = Path.GetExtension(file);
			// Only proof or XML extensions go on to be read.
			if (extension != FileExtension.Proof && extension != FileExtension.XML) return new List<string>();
			if (!File.Exists(file)) return new List<string>();
			
			try
			{
				var proofFileReferences = string.Empty;
				bool isFistLine = true;

				using (StreamReader sr = File.OpenText(file))
				{
					string line = string.Empty;

					while ((line = sr.ReadLine()) != null)
					{
						// The first line, after leading whitespace, must start with '<'. Otherwise
						// the file is taken as non-XML and an empty list is returned.
						if (isFistLine)
						{
							isFistLine = false;
							line = line.TrimStart();
							if (line.Length == 0 || line[0] != '<')
							{
								return new List<string>();
							}
						}
						// Lines are joined with no separator, so line breaks inside text values
						// are lost.
						proofFileReferences += line;
					}
				}

				var xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(proofFileReferences);

				// The XPath starts at the document root, so the root element must be JobTicket.
				var fileNamesNode = xmlDoc.SelectNodes("JobTicket/Images/Image/Files/File/FileName");
				var filenames = new List<string>();
				string jtFolder = Path.GetDirectoryName(file);

				for (int i = 0; i < fileNamesNode.Count; i++)
				{
					var refratedImage = fileNamesNode.Item(i).InnerText;

					// A relative name such as "img.tif" next to "D:\jobs\t.xml" becomes
					// "D:\jobs\img.tif".
					if (!Path.IsPathRooted(refratedImage))
					{
						refratedImage = Path.Combine(jtFolder, refratedImage);
					}
					
					filenames.Add(refratedImage);
				}

				var cleanUpProfileFile = xmlDoc.SelectSingleNode("JobTicket/ProcessDefinition/ColorManagement/CleanUpProfileFile");
				// The flag comparison ignores case, so "True" and "TRUE" both enable it.
				if (cleanUpProfileFile != null && cleanUpProfileFile.InnerText.ToLower() == "true")
				{
					var cleanUpProfileFileName = xmlDoc.SelectSingleNode("JobTicket/ProcessDefinition/ColorManagement/ProfileName");
					if (cleanUpProfileFileName != null)
					{
						var cleanUpProfileFileValue = cleanUpProfileFileName.InnerText;

						// Only a rooted profile path goes into generatePostActionEntry. A relative
						// one is only resolved.
						if (!Path.IsPathRooted(cleanUpProfileFileValue))
						{
							cleanUpProfileFileValue = Path.Combine(jtFolder, cleanUpProfileFileValue);
						}
						else if (generatePostActionEntry != null)
						{
							generatePostActionEntry.Add(cleanUpProfileFileValue);
						}

						filenames.Add(cleanUpProfileFileValue);
					}
				}

				return filenames;
			}
			catch (Exception ex)
			{
				// Any read or XML parse error is logged, and the names gathered so far are
				// discarded.
				Logging.Logging.Log(ex);
			}
	
			return new List<string>();
		}
	}
}
