/*
 * Adds to the view's strip parameters the paths of the TIFF, PDF, template and wedge XML files
 * found in the import folder, plus an output folder. The strips controller fills these in and
 * passes the object to its validator and installer.
 */
using QUARORIO.CP.Strip.StripsTD;
namespace QUARORIO.CP.Strips.StripsTD
{
    public class StripParamsTD : ViewStripParamsTD
    {
        public string TiffFile
        {
            get;
            set;
        }

        public string PdfFile
        {
            get;
            set;
        }

        public string TplFile
        {
            get;
            set;
        }

        public string PCIWedgeFile
        {
            get;
            set;
        }

        public string OutputFolder
        {
            get;
            set;
        }
    }
}
