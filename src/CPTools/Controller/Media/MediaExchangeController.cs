/*
 * Decides when and how the newer variant of each paper type (a paper type whose NewPaperName is
 * set) is switched into use, both in the paper pool and on the printers linked to it. The decision
 * rests on one date string kept in the database under a fixed id and key. An empty or past date
 * means the exchange is due, a future date postpones it, and the date of DateTime.MaxValue marks
 * it as settled. When the exchange is due, ShowDialog either asks the user through a scheduler
 * dialog or, for an OEM partner, switches every paper type and printer at once. The media exchange
 * dialog lets the user pick per paper type and per printer before the pools are written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.Controller.Dialogs;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.MediaExchangeDialog;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using System.Linq;

namespace CPTools.Controller.Media
{
    public class MediaExchangeController : IMediaExchangeController
    {
        private IPaperPool _paperPool;
        private IPrinterPool _printerPool;
        private IDbCommon _dbCommon;
        /// <summary>
        /// Detail key and id under which the scheduled exchange date is stored as an
        /// invariant-culture short date string (MM/dd/yyyy). IsFirstLaunchOrScheduledTimePassed
        /// reads it, and every path that settles or postpones the exchange writes it.
        /// </summary>
        private const string DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE = "MediaExchangeScheduledDate";
        private const string DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA = "MediaExchangeScheduler";
        private const int DAYS_IN_A_WEEK = 7;
        /// <summary>
        /// Week values handed to the scheduler dialog. CheckTimespanConstraints clamps the value it
        /// returns to the 1 to 52 range, so a postponement lands between 7 and 364 days ahead.
        /// </summary>
        private const int PRESELECTED_POSTPONE_TIME_IN_WEEKS = 2;
        private const int MINIMUM_POSTPONE_TIME_IN_WEEKS = 1;
        private const int MAXIMUM_POSTPONE_TIME_IN_WEEKS = 52;
        private const MediaExchangeType PRESELECTED_MEDIA_EXCHANGE_TYPE = MediaExchangeType.Now;
        private IMediaExchangeSchedulerDlg _schedulerDlg;
        private IMediaExchangeDialogView _mediaExchangeDlg;
        private IMediaExchangePrinterDialogView _printerDlg;
        private OEMPartners _oemPartner;
        /// <summary>
        /// Invoked once at the end of a background update. The constructor adds to it with +=, and
        /// a null argument leaves it null, which is why the call is guarded.
        /// </summary>
        private Action _onProgressComplete;
        /// <summary>
        /// Minimal constructor, enough for UpdateAllMediaInBackground, which needs only the pools
        /// and the database. ShowDialog without a scheduler dialog goes on to use the media
        /// exchange dialog fields, which only the longer constructors set.
        /// </summary>
        public MediaExchangeController(IPaperPool paperPool, IPrinterPool printerPool, IDbCommon dbCommon)
        {
            CheckParams(paperPool, printerPool, dbCommon);
            _paperPool = paperPool;
            _printerPool = printerPool;
            _dbCommon = dbCommon;
        }

        /// <summary>
        /// Chains to the minimal constructor, so the pool checks run before the dialog checks. Both
        /// dialogs are required because ShowMediaExchangeDialog hands them to the dialog controller
        /// together.
        /// </summary>
        public MediaExchangeController(IMediaExchangeDialogView mediaExchangeDlg, IMediaExchangePrinterDialogView printerDialog, IPaperPool paperPool, IPrinterPool printerPool, IDbCommon dbCommon)
            : this(paperPool, printerPool, dbCommon)
        {
            CheckParams(paperPool, printerPool, dbCommon);
            if (mediaExchangeDlg == null)
            {
                throw new ArgumentNullException("mediaExchangeDlg", "New QUARORIO proof media dialog cannot be shown, dialog is null. Media cannot be exchanged at this time");
            }
            if (printerDialog == null)
            {
                throw new ArgumentNullException("printerDialog", "New QUARORIO proof media dialog cannot be shown, dialog is null. Media cannot be exchanged at this time");
            }
            _mediaExchangeDlg = mediaExchangeDlg;
            _printerDlg = printerDialog;
        }

        /// <summary>
        /// Full constructor, used when the scheduler dialog and the OEM partner decide the flow in
        /// ShowDialog.
        /// </summary>
        public MediaExchangeController(IMediaExchangeSchedulerDlg schedulerDlg, IMediaExchangeDialogView mediaExchangeDlg, IMediaExchangePrinterDialogView printerDialog, IPaperPool paperPool, IPrinterPool printerPool, IDbCommon dbCommon, OEMPartners oemPartner, Action onProgressComplete)
            : this(mediaExchangeDlg, printerDialog, paperPool, printerPool, dbCommon)
        {
            if (schedulerDlg == null)
            {
                throw new ArgumentNullException("schedulerDlg", "New QUARORIO proof media dialog cannot be shown, dialog is null. Media cannot be exchanged at this time");
            }
            _schedulerDlg = schedulerDlg;
            _oemPartner = oemPartner;
            _onProgressComplete += onProgressComplete;
        }

        /// <summary>
        /// Without a scheduler dialog, shows the media exchange dialog straight away, ignoring the
        /// stored date and keeping the items' own check states. With one, does nothing unless the
        /// exchange is due. When it is due, a NONE partner gets the scheduler dialog and any other
        /// partner gets the silent update of all media.
        /// </summary>
        public void ShowDialog()
        {
            if (_schedulerDlg == null)
            {
                IMediaExchangeDialogModel model = CreateMediaExchangeModelWithCheckedMedia(false);
                ShowMediaExchangeDialog(model);
                return;
            }
            if (IsFirstLaunchOrScheduledTimePassed())
            {
                if (_oemPartner == OEMPartners.NONE)
                {
                    ShowSchedulerDialog();
                    return;
                }
                UpdateAllMediaInBackgroundInternal();
            }
        }

        /// <summary>
        /// Entry to the silent update, gated by the due date. It is also reached from the Now
        /// choice when no activated paper type has a new name.
        /// </summary>
        public void UpdateAllMediaInBackground()
        {
            if (IsFirstLaunchOrScheduledTimePassed())
            {
                UpdateAllMediaInBackgroundInternal();
            }
        }

        /// <summary>
        /// Reports whether the exchange is due. An empty or missing string, as on first launch,
        /// gives true. The settled marker, the date of DateTime.MaxValue, always parses later than
        /// now and gives false. A postponed date parses as midnight of that day, so the exchange
        /// becomes due from the start of that day. A string not in the MM/dd/yyyy form makes
        /// ParseExact throw FormatException.
        /// </summary>
        private bool IsFirstLaunchOrScheduledTimePassed()
        {
            string scheduledExchangeDate;
            _dbCommon.ReadDbInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE, out scheduledExchangeDate);
            if (!string.IsNullOrEmpty(scheduledExchangeDate) &&
                DateTime.ParseExact(scheduledExchangeDate, "d", CultureInfo.InvariantCulture) > DateTime.Now)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Preloads the dialog with Now, two weeks and the 1 to 52 range. Only an OK result is
        /// acted on, so cancelling leaves the stored date untouched and the exchange stays due.
        /// </summary>
        private void ShowSchedulerDialog()
        {
            _schedulerDlg.MediaExchangeType = PRESELECTED_MEDIA_EXCHANGE_TYPE;
            _schedulerDlg.PostponeExchangeTime = PRESELECTED_POSTPONE_TIME_IN_WEEKS;
            _schedulerDlg.MinimumSelectableTime = MINIMUM_POSTPONE_TIME_IN_WEEKS;
            _schedulerDlg.MaximumSelectableTime = MAXIMUM_POSTPONE_TIME_IN_WEEKS;

            if (_schedulerDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                HandleSchedulerDlgResult();
            }
        }

        private void HandleSchedulerDlgResult()
        {
            MediaExchangeType selectedExchangedType = _schedulerDlg.MediaExchangeType;
            switch (selectedExchangedType)
            {
                // If any activated paper type has a new name, the dialog is shown with every item
                // and printer pre-checked. Otherwise the background update runs, which still
                // writes the settled marker and fires the callback.
                case MediaExchangeType.Now:
                    if (_paperPool.GetActivatedPaperTypesArray().Any(x => !String.IsNullOrEmpty(x.NewPaperName)))
                    {
                        IMediaExchangeDialogModel model = CreateMediaExchangeModelWithCheckedMedia(true);
                        ShowMediaExchangeDialog(model);
                    }
                    else
                    {
                        UpdateAllMediaInBackground();
                    }
                    break;
                case MediaExchangeType.Later:
                    // The week count is clamped, so 0 becomes 1 and 60 becomes 52. With the
                    // preselected 2 weeks, the date is now plus 14 days. Only the date part is
                    // stored, so the time of day is dropped.
                    int postponeExchangeTimeInWeeks = CheckTimespanConstraints(_schedulerDlg.PostponeExchangeTime);
                    DateTime postponeExchangeDateTime = DateTime.Now + TimeSpan.FromDays(postponeExchangeTimeInWeeks * DAYS_IN_A_WEEK);
                    // A failed write is raised as ApplicationException rather than ignored, since
                    // the old date would otherwise remain in place.
                    if (!_dbCommon.WriteDbInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE,
                        postponeExchangeDateTime.ToString("d", CultureInfo.InvariantCulture)))
                    {
                        throw new ApplicationException(String.Format("{0}{1}", "Could not write to database. Db key: ",
                            MediaExchangeController.DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE));
                    }
                    break;
                // Stores the same marker that a completed exchange writes, so
                // IsFirstLaunchOrScheduledTimePassed returns false from then on and neither paper
                // types nor printers are changed.
                case MediaExchangeType.Never:
                    if (!_dbCommon.WriteDbInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE,
                        DateTime.MaxValue.ToString("d", CultureInfo.InvariantCulture)))
                    {
                        throw new ApplicationException(String.Format("{0}{1}", "Could not write to database. Db key: ",
                            MediaExchangeController.DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE));
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds one list item per activated paper type with a non-blank new name, and under it
        /// one item per printer linked to that paper type. Checked is ORed with overrideChecked:
        /// with false, each item keeps the state its constructor gave it; with true, every item and
        /// printer starts checked.
        /// </summary>
        private IMediaExchangeDialogModel CreateMediaExchangeModelWithCheckedMedia(bool overrideChecked)
        {
            IMediaExchangeDialogModel model = new MediaExchangeDialogModel();
            {
                foreach (PaperTypeClass paperType in _paperPool.GetActivatedPaperTypesArray().Where(paperType => !string.IsNullOrWhiteSpace(paperType.NewPaperName)))
                {
                    MediaExchangeListItem listItem = new MediaExchangeListItem(paperType);
                    listItem.Checked |= overrideChecked;

                    foreach (PrinterBase linkedPrinter in _printerPool.GetPrintersForPaperType(paperType.ID))
                    {
                        MediaExchangePrinterListItem printerItem = new MediaExchangePrinterListItem(linkedPrinter);
                        printerItem.Checked |= overrideChecked;

                        listItem.PrinterDialogModel.Printers.Add(printerItem);
                    }

                    model.Media.Add(listItem);
                }
            }

            return model;
        }

        /// <summary>
        /// The dialog controller shares the model object, so edits made in the dialog land in the
        /// model directly. On OK, the checked states are written to the pools and the exchange is
        /// marked settled. On cancel, nothing is written and the stored date stays as it was.
        /// </summary>
        private void ShowMediaExchangeDialog(IMediaExchangeDialogModel model)
        {
            QUARORIO.CP.Dialogs.Interfaces.IMediaExchangeDialogController controller = new CPTools.Controller.MediaExchangeDialog.MediaExchangeDialogController(model);
            controller.Init(_mediaExchangeDlg,_printerDlg);
            if (_mediaExchangeDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                UpdateMediaPool(model);
                if (!_dbCommon.WriteDbInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE, DateTime.MaxValue.ToString("d", CultureInfo.InvariantCulture)))
                {
                    throw new ApplicationException(String.Format("{0}{1}", "Could not write to database. Db key: ", MediaExchangeController.DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE));
                }
            }
        }

        private int CheckTimespanConstraints(int timeFromDialog)
        {
            if (timeFromDialog < MINIMUM_POSTPONE_TIME_IN_WEEKS)
            {
                return MINIMUM_POSTPONE_TIME_IN_WEEKS;
            }
            else if (timeFromDialog > MAXIMUM_POSTPONE_TIME_IN_WEEKS)
            {
                return MAXIMUM_POSTPONE_TIME_IN_WEEKS;
            }
            else
            {
                return timeFromDialog;
            }
        }

        private void CheckParams(IPaperPool paperPool, IPrinterPool printerPool, IDbCommon dbCommon)
        {
            if (paperPool == null)
            {
                throw new ArgumentNullException("dlgpaperPool", "New QUARORIO proof media dialog cannot be shown, dialog is null. Media cannot be exchanged at this time");
            }
            if (printerPool == null)
            {
                throw new ArgumentNullException("printerPool", "New QUARORIO proof media dialog cannot be shown, dialog is null. Media cannot be exchanged at this time");
            }
            if (dbCommon == null)
            {
                throw new ArgumentNullException("db", "New QUARORIO proof media dialog cannot be shown, DbCommon is null. Media cannot be exchanged at this time");
            }
        }

        /// <summary>
        /// Printer states are pushed first, per dialog item. Then every paper type in the pool is
        /// visited, not only the activated ones. One that appears in the dialog takes the item's
        /// Checked value if it differs from its Tag's NewPaperNameInUse. One that does not appear,
        /// has a non-blank new name, is not yet in use and shares no new name with a dialog item is
        /// switched on. Only the changed paper types are passed to UpdatePapers.
        /// </summary>
        private void UpdateMediaPool(IMediaExchangeDialogModel model)
        {
            foreach (IMediaExchangeListItem mediaItem in model.Media)
            {
                UpdatePrinterPool(mediaItem.PrinterDialogModel);
            }

            List<PaperTypeClass> paperTypesToUpdate = new List<PaperTypeClass>();
            foreach (PaperTypeClass paperType in _paperPool.GetPaperTypesArray())
            {
                // SingleOrDefault throws if two dialog items carry the same paper type ID, and
                // yields null for paper types that were not shown.
                IMediaExchangeListItem mediaItem = model.Media.SingleOrDefault(x => x.PaperTypeID == paperType.ID);
                if (mediaItem != null && mediaItem.Tag.NewPaperNameInUse != mediaItem.Checked)
                {
                    paperType.NewPaperNameInUse = mediaItem.Checked;
                    paperTypesToUpdate.Add(paperType);
                }
                else if ((!string.IsNullOrWhiteSpace(paperType.NewPaperName)) &&
                    (!paperType.NewPaperNameInUse) &&
                    (!model.Media.Any(x => x.Tag.NewPaperName == paperType.NewPaperName)))
                {
                    paperType.NewPaperNameInUse = true;
                    paperTypesToUpdate.Add(paperType);
                }
            }
            _paperPool.UpdatePapers(paperTypesToUpdate);
        }

        /// <summary>
        /// Each printer item whose Checked differs from its printer's media flag gets the flag set,
        /// and only that printer is updated through UpdatePrinterPoolOnly. Unchanged printers are
        /// not written.
        /// </summary>
        private void UpdatePrinterPool(IMediaExchangePrinterDialogModel model)
        {

            foreach (IMediaExchangePrinterListItem printerItem in model.Printers)
            {
                if (printerItem.Tag.Media.NewPaperNameInUse != printerItem.Checked)
                {
                    printerItem.Tag.Media.NewPaperNameInUse = printerItem.Checked;
                    _printerPool.UpdatePrinterPoolOnly(printerItem.Tag);
                }
            }
        }

        /// <summary>
        /// Switches on the new paper name for every paper type that has one. It does the same for
        /// every installed printer whose media's paper type has one, skipping imposition proofer
        /// printers and printers without media. The settled marker is written next, and the
        /// completion callback runs only after that write succeeds.
        /// </summary>
        private void UpdateAllMediaInBackgroundInternal()
        {
            List<PaperTypeClass> paperTypesToUpdate = new List<PaperTypeClass>();
            foreach (var paperType in _paperPool.GetPaperTypesArray())
            {
                if (!String.IsNullOrWhiteSpace(paperType.NewPaperName))
                {
                    paperType.NewPaperNameInUse = true;
                    paperTypesToUpdate.Add(paperType);
                }
            }
            _paperPool.UpdatePapers(paperTypesToUpdate);
            foreach (var printer in _printerPool.GetAllInstalledPrinters())
            {
                if (printer.PrinterTypeID != QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId && printer.Media != null)
                {
                    // Looks the paper type up again in the pool by the printer's media paper type.
                    // A printer whose paper type the pool does not return (null) is left alone.
                    PaperTypeClass paper = _paperPool.GetPaperType(printer.Media.PaperType);
                    if (paper != null && !String.IsNullOrEmpty(paper.NewPaperName))
                    {
                        printer.Media.NewPaperNameInUse = true;
                        _printerPool.UpdatePrinterPoolOnly(printer);
                    }
                }
            }
            if (!_dbCommon.WriteDbInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE,
                            DateTime.MaxValue.ToString("d", CultureInfo.InvariantCulture)))
            {
                throw new ApplicationException(String.Format("{0}{1}", "Could not write to database. Db key: ",
                    MediaExchangeController.DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE));
            }
            if (_onProgressComplete != null)
            {
                _onProgressComplete();
            }
        }
    }
}
