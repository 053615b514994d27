/*
 * Shared enumerations for the comparers: a two-valued comparison outcome, and the set of comparer
 * kinds that an exception can be tagged with.
 */
namespace QUARORIO.ExportImport.ComparerClasses.Constants
{
    public class QuarorioComparerConstantsEnums
    {
        public enum QuarorioCompareResult
        {
            /// <summary>
            /// Equal is zero, so a default-initialized result reads as Equal.
            /// </summary>
            Equal = 0,
            NotEqual = 1
        }

        /// <summary>
        /// Tells which comparer raised a QuarorioComparerException.
        /// </summary>
        public enum QuarorioComparerExceptionType
        {
            QuarorioStandardComparerException = 0,
            QuarorioSpotColorComparerException = 1,
            QuarorioCaliContainerException = 2,
            QuarorioWorkflowComparerException = 3,
            QuarorioHotfolderComparerException = 4
        }
    }
}
