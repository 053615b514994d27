/*
 * Color depth filter choices, numbered 0 to 2 in declared order.
 */
namespace QUARORIO.Types
{
    public enum WorkflowColorDepth
    {
        OneBit,
        EightSixteenBit,
        ConvertFileToOneBit
    }
}
