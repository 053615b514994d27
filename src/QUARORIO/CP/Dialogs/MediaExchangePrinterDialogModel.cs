/*
 * Wraps each printer in a checkable list item for a media exchange dialog and turns the checked
 * items into one summary label. An item starts checked when its printer's media reports the new
 * paper name in use. The dialog model holds only the items and the source and target media names.
 */
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.Dialogs
{
    public class MediaExchangePrinterListItem : IMediaExchangePrinterListItem
    {

        public MediaExchangePrinterListItem(PrinterBase printer)
        {
            // The initial check state comes from the printer's current media state. Name and
            // PrinterID read through Tag on every call.
            Checked = printer.Media.NewPaperNameInUse;
            Tag = printer;
        }


        public bool Checked
        {
            get; set;
        }

        public string Name
        {
            get { return Tag.PrinterName; }
        }

        public Guid PrinterID
        {
            get { return Tag.PrinterID; }
        }

        public PrinterBase Tag
        {
            get; private set;
        }
    }

    public class MediaExchangePrinterDialogModel : IMediaExchangePrinterDialogModel
    {

        public MediaExchangePrinterDialogModel()
        {
            Printers = new List<IMediaExchangePrinterListItem>();
        }

        public MediaExchangePrinterDialogModel(string sourceMedia, string targetMedia) : this()
        {
            SourceMedia = sourceMedia;
            TargetMedia = targetMedia;
        }

        public IList<IMediaExchangePrinterListItem> Printers
        {
            get; private set;
        }

        public override string ToString()
        {
            // This test has to come before the all-checked test, because All is true on an empty
            // list. Without it, an empty list would also match that branch.
            if (Printers.Count == 0 || Printers.All(printer => !printer.Checked))
            {
                return "-";
            }

            if (Printers.All(printer => printer.Checked))
            {
                return Resources.MediaExchangeDialog_AllPrintersSelected;
            }

            // Otherwise the checked names are joined in list order with ", ". For example, with A,
            // B and C where A and C are checked, the label is "A, C".
            StringBuilder names = new StringBuilder();
            foreach (var printer in Printers)
            {
                if (printer.Checked)
                {
                    if (names.Length > 0)
                    {
                        names.Append(", ");
                    }

                    names.Append(printer.Name);
                }
            }

            return names.ToString();
        }

        public string SourceMedia
        {
            get; private set;
        }

        public string TargetMedia
        {
            get; private set;
        }
    }
}
