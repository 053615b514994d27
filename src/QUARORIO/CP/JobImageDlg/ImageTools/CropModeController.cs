/*
 * Holds the current crop mode, starting at WidthHeight, and notifies subscribers through
 * CropModeChanged each time the CropMode property is set, passing the new mode in a
 * CropModeEventArgs.
 */
using System;
using QUARORIO.BasicTypes.States;
namespace QUARORIO.CP.JobImageDlg.ImageTools {
    internal class CropModeController {

        #region Events
        public event CropModeEventHandler CropModeChanged;
        #endregion Events

        #region Fields
        CropMode _cropMode = CropMode.WidthHeight;
        #endregion Fields

        #region Constructors
        public CropModeController() {
        }
        #endregion Constructors
        #region Properties
        public CropMode CropMode {
            get { return _cropMode; }
            set {
                _cropMode = value;
                // The event is raised on every assignment, even when the value is unchanged, and
                // is skipped when nothing has subscribed.
                if (CropModeChanged != null) {
                    CropModeChanged(this, new CropModeEventArgs(_cropMode));
                }
            }
        }
        #endregion Properties
    } // class CropModeController

    /// <summary>
    /// Event class for CropMode 
    /// </summary>
    internal class CropModeEventArgs : EventArgs {
        private CropMode _cropMode;

        #region Constructors
        public CropModeEventArgs(CropMode cropMode) {
            _cropMode = cropMode;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Setting this changes only this args object, not the controller that raised the event.
        /// </summary>
        public CropMode CropMode {
            get { return _cropMode; }
            set { _cropMode = value; }
        }
        #endregion
    } // class CropModeEventArgs
}
