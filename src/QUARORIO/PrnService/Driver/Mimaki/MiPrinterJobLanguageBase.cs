/*
 * Base job language: StartPage records the page margins for subclasses, and EndPage rebuilds the
 * page output with the end command in front.
 */
using System.IO;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiPrinterJobLanguageBase : IPrinterJobLanguage
    {
        protected PageMargins _margins;

        public virtual void StartPage(string jobName, IcpPage page, IImageInfo imageInfo, IRasterObj rasterObj, ref byte[] outData)
        {
            _margins = page.HwPageSettings.PageMargins;
        }

        public virtual void EndPage(ref byte[] outData)
        {
            using (var stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);

                // The end command is written first, and any existing outData is appended after it.
                // With null outData, the result holds the end command alone.
                MiCommands.End(writer);
                if (outData != null)
                {
                    writer.Write(outData);
                }
                writer.Flush();
                stream.Flush();
                // Flushing first ensures ToArray returns everything written; the result replaces
                // the caller's array through ref.
                outData = stream.ToArray();
            }
        }
    }
}
