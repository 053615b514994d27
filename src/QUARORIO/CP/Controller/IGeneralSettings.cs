/*
 * Exposes two read-only string settings holding default ICC and proof profile paths.
 */
namespace QUARORIO.CP.Controller
{
    public interface IGeneralSettings
    {
        string Default_ICC_Profiles_path { get; }
        string Default_Proof_Profiles_Path { get; }
    }
}
