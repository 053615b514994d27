/*
 * Fills paper-size settings from a spooler's page setup. It prefers a device mode saved by the
 * persistance helper and falls back to the printer's own current settings when none is saved. Init
 * must supply that helper; without it UpdatePaperSizeWidthAndHeight returns false. PaperSize
 * reports hundredths of an inch, so values are divided by 100 and tagged with InchUnit.
 */
using System;
using System.Drawing.Printing;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CP.ImpositionProofer
{
    internal class ImpositionProoferMediaSizeManagement : TraceBase<ImpositionProoferMediaSizeManagement>, IImpositionProoferMediaSizeManagement
    {
        public static readonly Guid InchUnit = new Guid("7075b751-7ee7-49fa-8ac1-9c8b120ddbc7");
        private ISpoolerDocumentPropertiesPersistance _spoolerDocumentPropertiesPersistance;

        public void Init(ISpoolerDocumentPropertiesPersistance spoolerDocumentPropertiesPersistance)
        {
            _spoolerDocumentPropertiesPersistance = spoolerDocumentPropertiesPersistance;
        }

        /// <summary>
        /// Returns false when not initialised, or after logging any exception from reading the page
        /// setup. For example, a PaperSize of 850 by 1100 becomes Width 8.5 and Height 11.0.
        /// </summary>
        public bool UpdatePaperSizeWidthAndHeight(ref PaperSizeSettings paperSizeSettings, string spooler)
        {
            try
            {
                if(_spoolerDocumentPropertiesPersistance == null)
                {
                    Trace(TraceLevels.Info, "ImpositionProoferMediaSizeManagement is not initialised.");
                    return false;
                }
                bool isRoll;
                var paperSize = GetPaperSize(spooler, out isRoll);
                paperSizeSettings.Width = paperSize.Width / 100.0;
                paperSizeSettings.Height = paperSize.Height / 100.0;
                paperSizeSettings.Unit = InchUnit;
                paperSizeSettings.Roll = isRoll;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return true;
        }

        private PaperSize GetPaperSize(string spooler, out bool isRoll)
        {
            // Roll is the default; only a paper source whose name contains "sheet", in any letter
            // case, marks the media as sheets.
            isRoll = true;
            IntPtr ptrDevModeOutput = _spoolerDocumentPropertiesPersistance.GetSavedSettings(spooler);

            PrinterSettings printerSettings = new PrinterSettings();
            if (ptrDevModeOutput != IntPtr.Zero)
            {
                // The saved mode is applied to both the printer settings and its default page
                // settings, so the page size read below comes from it.
                printerSettings.SetHdevmode(ptrDevModeOutput);
                printerSettings.DefaultPageSettings.SetHdevmode(ptrDevModeOutput);
            }
            else
            {
                Trace(TraceLevels.Verbose, "Media Size set from Windows spooler settings.");
                // Naming the printer makes PrinterSettings take its default page settings from
                // that spooler's current driver configuration.
                printerSettings.PrinterName = spooler;
            }

            PaperSize paperSize = printerSettings.DefaultPageSettings.PaperSize;
            if (printerSettings.DefaultPageSettings.PaperSource.SourceName.ToLower().Contains("sheet"))
            {
                isRoll = false;
            }

            return paperSize;
        }
    }
}
