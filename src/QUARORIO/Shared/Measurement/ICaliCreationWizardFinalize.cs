using System;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Interface CP Controller finalization step used for CP Control browser with type: CaliWizard/CaliCreationWizardFinalize.aspx
    /// </summary>
    public interface ICaliCreationWizardFinalize : ICaliCreationWizardBase
    {
        #region Properties

        /// <summary>
        /// Property Status.
        /// </summary>
        CaliCreationWizardFinalizeStatus Status { get; }

        /// <summary>
        /// Property StatusMessage.
        /// </summary>
        string StatusMessage { get; }

        /// <summary>
        /// Property IsCancelEnabled.
        /// </summary>
        Boolean IsCancelEnabled { get; }

        /// <summary>
        /// Property ProgressBarValue.
        /// </summary>
        Int32 ProgressBarValue { get; }

        /// <summary>
        /// Read this together with Status after each UpdateControl event to refresh the navigation
        /// buttons.
        /// </summary>
        Boolean IsBackButtonEnabled { get; }

        /// <summary>
        /// This is separate from IsCancelEnabled, so close and cancel can be enabled independently.
        /// </summary>
        Boolean IsCloseButtonEnabled { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Start finalization in background.
        /// </summary>
        void StartAsync();

        /// <summary>
        /// Cancel creating CP Control.
        /// </summary>
        void Cancel();

        #endregion

        #region Events

        /// <summary>
        /// Update user controls.
        /// </summary>
        event EventHandler<EventArgs> UpdateControl;

        #endregion
    }
}
