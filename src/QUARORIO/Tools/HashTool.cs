/*
 * Computes SHA-1 digests of strings and of XML documents, and moves digests between byte arrays
 * and text. String hashing feeds the UTF-8 bytes either in one call or in 512-character slices.
 * XML hashing saves the document to a temporary file and hashes its lines. The remaining methods
 * render a digest as a byte sum or as separator-joined decimal bytes, parse that decimal form
 * back, and compare two digests byte by byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Reflection;


namespace QUARORIO.Tools
{
    [ComVisible(false)]
    public class HashTool
    {
        /// <summary>
        /// Slice length in characters, not bytes, used by GetHashFromString_SHA1 for strings longer
        /// than this.
        /// </summary>
        private const int HashingBlockSize = 512;
        public static byte[] GetHashFromString_SHA1(string str)
        {
            if (str.Length > HashingBlockSize)
            {
                using (HashAlgorithm hasher = new SHA1CryptoServiceProvider())
                {
                    string stringToHash = str.Substring(0, HashingBlockSize);

                    var idx = 0;
                    // Each pass hashes the current slice and cuts the next one, which is a full
                    // 512 characters while more than that remains after it, and otherwise the
                    // tail. The loop ends on the first shorter slice. For a 1024-character string
                    // the slices are 0-511 and 512-1023, and then the tail from index 1024 is
                    // empty, so TransformFinalBlock receives zero bytes.
                    while (stringToHash.Length == HashingBlockSize)
                    {
                        byte[] stringByteBlock = StrToByteArray_UTF8(stringToHash);
                        hasher.TransformBlock(stringByteBlock, 0, stringByteBlock.Length, stringByteBlock, 0);
                        ++idx;
                        if (str.Length > (idx + 1) * HashingBlockSize)
                            stringToHash = str.Substring(idx * HashingBlockSize, HashingBlockSize);
                        else
                            stringToHash = str.Substring(idx * HashingBlockSize);
                    }

                    byte[] lastStringByteBlock = StrToByteArray_UTF8(stringToHash);
                    hasher.TransformFinalBlock(lastStringByteBlock, 0, lastStringByteBlock.Length);
                    return hasher.Hash;
                }
            }
            else
            {
                byte[] stringByteBlock = StrToByteArray_UTF8(str);
                using (HashAlgorithm hasher = new SHA1CryptoServiceProvider())
                {
                    return hasher.ComputeHash(stringByteBlock);
                }
            }
        }

        public static byte[] GetHashFromInnerXmlDocument_SHA1(XmlDocument xmlDoc, bool backwardCompatibility = false)
        {
            HashAlgorithm hasher = new SHA1CryptoServiceProvider();

            // Save the xml document in a file
            string tempFileName = "hashcalculationtempfile_" + Guid.NewGuid();
            string tempFilePath = Path.Combine(Path.GetTempPath(), tempFileName);

            try
            {
                // The document is serialized to a uniquely named file under the temp directory, so
                // the digest is taken over the text layout that Save produces. The finally block
                // deletes the file and ignores any failure to do so.
                xmlDoc.Save(tempFilePath);

                // Read the saved file as text and process it to calculate the hash
                using (StreamReader sr = new StreamReader(tempFilePath))
                {
                    string line;

                    // Each line is trimmed at both ends and hashed without its line break, so
                    // indentation and line endings do not affect the digest. In
                    // backward-compatibility mode one line is several physical lines joined up to
                    // one ending in '>', and the newlines inside it survive the trim, so the two
                    // modes give different digests for elements spread over several lines.
                    while ((line = SafeReadLine(sr, backwardCompatibility)) != null)
                    {
                        byte[] stringByteBlock = StrToByteArray_UTF8(line.Trim());
                        hasher.TransformBlock(stringByteBlock, 0, stringByteBlock.Length, stringByteBlock, 0);
                    }

                    // Finishing with an empty final block completes the hash, and hasher.Hash can
                    // be read only after this call.
                    byte[] lastStringByteBlock = StrToByteArray_UTF8(string.Empty);
                    hasher.TransformFinalBlock(lastStringByteBlock, 0, lastStringByteBlock.Length);
                }
            }
            finally
            {
                try
                {
                    File.Delete(tempFilePath);
                }
                catch { }
            }

            return hasher.Hash;
        }
        /// <summary>
        /// Returns null at end of file. In backward-compatibility mode it returns null only when no
        /// line at all could be read; otherwise it returns the lines gathered so far, even if none
        /// ended with '&gt;'.
        /// </summary>
        private static string SafeReadLine(StreamReader file, bool backwardCompatibility)
        {
            string s = null;
            if (!backwardCompatibility)
            {
                s = file.ReadLine();
            }
            else
            {
                var sb = new StringBuilder();
                bool lineRead = false;
                var line = file.ReadLine();
                if (line != null)
                {
                    sb.AppendLine(line);
                    lineRead = true;
                }

                while (line != null && !line.EndsWith(">"))
                {
                    line = file.ReadLine();
                    if (line != null)
                    {
                        sb.AppendLine(line);
                        lineRead = true;
                    }
                }

                if (lineRead)
                {
                    s = sb.ToString();
                }
            }
            return s;
        }
        public static string GetHashChecksum(string str)
        {

            byte[] hash = GetHashFromString_SHA1(str);

            return GetChecksum(hash);
        }


        /// <summary>
        /// Returns the decimal sum of all bytes, not a hash. For example, {1, 2, 255} gives "258",
        /// and a 20-byte SHA-1 digest sums to at most 5100.
        /// </summary>
        public static string GetChecksum(byte[] byteArray)
        {
            if (byteArray == null)
                return string.Empty;


            string res = string.Empty;
            int checksum = 0;

            try
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    byte b = byteArray[i];

                    checksum += b;

                }

            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(HashTool).Name, MethodBase.GetCurrentMethod().Name ,"QUARORIOStringConverter->GetString(..): " + ex.Message));
            }
            return checksum.ToString();
        }

        public static byte[] StrToByteArray_UTF8(string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Writes each byte in decimal with the separator only between bytes, so {1, 255} with ','
        /// gives "1,255". GetHashArray reverses this.
        /// </summary>
        public static string GetString(byte[] byteArray, char separator)
        {
            if (byteArray == null)
                return string.Empty;


            string res = string.Empty;

            try
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    byte b = byteArray[i];


                    res += b.ToString();

                    if (i < byteArray.Length - 1)
                        res += separator.ToString();

                }

            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(HashTool).Name, MethodBase.GetCurrentMethod().Name, "QUARORIOStringConverter->GetString(..): " + ex.Message));
            }
            return res;
        }


        /// <summary>
        /// Parses each separated piece as a byte. On the first piece that is empty, non-numeric or
        /// above 255, it logs and returns the bytes parsed before it, so "1,x,3" yields {1} and an
        /// empty string yields an empty array.
        /// </summary>
        public static byte[] GetHashArray(string hashStr, char separator)
        {
            string[] strArr = hashStr.Split(separator);

            List<byte> arr = new List<byte>();

            try
            {
                for (int i = 0; i < strArr.Length; i++)
                {
                    string s = strArr[i];

                    arr.Add(Convert.ToByte(s));

                }

            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(HashTool).Name, MethodBase.GetCurrentMethod().Name, "QUARORIOStringConverter->GetHashArray(..): " + ex.Message));
            }
            return arr.ToArray();
        }


        /// <summary>
        /// Null on either side is logged and raised as NullReferenceException instead of returning
        /// false. Arrays of different length are unequal, and equal-length arrays are compared
        /// element by element.
        /// </summary>
        public static bool IsEqualHash(byte[] hash1, byte[] hash2)
        {
            if (hash1 == null || hash2 == null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(HashTool).Name, MethodBase.GetCurrentMethod().Name, "QUARORIOStringConverter->IsEqualHash(..): incoming null value!"));
                throw new NullReferenceException();
            }
            
            if(hash1.Length != hash2.Length)
                return false;

            for (int i = 0; i < hash1.Length; i++)
            {
                if (hash1[i] != hash2[i])
                    return false;
            }

            return true;
        }
    }
}
