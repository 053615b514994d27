/*
 * Wraps one paper type as an entry in the media exchange list. The source and target media names
 * and the ID are read live from the wrapped PaperTypeClass, and Checked starts from its
 * NewPaperNameInUse flag. A printer dialog model is built once from the two names.
 */
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using System;

namespace QUARORIO.CPTypes.MediaExchangeDialog
{
    public class MediaExchangeListItem : IMediaExchangeListItem
    {
        public MediaExchangeListItem(PaperTypeClass paperType)
        {
            Tag = paperType;
            Checked = paperType.NewPaperNameInUse;
            // Must run after Tag is set, since SourceMedia and TargetMedia read through Tag; a
            // null paperType already fails on the line before.
            PrinterDialogModel = new MediaExchangePrinterDialogModel(SourceMedia, TargetMedia);
        }

        public bool Checked
        {
            get;
            set;
        }

        public string SourceMedia
        {
            get
            {
                return Tag.OrgPaperName;
            }
        }

        public string TargetMedia
        {
            get
            {
                return Tag.NewPaperName;
            }
        }

        public Guid PaperTypeID
        {
            get
            {
                return Tag.ID;
            }
        }

        public IMediaExchangePrinterDialogModel PrinterDialogModel 
        { 
            get; private set; 
        }

        public PaperTypeClass Tag 
        { 
            get; private set; 
        }
    }
}
