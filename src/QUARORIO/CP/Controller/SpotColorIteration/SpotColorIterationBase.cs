/*
 * Forwards spot color iteration notifications to a shared SpotColorIterationController: the
 * iteration status, the result of loading spot colors, and the progress of that loading.
 * Subclasses can override each virtual hook.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Wizard;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
    [LogAttribute("SpotColorIteration")]
    internal class SpotColorIterationBase : DialogController
    {
        /// <summary>
        /// Set once in the constructor and read by every hook. A null controller already throws in
        /// the base initializer when Factory is read.
        /// </summary>
        private readonly SpotColorIterationController controller;

        /// <summary>
        /// Uses the controller's factory with edit-based-on access and without showing deactivated
        /// items.
        /// </summary>
        public SpotColorIterationBase(SpotColorIterationController controller)
            : base(controller.Factory, DialogAccessLevel.EditBasedOn, false)
        {
            this.controller = controller;
        }
        
        #region Properties

        public SpotColorIterationController Controller
        {
            get { return controller; }
        }

        #endregion

        /// <summary>
        /// Each hook passes its arguments to the controller unchanged. An override that skips the
        /// base call stops that notification from reaching the controller.
        /// </summary>
        protected virtual void OnIterationStatusChanged(string message, int progress, ProgressBarType progressBarType)
        {
            controller.OnIterationStatusChanged(message, progress, progressBarType);
        }

        protected virtual void OnLoadSpotColorsStatusChanged(IQuarorioResult result)
        {
            controller.OnLoadSpotColorsStatusChanged(result);
        }

        protected virtual void OnLoadingSpotColorsProgressChanged(int progress, string spotColorName)
        {
            controller.OnLoadingSpotColorsProgressChanged(progress, spotColorName);
        }
    }
}
