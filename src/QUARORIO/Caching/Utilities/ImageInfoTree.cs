/*
 * Plain tree node pairing a file ID and name with image info XML; ChildsList stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace QUARORIO.Caching.Utilities
{
    internal class ImageInfoTree
    {
        public string FileIDAndName = string.Empty;
        public string ImageInfoXml = string.Empty;
        public List<ImageInfoTree> ChildsList;

        public ImageInfoTree()
        {
        }
    }
}
