using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace QUARORIO.ExportImport
{
    public static class QuarorioHotFolderConnectorUtility
    {
        /// <summary>
        /// Returns the run of leading digit characters as text, or null when the input is null,
        /// empty or does not start with a digit. "12abc" gives "12", "abc12" gives null.
        /// </summary>
        public static string ExtractNumberFromBeginingOfString(string inputStr)
        {
            string result = null;
            if (!string.IsNullOrEmpty(inputStr))
            {
                StringBuilder sb = new StringBuilder(inputStr);
                System.Text.StringBuilder numberBuilder = new System.Text.StringBuilder(); 

                //Extract numbers in the beginning of the string
                for (int i = 0; i < sb.Length; i++)
                {
                    // If current symbol is not number - break the cycle
                    if (!char.IsNumber(sb[i]))
                    {
                        // Stops at the first non-digit, so digits later in the string are never
                        // collected.
                        break;
                    }
                    
                    numberBuilder.Append(sb[i]);                    
                }

                // If we have extracted some numbers and not just a string
                if (numberBuilder.Length != 0)
                {
                    result = numberBuilder.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an output name from a file name. Each "$n" in outExpression is replaced by
        /// capture group n of the regex match. With pattern "(\w+)_(\d+)" on "job_42" and output
        /// "P$2-$1", the result is "P42-job".
        /// </summary>
        public static string ExtractRegularExpressionName(string extractionData, string regExpression, string outExpression)
        {
            string result = null;

            // If any of the arguments are NULL or empty - do nothing
            if (!string.IsNullOrEmpty(extractionData) && 
                !string.IsNullOrEmpty(regExpression) && 
                !string.IsNullOrEmpty(outExpression))
            {
                // Create regular expression for Regular Expression Matching
                Regex r = new Regex(regExpression);

                // Match Reg Exp agains the data to be extracted -> the data here is File name
                Match m = r.Match(extractionData);
                // No match returns null, so the caller gets no name rather than an unchanged one.
                if (m.Success)
                {
                    // Split the provided output expression with the delimiter '$'
                    // The output expression can be made up of FF text(static test) and dynamically generated text($1, $2 etc.)
                    string[] outExpArray = outExpression.Split('$');
                    // Split on '$' puts the literal prefix in element 0, and every later element
                    // starts with a group number.
                    int cnt = outExpArray.Length;

                    // If after splitting the expression, there is only 1 value -> return error
                    if (cnt != 1)
                    {
                        StringBuilder outNameBuilder = new StringBuilder(result);
                        outNameBuilder.Append(outExpArray[0]);

                        // Cycle through all out expressions 
                        for (int i = 1; i < cnt; i++)
                        {
                            // Extract the number at the begining
                            string posNumber = ExtractNumberFromBeginingOfString(outExpArray[i]);
                                                        
                            // A '$' not followed by digits makes the whole expression invalid, and
                            // that includes a trailing '$' or "$$".
                            if (!string.IsNullOrEmpty(posNumber))
                            {
                                // Parse the number for the Matched Regular Expression for the File name
                                int parsedPosNumber = int.Parse(posNumber, CultureInfo.InvariantCulture);
                            
                                // Check if such data is present in the Matched Regular Expression
                                // The first element Matched Regular Expression Collection is the matched string, so we can't access it
                                // We can access Remaining ones with $1, $2, ..., $n
                                if (parsedPosNumber > 0 && parsedPosNumber < m.Groups.Count)
                                {
                                    // Extract the matched part from the Regular Expression
                                    string output = m.Groups[parsedPosNumber].ToString();

                                    // Get the length of the number at the begining of the expression and add it to math
                                    int len = posNumber.Length;

                                    // After extracting the number from the beginig, extract the rest of the expression
                                    string outputEnd = outExpArray[i].Substring(len);
                                    string resultData = output + outputEnd;

                                    // Add the generated expression to the base part of the Out Expression
                                    outNameBuilder.Append(resultData);
                                }
                                else
                                {
                                    // Wrong position number provided in the expression
                                    outNameBuilder = null;
                                    // Clearing the builder makes the method return null instead of
                                    // a partly built name.
                                    break;
                                }
                            }
                            else
                            {
                                // Nway to extract number from the begining of out expression - expression contains errors
                                outNameBuilder = null;
                                break;
                            }
                        }

                        if (outNameBuilder != null)
                        {
                            result = outNameBuilder.ToString();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns forward slashes into backslashes. A null or empty path gives an empty string, not
        /// null.
        /// </summary>
        public static string ReformatPath(string path)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                result = path.Replace("/", "\\");
            }

            return result;
        }

        /// <summary>
        /// Writes the node as indented XML text. A null document gives an empty string. The
        /// argument must be an XmlNode, or the cast throws.
        /// </summary>
        public static string Xml2String(System.Xml.XPath.IXPathNavigable xmldoc)
        {
            // formats xmldoc for readability
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Xml.XmlTextWriter xw = new System.Xml.XmlTextWriter(new System.IO.StringWriter(sb, CultureInfo.InvariantCulture));
            xw.Formatting = System.Xml.Formatting.Indented;

            if (xmldoc != null)
            {
                ((System.Xml.XmlNode)xmldoc).WriteTo(xw);
            }

            xw.Close();
            return sb.ToString();
        }


        /// <summary>
        /// Removes from sourceList every entry that is also in listToRemove. FileInfo uses
        /// reference equality, so only the same instances are removed, not other objects for the
        /// same path.
        /// </summary>
        public static void RemoveOneListFromAnother(List<FileInfo> listToRemove, List<FileInfo> sourceList)
        {
            if (listToRemove != null && sourceList != null)
            {
                for (int i = 0; i < listToRemove.Count; i++)
                {
                    if (sourceList.Contains(listToRemove[i]))
                    {
                        sourceList.Remove(listToRemove[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the file can be opened for reading and is not empty. A null FileInfo
        /// or a missing file also gives true, so callers must check existence on their own.
        /// </summary>
        public static bool FileAccessible(FileInfo fileInfo)
        {
            bool isAccessible = true;

            if (fileInfo != null && File.Exists(fileInfo.FullName))
            {
                try
                {
                    // The open only tests whether a reader can get the file, which fails while
                    // another process holds it exclusively. The stream is closed again at once.
                    using (FileStream fs = new FileStream(fileInfo.FullName, FileMode.Open, System.Security.AccessControl.FileSystemRights.ReadData,
                                                                  FileShare.Read, 1024, FileOptions.SequentialScan))
                    {
                    }

                    // Check again for file
                    if (isAccessible)
                    {
                        // A new FileInfo reads the current size, because the passed instance may
                        // hold a length cached earlier.
                        FileInfo afterShareTest = new FileInfo(fileInfo.FullName);
                        // A zero-length file is taken as still being written.
                        if (afterShareTest.Length == 0)
                        {
                            isAccessible = false;
                        }
                    }
                }

                catch
                {
                    // Any failure to open, including sharing or permission errors, is reported as
                    // not accessible.
                    isAccessible = false;
                }
            }

            return isAccessible;
        }

        /// <summary>
        /// Collects all files in the folder and, recursively, in every subfolder, with the folder's
        /// own files first. Access errors are not caught and reach the caller.
        /// </summary>
        public static List<FileInfo> GetFilesFromSubdirectories(DirectoryInfo folderName)
        {
            List<FileInfo> fileList = new List<FileInfo>();

            // Add files in this directory
            fileList.AddRange(folderName.GetFiles());

            // Recursively call it for all subdirectories
            DirectoryInfo[] subDirectories = folderName.GetDirectories();
            if (subDirectories != null && subDirectories.Length != 0)
            {
                foreach (DirectoryInfo subDir in subDirectories)
                {
                    List<FileInfo> subFiles = GetFilesFromSubdirectories(subDir);

                    if (subFiles != null && subFiles.Count > 0)
                    {
                        fileList.AddRange(subFiles);
                    }
                }
            }

            return fileList;
        }
    }
}
