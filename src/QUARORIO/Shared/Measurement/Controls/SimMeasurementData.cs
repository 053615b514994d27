/*
 * Reads a text measurement export into a list of chart patches, each holding a CMYK value and a
 * measured Lab colour. The constructor moves through the lines with a state machine. It waits for
 * BEGIN_DATA_FORMAT, takes the next line as column names, then waits for END_DATA_FORMAT,
 * NUMBER_OF_SETS and BEGIN_DATA, and turns each row into a patch until END_DATA. The column
 * positions found in the format line are kept in the index fields and used to pick values from
 * every row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using QUARORIO.Shared.Colors;
using System.Xml;

namespace QUARORIO.Shared.Measurement.Controls
{
    public class SimMeasurementData
    {
        public static readonly int StartSpectrum = 400;
        public static readonly int EndSpectrum = 700;
        public static readonly double SpectrumRange = 100.0;
        /// <summary>
        /// Position of each named column in the format line. A value of -1 means the name was not
        /// found, and rows are only read once all seven are at least 0.
        /// </summary>
        private int _indexC = -1;
        private int _indexM = -1;
        private int _indexY = -1;
        private int _indexK = -1;
        private int _indexL = -1;
        private int _indexA = -1;
        private int _indexB = -1;

        public string Device;

        /// <summary>
        /// The caller's list is cleared first, so it ends up holding only this text's patches, in
        /// file order.
        /// </summary>
        public SimMeasurementData(ref List<QUARORIOChartPatch> readColor, string rawData)
        {
            readColor.Clear();

            // CRLF is listed first so a Windows line break counts as one break rather than leaving
            // an empty line between two.
            var lines = Regex.Split(rawData, "\r\n|\r|\n");

            SimMeasurementDataParserState parserState = SimMeasurementDataParserState.BEGIN_DATA_FORMAT;

            int totalExpectedRecords = 0;

            foreach (var line in lines)
            {
                switch (parserState)
                {
                    case SimMeasurementDataParserState.BEGIN_DATA_FORMAT:

                        // The marker must be the whole line, so surrounding spaces or trailing
                        // text keep the parser waiting.
                        if (Regex.IsMatch(line, @"^BEGIN_DATA_FORMAT$"))
                        {
                            parserState = SimMeasurementDataParserState.DATA_FORMAT;
                        }
                        break;
                    case SimMeasurementDataParserState.DATA_FORMAT:

                        // Only the single line after BEGIN_DATA_FORMAT is read as the format,
                        // split on runs of spaces or tabs.
                        var strFormats = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);

                        // Unknown names still take up a position, so "SAMPLE_ID CMYK_C ..." gives
                        // _indexC = 1. If a name repeats, the later position wins.
                        for (int i = 0; i < strFormats.Length; i++)
                        {
                            if (strFormats[i].ToString() == "CMYK_C")
                            {
                                _indexC = i;
                            }
                            else if (strFormats[i].ToString() == "CMYK_M")
                            {
                                _indexM = i;
                            }
                            else if (strFormats[i].ToString() == "CMYK_Y")
                            {
                                _indexY = i;
                            }
                            else if (strFormats[i].ToString() == "CMYK_K")
                            {
                                _indexK = i;
                            }
                            else if (strFormats[i].ToString() == "LAB_L")
                            {
                                _indexL = i;
                            }
                            else if (strFormats[i].ToString() == "LAB_A")
                            {
                                _indexA = i;
                            }
                            else if (strFormats[i].ToString() == "LAB_B")
                            {
                                _indexB = i;
                            }
                        }
                        // The state moves on even if no known name was found. In that case every
                        // data row is skipped later.
                        parserState = SimMeasurementDataParserState.END_DATA_FORMAT;

                        break;
                    case SimMeasurementDataParserState.END_DATA_FORMAT:

                        if (Regex.IsMatch(line, @"^END_DATA_FORMAT$"))
                        {
                            parserState = SimMeasurementDataParserState.NUMBER_OF_SETS;
                        }
                        break;
                    case SimMeasurementDataParserState.NUMBER_OF_SETS:

                        // Lines before the NUMBER_OF_SETS line are skipped. The digits may be
                        // empty, as in "NUMBER_OF_SETS ".
                        Match match = Regex.Match(line, @"^NUMBER_OF_SETS\s+(\d*)$");
                        if (match.Length == 0)
                            continue;

                        // If the digits are empty or too large for an int, the count is left at 0.
                        int.TryParse(match.Groups[1].ToString(), out totalExpectedRecords);
                        parserState = SimMeasurementDataParserState.BEGIN_DATA;

                        break;
                    case SimMeasurementDataParserState.BEGIN_DATA:

                        if (Regex.IsMatch(line, @"^BEGIN_DATA$"))
                        {
                            parserState = SimMeasurementDataParserState.DATA;
                        }
                        break;
                    case SimMeasurementDataParserState.DATA:
                        // The closing marker is tested first so it is never read as a data row.
                        if (Regex.IsMatch(line, @"^END_DATA$"))
                        {
                            parserState = SimMeasurementDataParserState.END_DATA;
                        }
                        else if (_indexC >= 0 && _indexM >= 0 && _indexY >= 0 && _indexK >= 0 && _indexL >= 0 && _indexA >= 0 && _indexB >= 0)
                        {

                            // A quoted text such as "Patch 1" counts as one token, so the row 1
                            // "Patch 1" 20 gives three tokens, and the positions still match the
                            // format line.
                            string tokenPattern = @"""[^""]*""|\S+";

                            // Values are taken by position among the whitespace-separated tokens on the row,
                            // a quoted text counting as one token, so each column index matches its column.
                            MatchCollection matches = Regex.Matches(line, tokenPattern);
                            // If the highest column position is 8, a row needs at least 9 tokens.
                            // Shorter rows are skipped instead of indexing past the end.
                            if (matches.Count <= new[] { _indexC, _indexM, _indexY, _indexK, _indexL, _indexA, _indexB }.Max())
                                break;

                            double cmykCRead = 0, cmykMRead = 0, cmykYRead = 0, cmykKRead = 0, labLRead = 0, labARead = 0, labBRead = 0;

                            // The success flag is ignored. A token that neither parser accepts
                            // gives 0 for that channel.
                            ConvertToDouble(matches[_indexC].ToString(), out cmykCRead);
                            ConvertToDouble(matches[_indexM].ToString(), out cmykMRead);
                            ConvertToDouble(matches[_indexY].ToString(), out cmykYRead);
                            ConvertToDouble(matches[_indexK].ToString(), out cmykKRead);

                            ConvertToDouble(matches[_indexL].ToString(), out labLRead);
                            ConvertToDouble(matches[_indexA].ToString(), out labARead);
                            ConvertToDouble(matches[_indexB].ToString(), out labBRead);

                            var patch = new QUARORIOChartPatch(new BraraNexCMYK(cmykCRead, cmykMRead, cmykYRead, cmykKRead), false, 0, 0, 0, 0);
                            BraraNexLab lab = new BraraNexLab(labLRead, labARead, labBRead);
                            patch.AddColor(lab);

                            readColor.Add(patch);
                        }
                        break;
                }
            }
            // A file that never reaches END_DATA returns an empty list, even if rows were already
            // read.
            if (parserState != SimMeasurementDataParserState.END_DATA)
                readColor.Clear();
        }

        /// <summary>
        /// XmlConvert reads the number in invariant form, with a dot as the decimal mark. If it
        /// throws, double.TryParse tries again with the current culture, and on failure it gives 0
        /// and returns false.
        /// </summary>
        private bool ConvertToDouble(string strIn, out double outDouble)
        {
            bool result = true;
            try
            {
                outDouble = XmlConvert.ToDouble(strIn);
            }
            catch (System.Exception)
            {
                result = double.TryParse(strIn, out outDouble);
            }
            return result;
        }
    }
}
