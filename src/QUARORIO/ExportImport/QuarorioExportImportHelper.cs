/*
 * Static export/import helpers that pick unused directory and file names by appending an _N
 * counter, collect the paths that a restore XML marks as not archived, bump a trailing numeric
 * suffix on a name, and move a file only when its destination differs by hash. The methods share
 * no state, so they can be called in any order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using BasicTools.Logging;
using BasicTools.FileHash;

namespace QUARORIO.ExportImport
{
	public static class QuarorioExportImportHelper
	{
		public static string NumberDirectoryName(string dirName)
		{
			string newDirName = dirName;

			int maxAttempts = 0;
			bool isFirstTry = true;
			// If dirName does not exist, it is returned unchanged. Otherwise, with "out" and
			// "out_1" both taken, the loop tries "out_1" and then "out_2".
			while(Directory.Exists(newDirName))
			{
				if(isFirstTry)
				{
					newDirName = dirName + "_" + ( ++maxAttempts ).ToString();
					isFirstTry = false;
				}
				else                     
				{
					// The last underscore is the one added on the first pass, because the counter
					// digits contain none, so only the number is replaced.
					int lastIndexOf = newDirName.LastIndexOf("_");
					newDirName = newDirName.Substring(0, lastIndexOf + 1); //+ 1 for not removing _
					newDirName = newDirName + ( ++maxAttempts ).ToString();
				}
			}

			return newDirName;
        }

        public static string NumberIfFileExists(string fileName)
        {
			string newFileName = fileName;
            if (File.Exists(fileName))
            {
                FileInfo fileInfo = new FileInfo(fileName);

                int findDotReverseIndex = fileInfo.Name.LastIndexOf('.');
                // For "report.txt" the base is "report", so the candidates are "report_1.txt",
                // "report_2.txt" and so on. A name with no dot, or with a dot only at position 0,
                // keeps its whole name as the base.
                string fileRealName = fileInfo.Name.Substring(0, findDotReverseIndex > 0 ? findDotReverseIndex : fileInfo.Name.Length);

                int fileSequenceNumber = 0;
                do
                {
                    ++fileSequenceNumber;
                    System.Text.StringBuilder newFileNameGenerator = new System.Text.StringBuilder();
                    newFileNameGenerator.Append(fileInfo.Directory.FullName);
                    // The separator is a hard-coded backslash rather than Path.Combine.
                    newFileNameGenerator.Append("\\");
                    newFileNameGenerator.Append(fileRealName);
                    newFileNameGenerator.Append("_");
                    newFileNameGenerator.Append(fileSequenceNumber.ToString());
                    newFileNameGenerator.Append(fileInfo.Extension);
                    newFileName = newFileNameGenerator.ToString();
                }
                while (File.Exists(newFileName));
            }

            return newFileName;
        }

		public static List<string> ValidateArhivedFiles(XmlDocument restoreXml)
		{
			// A null document yields null rather than an empty list.
			List<string> filesNotArchived = null;
			if(restoreXml != null)
			{
				filesNotArchived = new List<string>();
				XmlNodeList files = restoreXml.SelectNodes("descendant::*[@Archived='false']");
				
				if(files != null)
				{
					for(int i = 0; i < files.Count; i++)
					{
						bool isFolder = false;
                        // Only the presence of an IsFolder attribute counts, whatever its value,
                        // so any such node is excluded.
                        for (int j = 0; j < files[i].Attributes.Count; j++)
                        {
                            if (string.Equals(files[i].Attributes[j].Name, "IsFolder", StringComparison.InvariantCulture))
                            {
                                isFolder = true;
                                break;
                            }
                        }

                        if (isFolder == false)
						{
							filesNotArchived.Add(files[i].InnerText);
						}
					}
				}	
			}

			return filesNotArchived;
		}

		public static string GetNameWithIncrementedSufix(string name)
		{
			string newName = name;

			// "file_3" becomes "file_4", "file" becomes "file_1" and "a_b" becomes "a_b_1".
			string[] splitedName = name.Split(new char[] {'_'});
			if(splitedName != null && splitedName.Length > 0)
			{
			    string sufix = splitedName[splitedName.Length - 1];
			    int number = 0;
			    bool isNumber = false;
			    try
			    {
				    isNumber = int.TryParse(sufix, out number);
			    }
			    catch (Exception ex)
			    {
				    Logging.LogException(ex);
			    }

                if(isNumber)
			    {
				    number++;
			    }
			    else
			    {
				    number = 1;
			    }
    
			    newName = string.Empty;
			    // A numeric suffix is dropped so that it can be replaced. A non-numeric last part
			    // is kept and "_1" is appended after it.
			    int length = isNumber ? splitedName.Length - 1 : splitedName.Length;
			    for(int i = 0; i < length; i++)
			    {
				    newName += string.Format("{0}_", splitedName[i]);
			    }
			    
			    newName = string.Format("{0}{1}", newName, number);	
			}
			
			return newName; 
		}

        /// <summary>
        /// For move just use File.Move. This function will only overwrite
        /// a file if the destination file contains different data. This will result in being faster
        /// if a large number of files are there to be moved - only the files that have been modified
        /// will be moved.
        /// </summary>
        public static void MoveFile(string sourceFilePath, string destinationFilePath)
        {
            if (File.Exists(sourceFilePath))
            {
                if (!QuarorioFileHashTool.AreEqual(sourceFilePath, destinationFilePath))
                {
                    try
                    {
                        // File.Move throws when the destination already exists, so the destination
                        // is deleted first. If that delete fails, the failure is only logged and
                        // the Move call below will then throw.
                        if (File.Exists(destinationFilePath))
                        {
                            File.Delete(destinationFilePath);
                        }
                    }
                    catch (Exception e)
                    {
                        Logging.LogException(e);
                    }

                    File.Move(sourceFilePath, destinationFilePath);
                }
            }
        }
	}
}
