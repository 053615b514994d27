/*
 * Picks whether a rule checks the average or the maximum.
 */
namespace QUARORIO.CP.ProofVerificationControls
{
    internal enum RuleType
    {
        AVG,
        MAX
    }
}
