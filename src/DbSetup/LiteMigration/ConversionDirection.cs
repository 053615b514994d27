/*
 * Lists the three conversion directions: CeToLite, LiteToCe and CeToCe.
 */
namespace DbSetup.LiteMigration
{
    public enum ConversionDirection
    {
        CeToLite = 0,
        LiteToCe = 1,
        CeToCe = 2,
    }
}
