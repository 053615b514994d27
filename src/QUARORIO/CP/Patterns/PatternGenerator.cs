using System.Collections.Generic;

namespace QUARORIO.CP.Patterns
{
    /// <summary>
    /// Values are implicit, starting with part_0_1 = 0, so member order fixes the numbers.
    /// </summary>
    public enum PartTypes 
    {
        /// <summary>A single file to a single file</summary>
        part_0_1,
        /// <summary>A collection of files to be multiplied</summary>
        part_0_N,
        /// <summary>A single file to output</summary>
        part_1_1,
        /// <summary>A collection of files to output</summary>
        part_1_N,
        /// <summary>A collection of files to only the output combinations matched</summary>
        part_N_N
    };


    /// <summary>
    /// part_ch_unk is 0, the default, and per its note means no action. The other members count on
    /// from 1 in declaration order, so inserting or reordering members renumbers them.
    /// </summary>
    public enum PartChannels
    {
        /// <summary>
        /// Unknown - no action to occur.
        /// </summary>
        part_ch_unk = 0,

        /// <summary>
        /// Exactly 1 color accepted.
        /// </summary>
        part_ch_1,

        /// <summary>
        /// Exactly 3 color accepted.
        /// </summary>
        part_ch_3,

        /// <summary>
        /// Exactly 4 color accepted.
        /// </summary>
        part_ch_4,

        /// <summary>
        /// 4 or more color accepted.
        /// </summary>
        part_ch_N,

        /// <summary>
        /// Anything but 1-channel accepted.
        /// </summary>
        part_ch_not_1,

        /// <summary>
        /// Anything but 3-channel accepted.
        /// </summary>
        part_ch_not_3,

        /// <summary>
        /// 4 or greater channels accepted in combination e.g. 4 and 5 channel is ok, 3 and 4 not ok.
        /// </summary>
        part_ch_min_4,

        /// <summary>
        /// 4 or less channels accepted in combination e.g. 4 and 5 channel is ok, 4 and 6 not ok.
        /// </summary>
        part_ch_max_4,

    };


    /// <summary>
    /// Only ID, Description and UseFixedLength are settable. Examples, Pattern and FileCombinations
    /// are read-only from outside.
    /// </summary>
    public interface IPatternGenerator
    {
        System.Guid ID { get; set; }

        string Description { get; set; }

        bool UseFixedLength { get; set; }

        void AddCombination(List<string> files);

        /// <summary>
        /// Adds the CMYK color strings.
        /// </summary>
        /// <param name="colorStrings">The color strings.</param>
        void AddCmykColorStrings(List<string> colorStrings);

        List<string> Examples { get ; }

        string Pattern { get; }

        /// <summary>
        /// List of list of combinations to be matched. Each list is independent so each must match a combination exactly.
        /// </summary>
        List<List<string>> FileCombinations { get; }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Generate();

        PatternData GetData(string example);

        /// <summary>
        /// Gets the XML from the specified selectedExample.
        /// </summary>
        /// <param name="selectedExample">The selected example.</param>
        string GetXml(string selectedExample);
    }

}
