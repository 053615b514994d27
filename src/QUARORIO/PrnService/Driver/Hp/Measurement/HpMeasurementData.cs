/*
 * Parses CGATS.17 measurement text into a list of patches, each with a row, a column, Lab values
 * and scaled spectral readings, and also records the instrument name. The constructor walks the
 * text line by line through a forward-only state machine. It waits for the header keywords in a
 * fixed order, then turns each data row into numeric tokens and builds an HpMeasurementPatch from
 * them. The patchCount argument must equal NUMBER_OF_SETS, and NUMBER_OF_FIELDS sets how many
 * tokens a data row must have. A structural mismatch logs the whole raw text and throws
 * ApplicationException, while an unparsable number only falls back to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Hp.Measurement
{
    /// <summary>
    /// Parser states follow the CGATS header order; each state waits for its keyword line and skips
    /// all other lines.
    /// </summary>
    public enum HpMeasurementDataParserState
    {
        /// <summary>
        /// Waits for the exact CGATS.17 line.
        /// </summary>
        BEGIN,
        INSTRUMENTATION,
        NUMBER_OF_SETS,
        NUMBER_OF_FIELDS,
        BEGIN_DATA_FORMAT,
        END_DATA_FORMAT,
        BEGIN_DATA,
        /// <summary>
        /// Stays here for every data row until the END_DATA line arrives.
        /// </summary>
        DATA,
        END_DATA,
        /// <summary>
        /// Reached on a set-count mismatch or a bad data line; it throws on the next processed
        /// line.
        /// </summary>
        ERROR,
    }

    /// <summary>
    /// Holds one measured patch as the parser builds it from a data row.
    /// </summary>
    public class HpMeasurementPatch
    {
        /// <summary>
        /// Holds the tokens from index 11 onward, each multiplied by 100.
        /// </summary>
        public double[] SpectralData;
        public double L;
        public double A;
        public double B;
        /// <summary>
        /// Comes from token 1 of the data row; row comes from token 0.
        /// </summary>
        public int col;
        public int row;

        /// <summary>
        /// Takes row before column, so callers must pass the arguments in that order.
        /// </summary>
        public HpMeasurementPatch(int r, int c, double[] spectralData, double l, double a, double b)
        {
            SpectralData = spectralData;
            L = l;
            A = a;
            B = b;
            col = c;
            row = r;
        }
    }

    public class HpMeasurementData
    {
        /// <summary>
        /// These constants are not read by the parser.
        /// </summary>
        public static readonly Int32 StartSpectrum = 400;
        public static readonly Int32 EndSpectrum = 700;
        public static readonly int SpectrumRange = 100;

        /// <summary>
        /// Patches are appended in the order their rows appear in the text.
        /// </summary>
        public List<HpMeasurementPatch> PatchData;
        /// <summary>
        /// Set whenever construction succeeds, because END_DATA can only be reached after the
        /// INSTRUMENTATION line matched.
        /// </summary>
        public String Device;

        /// <summary>
        /// Parses CGATS.17 text into patches. It throws ApplicationException if the text never
        /// reaches END_DATA or hits an unexpected line in the data block.
        /// </summary>
        public HpMeasurementData(String rawData, int patchCount, int patchCountX)
        {
            // Only compared against patchCount and not stored.
            Int32 numSets = 0;
            // Stays 0 if the NUMBER_OF_FIELDS value is empty.
            Int32 numFields = 0;
            
            PatchData = new List<HpMeasurementPatch>();
            // Accepts CRLF, CR or LF line endings, even when they are mixed in the same text.
            string[] lines = Regex.Split(rawData, "\r\n|\r|\n");
            
            // Integer division; the result is not used afterwards.
            Int32 columns = patchCount / patchCountX;

            HpMeasurementDataParserState state = HpMeasurementDataParserState.BEGIN;

            // Each line is handled only by the current state, so a header keyword that comes out
            // of order is skipped rather than reported.
            foreach (string line in lines)
            {
                switch (state)
                {
                    // Lines after END_DATA are ignored.
                    case HpMeasurementDataParserState.END_DATA:
                        // Keeps the final state at END_DATA so the check after the loop passes.
                        break;
                    case HpMeasurementDataParserState.BEGIN:
                        if (Regex.IsMatch(line, @"^CGATS.17$"))
                            state = HpMeasurementDataParserState.INSTRUMENTATION;
                        break;

                    case HpMeasurementDataParserState.INSTRUMENTATION:
                        Match m = Regex.Match(line, "^INSTRUMENTATION\\s+\\\"(.*)\\\"$");
                        // A failed match has Length 0; a successful one always covers at least the
                        // keyword.
                        if (m.Length != 0)
                        {
                            // Takes the text between the first and last quote on the line, since
                            // .* is greedy.
                            Device = m.Groups[1].ToString();
                            state = HpMeasurementDataParserState.NUMBER_OF_SETS;
                        }
                        break;
                    case HpMeasurementDataParserState.NUMBER_OF_SETS:
                        m = Regex.Match(line, @"^NUMBER_OF_SETS\s+(\d*)");
                        if (m.Length != 0)
                        {
                            // A missing count parses to 0, which then fails the comparison with
                            // patchCount.
                            int.TryParse(m.Groups[1].ToString(), out numSets);

                            if (numSets != patchCount)
                            {
                                // Does not throw here; the throw comes from the ERROR case on the
                                // following line.
                                state = HpMeasurementDataParserState.ERROR;
                            }
                            else
                            {
                                // Only a matching count moves on to NUMBER_OF_FIELDS.
                                state = HpMeasurementDataParserState.NUMBER_OF_FIELDS;
                            }
                        }
                        break;
                    case HpMeasurementDataParserState.NUMBER_OF_FIELDS:
                        m = Regex.Match(line, @"^NUMBER_OF_FIELDS\s+(\d*)");
                        if (m.Length != 0)
                        {
                            int.TryParse(m.Groups[1].ToString(), out numFields);
                            // Leaves the format block unchecked; only its BEGIN and END lines are
                            // matched below.
                            state = HpMeasurementDataParserState.BEGIN_DATA_FORMAT;
                        }
                        break;
                    case HpMeasurementDataParserState.BEGIN_DATA_FORMAT:
                        if (Regex.IsMatch(line, @"^BEGIN_DATA_FORMAT$"))
                            state = HpMeasurementDataParserState.END_DATA_FORMAT;
                        break;
                    case HpMeasurementDataParserState.END_DATA_FORMAT:
                        if (Regex.IsMatch(line, @"^END_DATA_FORMAT$"))
                            state = HpMeasurementDataParserState.BEGIN_DATA;
                        break;
                    case HpMeasurementDataParserState.BEGIN_DATA:
                        if (Regex.IsMatch(line, @"^BEGIN_DATA$"))
                            state = HpMeasurementDataParserState.DATA;
                        break;

                    case HpMeasurementDataParserState.DATA:
                        // Collects every numeric token on the line; a data row is accepted only if
                        // the token count equals NUMBER_OF_FIELDS.
                        String pattern = @"([\d.-]+)";

                        // Tokens are runs of digits, dots and hyphens, so a field such as A12
                        // yields the token 12 and a field with no digits yields nothing. For
                        // example, the line "3 1 x 0 0 52.1 -3.4 7.0" gives 7 tokens.
                        MatchCollection ms = Regex.Matches(line, pattern);
                        // With 42 fields, tokens 11 to 41 give 31 spectral values.
                        if (ms.Count == numFields)
                        {
                            List<Double> SpectralData = new List<Double>();
                            double l;
                            double a;
                            double x;
                            string _SAMPLE_ID;
                            string _RASTER_COL;

                            // Spectral values start at token 11 and are scaled by 100: a reading
                            // of 0.4231 is stored as 42.31.
                            Int32 offset = 11;

                            for (int i = offset; i < ms.Count; i++)
                            {
                                Double val = 0.0;
                                string s = ms[i].ToString();
                                try
                                {
                                    // XmlConvert parses invariant-culture numbers; the fallback
                                    // uses the current culture and gives 0 when that fails.
                                    val = XmlConvert.ToDouble(s);
                                }
                                catch (Exception e)
                                {
                                    Logging.LogException(e);
                                    // TryParse sets val to 0 when it fails, so the reading becomes
                                    // 0.
                                    double.TryParse(s, out val);
                                }

                                SpectralData.Add(val * 100);
                            }

                            // Stores the b value; x is assigned before the parse so the catch path
                            // starts from a defined value.
                            x = 0;
                            
                            // LAB is in the fields 5 to 7
                            string ls = ms[5].ToString();
                            string ass = ms[6].ToString();
                            string bs = ms[7].ToString();
                            
                            try
                            {
                                // The same pattern as for the spectral values: invariant parse
                                // first, then a current-culture fallback that yields 0 on failure.
                                l = XmlConvert.ToDouble(ls);
                            }
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                                double.TryParse(ls, out l);
                            }

                            try
                            {
                                a = XmlConvert.ToDouble(ass);
                            }
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                                double.TryParse(ass, out a);
                            }

                            try
                            {
                                x = XmlConvert.ToDouble(bs);
                            }
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                                double.TryParse(bs, out x);
                            }

                            _SAMPLE_ID = ms[0].ToString();
                            _RASTER_COL = ms[1].ToString();

                            int _RASTER_ROW_INT = 0;
                            int _SAMPLE_ID_INT = 0;

                            // Both integers stay 0 if both parse attempts fail.
                            try
                            {
                                // Token 1 becomes the patch's column and token 0 its row.
                                _RASTER_ROW_INT = XmlConvert.ToInt32(_RASTER_COL);
                            }
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                                int.TryParse(_RASTER_COL, out _RASTER_ROW_INT);
                            }

                            try
                            {
                                _SAMPLE_ID_INT = XmlConvert.ToInt32(_SAMPLE_ID);
                            }
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                                int.TryParse(_SAMPLE_ID, out _SAMPLE_ID_INT);
                            }

                            // Passes the sample id as row and the raster column as column; b is
                            // passed from x.
                            PatchData.Add(new HpMeasurementPatch(_SAMPLE_ID_INT, _RASTER_ROW_INT, SpectralData.ToArray(), l, a, x));

                        }
                        else if (Regex.IsMatch(line, @"^END_DATA$"))
                        {
                            state = HpMeasurementDataParserState.END_DATA;
                        }
                        else if (!string.IsNullOrEmpty(line))
                        {
                            // Empty lines inside the data block are tolerated, but any other line
                            // with the wrong token count is rejected.
                            state = HpMeasurementDataParserState.ERROR;
                        }

                        break;

                   
                    case HpMeasurementDataParserState.ERROR:
                        // ERROR throws only when the next line is processed; an error on the last
                        // line falls through to the end-state check below.
                        Logging.Log("Measurement result parsing error for: " + rawData);
                        // Logs the whole raw input before throwing, so the log shows exactly what
                        // was rejected.
                        throw new ApplicationException("Measurement result parsing error (1)");
                }
            }

            // Catches input that ends early, for example with no BEGIN_DATA or END_DATA, as well
            // as an ERROR state set on the last line.
            if (state != HpMeasurementDataParserState.END_DATA)
            {
                Logging.Log("Measurement result parsing error for: " + rawData);
                throw new ApplicationException("Measurement result parsing error (2)");
            }
        }
    }
}
