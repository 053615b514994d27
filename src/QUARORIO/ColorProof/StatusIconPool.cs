/*
 * Loads each job status icon once from the embedded resources, in a large and a small size, and
 * maps numeric state codes to them. Each pool holds its own twenty bitmaps. The constructor builds
 * them in Init before any lookup can run. The getters return the same Image instances on every
 * call. Job lookups switch over PaperStates values and image lookups over ImageStatus values. Any
 * code that is not listed yields null, so callers must handle a missing icon.
 */
using System.Drawing;
using QUARORIO.CP.Properties;

namespace QUARORIO.ColorProof
{
    public class StatusIconPool
    {
        #region Private Fields

        /// <summary>
        /// Large icons. Each is created once in Init and handed out by reference, so a caller that
        /// disposes or draws on one changes what later lookups return.
        /// </summary>
        private Image _cancelImage;
        private Image _errrorImage;
        private Image _finishedImage;
        private Image _holdImage;
        private Image _printImage;
        private Image _readyImage;
        private Image _waitImage;
        private Image _waitUserImage;
        private Image _ripImg;
        private Image _inHistoryImagesDeleted;
        /// <summary>
        /// Small icons, filled in Init alongside the large set and paired one-to-one with it.
        /// </summary>
        private Image _cancelImgSmall;
        private Image _errorImgSmall;
        private Image _finishedImgSmall;
        private Image _holdImgSmall;
        private Image _printImgSmall;
        private Image _readyImgSmall;
        private Image _waitImgSmall;
        private Image _waitUserImgSmall;
        private Image _ripImgSmall;
        private Image _inHistoryImagesDeletedSmall;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads every icon eagerly, so constructing a pool reads all twenty resources even if only
        /// one size is ever used.
        /// </summary>
        public StatusIconPool()
        {
            Init();
        }

        #endregion

        /// <summary>
        /// Wraps each resource in a new Bitmap, so the pool keeps its own copies. The large
        /// archived icon comes from Infostatus_archived_large, while the other large icons use the
        /// unsuffixed resource names.
        /// </summary>
        private void Init()
        {
            _cancelImgSmall = new Bitmap(Resources.Infostatus_cancelled_small);
            _errorImgSmall = new Bitmap(Resources.Infostatus_error_small);
            _finishedImgSmall = new Bitmap(Resources.Infostatus_finished_small);
            _holdImgSmall = new Bitmap(Resources.Infostatus_hold_small);
            _printImgSmall = new Bitmap(Resources.Infostatus_printing_small);
            _readyImgSmall = new Bitmap(Resources.Infostatus_ready_small);
            _waitImgSmall = new Bitmap(Resources.Infostatus_waiting_for_nesting_small);
            _waitUserImgSmall = new Bitmap(Resources.Infostatus_waiting_for_user_small);
            _ripImgSmall = new Bitmap(Resources.Infostatus_ripping_small);
            _inHistoryImagesDeletedSmall = new Bitmap(Resources.Infostatus_archived_small);

            _cancelImage = new Bitmap(Resources.Infostatus_cancelled);
            _errrorImage = new Bitmap(Resources.Infostatus_error);
            _finishedImage = new Bitmap(Resources.Infostatus_finished);
            _holdImage = new Bitmap(Resources.Infostatus_hold);
            _printImage = new Bitmap(Resources.Infostatus_printing);
            _readyImage = new Bitmap(Resources.Infostatus_ready);
            _waitImage = new Bitmap(Resources.Infostatus_waiting_for_nesting);
            _waitUserImage = new Bitmap(Resources.Infostatus_waiting_for_user);
            _ripImg = new Bitmap(Resources.Infostatus_ripping);
            _inHistoryImagesDeleted = new Bitmap(Resources.Infostatus_archived_large);
        }

        #region Public Methods

        /// <summary>
        /// Several states share one icon. For example, state_prep and state_last both give the hold
        /// image, and state_completed gives the ready image, not the finished one. Any state
        /// outside the switch, including out-of-range integers, leaves icon null.
        /// </summary>
        public Image GetJobStatusIcon(int state)
        {
            Image icon = null;

            switch (state)
            {
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_cancel:
                    icon = _cancelImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_completed:
                    icon = _readyImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_error:
                    icon = _errrorImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_prep:
                    icon = _holdImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_last:
                    icon = _holdImage;
                    break;

                // Preparing, analysing, paused and printing jobs all show the print image, as
                // pouring does below.
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_preparing:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_analize:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_paused:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_printing:
                    icon = _printImage;
                    break;

                // Waiting and exporting jobs share the wait image.
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_waiting:
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_export:
                    icon = _waitImage;
                    break;

                // Partly finished, finished and submitted jobs all show the finished image.
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_p_finished:
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_finished:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_submitted: // Because it does not make sense for the queue
                    icon = _finishedImage;
                    break;

                // A job waiting for user input gets its own icon, distinct from the plain wait
                // image.
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_input_needed:
                    icon = _waitUserImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_pouring:
                    icon = _printImage;
                    break;

                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_rip_process:
                    icon = _ripImg;
                    break;

                // Jobs whose images were deleted show the archived icon.
                case (int) QUARORIO.CPTypes.System.Constants.PaperStates.state_ImagesDeleted:
                    icon = _inHistoryImagesDeleted;
                    break;
            }

            return icon;
        }

        /// <summary>
        /// Mirrors GetJobStatusIcon case for case but returns the small bitmaps. Keep the two
        /// switches in step, so that a state shows the same status at both sizes.
        /// </summary>
        public Image GetJobStatusIconSmall(int state)
        {
            Image icon = null;

            switch (state)
            {
                // Cancelled maps to the small cancel icon, just as the large lookup does.
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_cancel:
                    icon = _cancelImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_completed:
                    icon = _readyImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_error:
                    icon = _errorImgSmall;
                    break;

                // Both state_prep and state_last fall on the small hold icon.
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_prep:
                    icon = _holdImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_last:
                    icon = _holdImgSmall;
                    break;

                // The four working states, plus pouring, map to the small print icon.
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_preparing:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_analize:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_paused:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_printing:
                    icon = _printImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_waiting:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_export:
                    icon = _waitImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_p_finished:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_finished:
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_submitted: // Just because it does not make sense for a queue.
                    icon = _finishedImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_input_needed:
                    icon = _waitUserImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_pouring:
                    icon = _printImgSmall;
                    break;

                // Ripping has its own small icon.
                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_rip_process:
                    icon = _ripImgSmall;
                    break;

                case (int)QUARORIO.CPTypes.System.Constants.PaperStates.state_ImagesDeleted:
                    icon = _inHistoryImagesDeletedSmall;
                    break;
            }

            return icon;
        }

        /// <summary>
        /// Reuses job icons for image status. A charged image shows the ready icon and a needed
        /// image shows the error icon. Any other value returns null, and no fallback icon is
        /// chosen.
        /// </summary>
        public Image GetImageStatusIcon(int state)
        {
            switch (state)
            {
                case (int) QUARORIO.CPTypes.System.Constants.ImageStatus.state_charged:
                    return _readyImage; 

                case (int) QUARORIO.CPTypes.System.Constants.ImageStatus.state_needed:
                    return _errrorImage; 

                // Unknown image states return null rather than a default image.
                default: 
                    return null; 
            } 
        }

        /// <summary>
        /// Small counterpart of GetImageStatusIcon, with the same two mappings and the same null
        /// default.
        /// </summary>
        public Image GetImageStatusIconSmall(int state)
        {
            switch(state)
            {
                case (int) QUARORIO.CPTypes.System.Constants.ImageStatus.state_charged:
                    return _readyImgSmall; 

                case (int) QUARORIO.CPTypes.System.Constants.ImageStatus.state_needed:
                    return _errorImgSmall; 

                // As in the large lookup, every unlisted value returns null.
                default: 
                    return null; 
            } 
        }

        #endregion
    }
}
