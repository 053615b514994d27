/*
 * Numeric codes for the SCS interface, covering bytes for the next pixel, channel selections and
 * input data types.
 */
namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    /// <summary>
    /// PLANAR and INK_EX share the value 1, so converting 1 back to this enum yields a single name
    /// for both.
    /// </summary>
    public enum BytesForNextPixel
    {
        EPHR_HALFTONE_1BIT_PER_PIXEL = -1,
        EPHR_HALFTONE_2BIT_PER_PIXEL = -2,
        PLANAR = 1,
        INK_EX = 1,
        INTERLEAVE_CMYK = 4,
        INTERLEAVE_INK_DIRECT = 9
    }

    public enum ChannelCode
    {
        EPHR_CMYKSET_ALL = 51,
        EPHR_INKSET_ALL = 100,
        EPHR_INKSET_COLOR = 101,
        EPHR_INK_WHITE = 218,
        EPHR_INK_MTSILVER = 219
    }

    public enum InputDataType
    {
        EPHR_PROC_CMYK8 = 2,
        EPHR_INK_DIRECT8 = 3,
        EPHR_HALFTONE_DIRECT = 8,
        /// <summary>
        /// Each 16-bit input type uses the negated value of its 8-bit counterpart.
        /// </summary>
        EPHR_PROC_CMYK16 = -2,
        EPHR_INK_DIRECT16 = -3
    }
}
