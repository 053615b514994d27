/*
 * Declares a single void operation, MakeAboutCheckXml, which takes a path string.
 */
namespace CPTools.Controller.LogsProcessing
{
    public interface IQuarorioAssemblyAbout
    {
        void MakeAboutCheckXml(string path);
    }
}
