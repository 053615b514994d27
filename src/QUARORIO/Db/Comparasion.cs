/*
 * Comparison operators a column condition can use; DbRemoteJobs passes equal to AddGuidCondition.
 */
namespace QUARORIO.Db
{
    public enum Comparasion
    {

        equal,
        non_equal,
        less,
        less_equal,
        greater,
        greater_equal,
        same,
        like
};

}
