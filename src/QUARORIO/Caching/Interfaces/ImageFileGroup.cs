using System.Diagnostics;

using QUARORIO.XmlClasses.ImageCombinations;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// This class is representing the grouping of different Visible Image Files.
    /// </summary>
    internal class ImageFileGroup
    {
        private ImagesImage _imageFilesGroup;

        /// <summary>
        /// Get the Visible Image Files grouping structure.
        /// </summary>
        public ImagesImage ImageFilesGroup
        {
            get { return this._imageFilesGroup; }
        }

        /// <summary>
        /// Create a instance of ImageFileGroup.
        /// </summary>
        /// <param name="imgFileGroup">Instance of ImagesImage for grouping the Visible Image Files.</param>
        public ImageFileGroup(ImagesImage imgFileGroup)
        {
            // A null group is only traced, not rejected, so ImageFilesGroup can still return null
            // afterwards.
            if (imgFileGroup == null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "ImageFileGroup", "Parameter imgFileGroup is null."));
            }
            this._imageFilesGroup = imgFileGroup;
        }
    }
}
