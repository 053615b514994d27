/*
 * Starts a visit over a tree from a given root within a given update group.
 */
using System.Runtime.InteropServices;

using QUARORIO.CP.Validation;

namespace QUARORIO.CacheStructure.JobTreeBundler
{
    [ComVisible(false)]
    public interface IVisitorStarter<itemType> where itemType : class
    {
        void Launch(UpdateGroup updateGroup, itemType valRoot);
    }
}
