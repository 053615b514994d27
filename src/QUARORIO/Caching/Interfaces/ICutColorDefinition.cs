/*
 * Extends the editable color definition with a cut description and a flag that turns the cut on or
 * off.
 */
namespace QUARORIO.Caching.Interfaces
{
    using QUARORIO.Caching.JobElements;

    public interface ICutColorDefinition : IColorDefinitionAdmin
    {
        string CutDescription { get; set; }
        
        bool CutEnabled { get; set; }
    }
}
