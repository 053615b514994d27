/*
 * Turns CGATS.17 measurement text into a list of patches, each with spectral values and L, a, b,
 * plus the instrument name. The constructor reads the text line by line through a forward-only
 * state machine. Each state waits for its own keyword and skips any other line. The data rows are
 * split into numbers. An ApplicationException is thrown, after the raw text is logged, on a set
 * count that differs from the expected patch count, on a bad data row, or when the text ends
 * before END_DATA.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.PrnService.Driver.Epson.Measurement
{
    /// <summary>
    /// One measured patch. The fields are public and are set only by the constructor.
    /// </summary>
    public class EpMeasurementPatch
    {
        /// <summary>
        /// Holds every number of a data row except the last three, in row order, so its length is
        /// NUMBER_OF_FIELDS minus 3.
        /// </summary>
        public double[] SpectralData;
        public double L;
        public double A;
        public double B;

        public EpMeasurementPatch(double[] spectralData, double l, double a, double b)
        {
            // The array is kept by reference, so later changes to the caller's array also show
            // here.
            SpectralData = spectralData;
            L = l;
            A = a;
            B = b;
        }
    }

    public class EpMeasurementData
    {
        public static readonly int StartSpectrum = 400;
        public static readonly int EndSpectrum = 700;
        /// <summary>
        /// This value is not used by the parser.
        /// </summary>
        public static readonly int SpectrumRange = 100;

        /// <summary>
        /// Patches are added in the order their data rows appear.
        /// </summary>
        public List<EpMeasurementPatch> PatchData;
        /// <summary>
        /// The greedy group takes everything between the first and last quote on the line, so
        /// INSTRUMENTATION "X" gives X.
        /// </summary>
        public string Device;

        /// <summary>
        /// Parses a CGATS.17 text. The header keywords must appear in a fixed order, and any line
        /// that does not match the expected keyword is skipped. patchCountX must not be 0, or the
        /// division throws.
        /// </summary>
        public EpMeasurementData(string rawData, int patchCount, int patchCountX)
        {
            int patchCountY = patchCount / patchCountX;
            PatchData = new List<EpMeasurementPatch>();
            // Splits on CRLF, CR or LF alone, so all three line-ending styles give the same lines.
            // A trailing line break adds one final empty line.
            string[] rawFiles = System.Text.RegularExpressions.Regex.Split(rawData, "\r\n|\r|\n");
            EpMeasurementDataParserState dataParserState = EpMeasurementDataParserState.BEGIN;
            int numberOfFields = 0;
            int numberOfSets = 0;
            // No case handles END_DATA, so every line after END_DATA, including a trailing empty
            // line, is ignored.
            foreach (string line in rawFiles)
            {
                switch (dataParserState)
                {
                    case EpMeasurementDataParserState.BEGIN:
                        {
                            // The line must be exactly this keyword, and the unescaped dot matches
                            // any character. A line with trailing spaces is skipped, and the
                            // parser keeps waiting.
                            if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^CGATS.17$"))
                            {
                                dataParserState = EpMeasurementDataParserState.INSTRUMENTATION;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.INSTRUMENTATION:
                        {
                            // A failed match has Length 0, so the Length test works as a success
                            // check.
                            var strl = System.Text.RegularExpressions.Regex.Match(line, @"^INSTRUMENTATION\s+\""(.*)\""$");
                            if (strl.Length > 0)
                            {
                                Device = strl.Groups[1].ToString();
                                dataParserState = EpMeasurementDataParserState.MEASUREMENT_SOURCE;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.MEASUREMENT_SOURCE:
                        {
                            // Only the start of the line is checked, and whatever follows the
                            // keyword is ignored.
                            if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^MEASUREMENT_SOURCE"))
                            {
                                dataParserState = EpMeasurementDataParserState.NUMBER_OF_FIELDS;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.NUMBER_OF_FIELDS:
                        {
                            // The $ anchor means a count followed by trailing spaces does not
                            // match, and the line is skipped.
                            var strl = System.Text.RegularExpressions.Regex.Match(line, @"^NUMBER_OF_FIELDS\s+(\d*)$");
                            if (strl.Length > 0)
                            {
                                // An empty number leaves numberOfFields at 0, and then no data row
                                // can ever match.
                                int.TryParse(strl.Groups[1].ToString(), out numberOfFields);
                                dataParserState = EpMeasurementDataParserState.BEGIN_DATA_FORMAT;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.BEGIN_DATA_FORMAT:
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^BEGIN_DATA_FORMAT$"))
                            {
                                dataParserState = EpMeasurementDataParserState.END_DATA_FORMAT;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.END_DATA_FORMAT:
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^END_DATA_FORMAT$"))
                            {
                                dataParserState = EpMeasurementDataParserState.NUMBER_OF_SETS;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.NUMBER_OF_SETS:
                        {
                            var strl = System.Text.RegularExpressions.Regex.Match(line, @"^NUMBER_OF_SETS\s+(\d*)$");
                            if (strl.Length > 0)
                            {
                                // An empty count parses as 0, so it passes the next check only
                                // when patchCount is also 0.
                                int.TryParse(strl.Groups[1].ToString(), out numberOfSets);
                                if (numberOfSets != patchCount)
                                {
                                    // A set count that differs from patchCount stops parsing.
                                    dataParserState = EpMeasurementDataParserState.ERROR;
                                }
                                else
                                {
                                    dataParserState = EpMeasurementDataParserState.BEGIN_DATA;
                                }
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.BEGIN_DATA:
                        {
                            // Any lines between NUMBER_OF_SETS and BEGIN_DATA are skipped.
                            if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^BEGIN_DATA$"))
                            {
                                dataParserState = EpMeasurementDataParserState.DATA;
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.DATA:
                        {
                            // Every run of digits, dots and minus signs counts as a field, so a
                            // row must produce exactly NUMBER_OF_FIELDS matches. The last three
                            // are L, a and b, and the rest are spectral values.
                            string reg = @"([\d.-]+)";
                            // A token such as A1 yields the match 1, so identifiers containing
                            // digits count as fields and land in SpectralData. For example, with
                            // NUMBER_OF_FIELDS 5, the row "0.1 0.2 52.3 -4.1 7.0" gives
                            // SpectralData [0.1, 0.2], L 52.3, a -4.1 and b 7.0.
                            var m = System.Text.RegularExpressions.Regex.Matches(line, reg);
                            // The number of rows read is not compared with NUMBER_OF_SETS. Every
                            // row of the right width is appended until END_DATA.
                            if (m.Count == numberOfFields)
                            {
                                List<double> sd = new List<double>();
                                double l;
                                double a;
                                double b;
                                // Everything before the last three matches is treated as spectral
                                // data, in the order it appears.
                                for (int i = 0; i < m.Count - 3; ++i)
                                {
                                    double v = 0;
                                    string beforeConvert = m[i].ToString();
                                    
                                    try
                                    {
                                        // XmlConvert reads numbers independent of culture;
                                        // double.TryParse is tried only after that fails, and
                                        // leaves 0 when it also fails.
                                        v = XmlConvert.ToDouble(beforeConvert);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Each value that XmlConvert rejects is logged on its own,
                                        // so one row can produce several log entries.
                                        global::BasicTools.Logging.Logging.LogException(ex);
                                        double.TryParse(beforeConvert, out v);
                                    }
                                    sd.Add(v);
                                }
                                b = 0;
                                // L, a and b are taken by position, so they must be the final
                                // three numbers of the row.
                                string strl = m[m.Count - 3].ToString();
                                string sta = m[m.Count - 2].ToString();
                                string stb = m[m.Count - 1].ToString();

                                try
                                {
                                    // Uses the same conversion order as the spectral values:
                                    // XmlConvert first, then the culture-dependent
                                    // double.TryParse, which leaves 0 if it also fails.
                                    l = XmlConvert.ToDouble(strl);
                                }
                                catch (Exception ex)
                                {
                                    global::BasicTools.Logging.Logging.LogException(ex);
                                    double.TryParse(strl, out l);
                                }
                                try
                                {
                                    a = XmlConvert.ToDouble(sta);
                                }
                                catch (Exception ex)
                                {
                                    global::BasicTools.Logging.Logging.LogException(ex);
                                    double.TryParse(sta, out a);
                                }
                                try
                                {
                                    b = XmlConvert.ToDouble(stb);
                                }
                                catch (Exception ex)
                                {
                                    global::BasicTools.Logging.Logging.LogException(ex);
                                    double.TryParse(stb, out b);
                                }

                                // ToArray gives each patch its own copy of the collected values.
                                PatchData.Add(new EpMeasurementPatch(sd.ToArray(), l, a, b));
                            }
                            else
                            {
                                // A blank line inside the data block has no matches, so it also
                                // reaches this point and sets ERROR.
                                if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^END_DATA$"))
                                {
                                    dataParserState = EpMeasurementDataParserState.END_DATA;
                                }
                                else
                                {
                                    // The first line that is neither a data row of the right width
                                    // nor END_DATA sets ERROR; the throw happens on the next line,
                                    // or after the loop if none follows.
                                    dataParserState = EpMeasurementDataParserState.ERROR;
                                }
                            }
                            break;
                        }
                    case EpMeasurementDataParserState.ERROR:
                        {
                            // The whole raw input goes into the log, so the failing text can be
                            // read there.
                            global::BasicTools.Logging.Logging.Log("Measurement result parsing error for: " + rawData);
                            // The (1) in the message marks a failure inside the data or header
                            // block. The (2) after the loop marks input that ended early.
                            throw new ApplicationException("Measurement result parsing error (1)");
                        }
                }
            }
            // Input that ends before END_DATA, including text with no CGATS.17 line, throws here.
            if (dataParserState != EpMeasurementDataParserState.END_DATA)
            {
                // Reached when the loop ends in any state before END_DATA. This also covers a run
                // that ended in ERROR on the last line, because no later line triggers the throw
                // inside the loop.
                global::BasicTools.Logging.Logging.Log("Measurement result parsing error for: " + rawData);
                throw new ApplicationException("Measurement result parsing error (2)");
            }
        }
    }
}
