using System.Collections;

namespace QUARORIO.Controls
{
    /// <summary>
    /// The top level nodes given to a <see cref="QUARORIOTreeViewProperty"/>.
    /// </summary>
    public class QUARORIOPropertyNodeList : CollectionBase
    {
    }
}
