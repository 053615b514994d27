/*
 * PDF/X property filter choices; NoPDFx, the last one, is 3.
 */
namespace QUARORIO.Types
{
    public enum WorkflowPDFPropertyFilter
    {
        PDFx1a,   
        PDFx3,
        PDFx1a3,
        NoPDFx
    }
}
