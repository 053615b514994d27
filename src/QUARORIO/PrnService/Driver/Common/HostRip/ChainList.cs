/*
 * Holds the chain entries of a job, deserialized from an XML fragment into the chainInfo array.
 * Callers can step from one entry to the one after it, find an entry's zero-based rank among
 * entries of the same IsPrinterChain kind, and delete the temporary files the entries name.
 */
using System.IO;
using System.Xml;
using System;
using System.Xml.Serialization;
using QUARORIO.PrnService.Driver.Common.HostRip;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Common.HostRip {
    [Serializable]
    public class ChainList {
        [XmlElement]
        public ChainInfo[] chainInfo;

        /// <summary>
        /// The fragment's root element must match the serialized form of ChainList, or Deserialize
        /// throws.
        /// </summary>
        public static ChainList CreateFromXml(string xmlFragment) {
            XmlSerializer s = new XmlSerializer(typeof(ChainList));
            StringReader tr = new System.IO.StringReader(xmlFragment);
            ChainList msgs = (ChainList)s.Deserialize(tr);
            tr.Close();
            return msgs;
        }

        public void DeleteTempFiles()
        {
            foreach (ChainInfo chain in chainInfo)
            {
                if (!string.IsNullOrEmpty(chain.tmpFile))
                {
                    // tmpFile is taken relative to the temp directory; under Path.Combine an
                    // absolute tmpFile replaces that directory instead.
                    string tmpPath = Path.Combine(Path.GetTempPath(), chain.tmpFile);
                    // A failed delete is logged and the loop moves on, so one locked file does not
                    // stop cleanup of the rest.
                    try
                    {
                        if (File.Exists(tmpPath))
                        {
                            File.Delete(tmpPath);
                        }
                    }
                    catch (IOException ioException)
                    {
                        Logging.Log(ioException, ColorProofProductThread.Driver_1, "Can't delete a temporary file.");
                    }
                    catch (UnauthorizedAccessException accessException)
                    {
                        Logging.Log(accessException, ColorProofProductThread.Driver_1, "Can't delete a temporary file.");
                    }
                }
            }
        }

        public ChainInfo GetNextChain(ChainInfo current) {
            // With three chains, current at index 1 returns chainInfo[2]; current at index 2
            // (last) or absent (pos -1) returns null.
            int pos = Array.IndexOf(chainInfo, current);

            if(pos >= 0 && pos < chainInfo.Length - 1) {
                return chainInfo[pos + 1];
            }

            return null;
        }

        /// <summary>
        /// Counts only entries whose IsPrinterChain equals current's. For kinds [printer, proof,
        /// printer, printer] with current the third entry, position is 1 and the total is 3. A null
        /// current leaves both at 0.
        /// </summary>
        public void EvaluatePositionInSimilarChains(ChainInfo current, out int position, out int totalNumberOfsimilarChains) {
            position = 0;
            totalNumberOfsimilarChains = 0;
            if(current != null) {
                foreach(ChainInfo item in chainInfo) {
                    if(item.IsPrinterChain == current.IsPrinterChain) {
                        if(item == current) {
                            position = totalNumberOfsimilarChains;
                        }
                        totalNumberOfsimilarChains++;
                    }
                }
            }
        }
    }
}
