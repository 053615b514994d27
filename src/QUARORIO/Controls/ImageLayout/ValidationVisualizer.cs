/*
 * Reflects validation results on image-layout previews and image-list entries. It subscribes to an
 * error list: changes to that list refresh the display at once, while Validate calls are debounced
 * through a one-second timer. Each refresh reads the list into per-element maps of the first
 * error, warning and info message, plus a job-layout-error flag. It then gives each preview one
 * icon, chosen by priority (error over warning over info over none), under that preview's lock.
 * Finally it records the state in StateInfo, updates the image list and passes the flag to the
 * visualization callback.
 */
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CP.Preview;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using QUARORIO.BasicTypes.States;
using System.Timers;
using QUARORIO.Controls.Properties;
using QUARORIO.Controls.ImageList;

namespace QUARORIO.Controls.ImageLayout
{
    [ComVisible(false)]
    public sealed class ValidationVisualizer : IErrorPoolSubscriber
    {
        #region private member variables

        /// <summary>
        /// This is the debounce interval in milliseconds. Elapsed runs on a thread-pool thread,
        /// since no SynchronizingObject is set.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(1000);

        private ImageLayoutControl _control;
        private IPreviewItemAccess _previewItemAccess;
        private IUpdateValidationVisualization _updateValidationVisualization;
        private IErrorList _errorList;
        private IErrorObserver _errorObserver;

        private readonly Bitmap _errIcon;
        private readonly Bitmap _warningIcon;
        private readonly Bitmap _infoIcon;

        /// <summary>
        /// Latest state and message per element ID, filled in by UpdateDrawingConstraints and
        /// exposed through StateInfo.
        /// </summary>
        private Dictionary<Guid, IStateInfoDescription> _stateInfo;
        private ImageListControl _imageListControl;

        #endregion

        /// <summary>
        /// The constructor is private, so instances come only from Create, which also sets the
        /// control and callbacks.
        /// </summary>
        private ValidationVisualizer()
        {
            //update image pane only when the errorObserver is not notidied for a quite long time interval
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);

            _errIcon = Resources.imgError;
            _warningIcon = Resources.imgWarning;
            _infoIcon = Resources.imginfo;

            _stateInfo = new Dictionary<Guid, IStateInfoDescription>();
        }

        public static ValidationVisualizer Create(ImageLayoutControl control,
                                                  IPreviewItemAccess previewItemAccess,
                                                  IUpdateValidationVisualization
                                                  updateValidationVisualization)
        {
            // Returns null instead of throwing when any dependency is missing, so callers must
            // check the result.
            if (control == null || previewItemAccess == null || updateValidationVisualization == null)
            {
                return null;
            }

            ValidationVisualizer instance = new ValidationVisualizer();

            instance._control = control;
            instance._previewItemAccess = previewItemAccess;
            instance._updateValidationVisualization = updateValidationVisualization;

            return instance;
        }

        public ImageListControl ImageListControl
        {
            // UpdateDrawingConstraints calls this control without a null check on every refresh,
            // so it is expected to be set before the first error-list change.
            set
            {
                _imageListControl = value;
            }
        }

        #region IErrorPoolSubscriber

        /// <summary>
        /// Stores the observer and list and hooks ErrorListChanged, so later list changes trigger
        /// an immediate refresh. Any exception is traced and reported as false.
        /// </summary>
        bool IErrorPoolSubscriber.Subscribe(IErrorObserver errorObserver, IErrorList errorList)
        {
            try
            {
                _errorObserver = errorObserver;
                _errorList = errorList;
                _errorList.ErrorListChanged += ErrorPoolChanged;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        #endregion

        #region events
        /// <summary>
        /// Stopping and restarting the timer pushes the refresh back a full second on each call.
        /// Calls at 0, 0.4 and 0.9 s give one refresh at about 1.9 s.
        /// </summary>
        void IErrorPoolSubscriber.Validate()
        {
            if (_timer.Enabled)
            {
                _timer.Stop();
            }

            _timer.Start();
        }

        #endregion

        #region Properties

        public Dictionary<Guid, IStateInfoDescription> StateInfo
        {
            get { return _stateInfo; }
        }

        #endregion

        #region private methods

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stops the timer first so that one burst of Validate calls leads to a single refresh.
            _timer.Stop();

            ErrorPoolChanged(this, new EventArgs());
        }


        /// <summary>
        /// The three steps must run in this order: collect results, update the icons and state,
        /// then draw. Any exception is traced and swallowed, so a failed refresh leaves the
        /// previous display.
        /// </summary>
        private void ErrorPoolChanged(Object sender, EventArgs e)
        {
            try
            {
                int errorNumber;
                Dictionary<Guid, string> elementAndHighestErrMessage;
                Dictionary<Guid, string> elementAndHighestWarningMessage;
                Dictionary<Guid, string> elementAndHighestInfoMessage;
                bool hasJobLayouError = false;

                ProcessValidationResults(out errorNumber,
                                         out elementAndHighestErrMessage,
                                         out elementAndHighestWarningMessage,
                                         out elementAndHighestInfoMessage,
                                         ref hasJobLayouError);

                UpdateDrawingConstraints(errorNumber,
                                         elementAndHighestErrMessage,
                                         elementAndHighestWarningMessage,
                                         elementAndHighestInfoMessage);

               Draw(hasJobLayouError);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.ToString());
            }
        }

        private void Draw(bool hasJobLayouError)
        {
            _updateValidationVisualization.Draw(hasJobLayouError);
           
        }

        /// <summary>
        /// update the error and warning icons and error messages for all previews
        /// </summary>
        private void UpdateDrawingConstraints(int errorNumber,
                                              Dictionary<Guid, string> elementAndHighestErrMessage,
                                              Dictionary<Guid, string> elementAndHighestWarningMessage,
                                              Dictionary<Guid, string> elementAndHighestInfoMessage)
        {
            // errorNumber counts entries of every rank (the same count bounds the warning and info
            // loops), so zero means the list is empty and every preview is reset.
            if (errorNumber > 0)
            {
                // If there is at least one error, Sync object is needed
                object previewSync = new object();

                foreach (ILayoutPreview layoutPreview in _control.GetLayoutPreviewWrapperCollection())
                {
                    if (layoutPreview is QuarorioLayoutPreviewWrapper)
                    {
                        QuarorioLayoutPreviewWrapper previewWrapper = (QuarorioLayoutPreviewWrapper)layoutPreview;

                        #region It is necessary to block preview image...
                        IFrameTreePreviewItem previewItem = previewWrapper.DbValue as IFrameTreePreviewItem;

                        // Previews whose value is not an IFrameTreePreviewItem lock a local object
                        // instead, so the Enter/Exit pairing is the same on both paths.
                        object previewLock = previewItem == null ? previewSync : previewItem.PreviewLock;

                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(previewLock, ref lockTaken);
                            // The preview bitmap is read while the lock is held and passed into
                            // the state args, so the icon is combined with a consistent image.
                            Bitmap bmpPreview = previewItem == null ? null : previewItem.Preview;
                        #endregion

                        if (previewWrapper.DbValue is QUARORIO.Caching.Interfaces.IElement)
                        {
                            Guid id = ((QUARORIO.Caching.Interfaces.IElement)previewWrapper.DbValue).ID;
                            ImageStateEventArgs imageStateEventArgs; //State info
                            string message;
                            // The error check comes first; each matched branch ends in continue,
                            // and the finally block still releases the lock when continue leaves
                            // the try.
                            if (elementAndHighestErrMessage.ContainsKey(id))
                            {
                                // Part which update preview...
                                imageStateEventArgs = new ImageStateEventArgs(_errIcon,
                                                                              elementAndHighestErrMessage[id],
                                                                              bmpPreview);
                                _control.preview_ChangeImageState(previewWrapper, imageStateEventArgs);

                                // Part which update file...
                                message = elementAndHighestErrMessage[id];
                                if (_stateInfo.ContainsKey(id))
                                {
                                    _stateInfo[id].State = ImageStatus.HasProblems;
                                    _stateInfo[id].StateMessage = message;
                                }
                                else
                                {
                                    // Only the error state keeps its message in StateInfo; warning
                                    // and info states store an empty message.
                                    _stateInfo.Add(id, new StateInfoDescription(ImageStatus.HasProblems, message));
                                }

                                // Update File name
                                _imageListControl.RefreshImageState(id, ImageStatus.HasProblems, imageStateEventArgs);

                                continue;
                            }

                            ImageStateEventArgs imageStateWarningEventArgs;
                            if (elementAndHighestWarningMessage.ContainsKey(id))
                            {
                                // Part which update preview...
                                imageStateWarningEventArgs = new ImageStateEventArgs(_warningIcon,
                                                                                     elementAndHighestWarningMessage[id],
                                                                                     bmpPreview);
                                _control.preview_ChangeImageState(previewWrapper, imageStateWarningEventArgs);

                                // Part which update file...
                                if (_stateInfo.ContainsKey(id))
                                {
                                    _stateInfo[id].State = ImageStatus.Warning;
                                    _stateInfo[id].StateMessage = string.Empty;
                                }
                                else
                                {
                                    _stateInfo.Add(id, new StateInfoDescription(ImageStatus.Warning, string.Empty));
                                }

                                // Update File name
                                _imageListControl.RefreshImageState(id, ImageStatus.Warning, imageStateWarningEventArgs);

                                continue;
                            }

                            ImageStateEventArgs imageStateInfoEventArgs;

                            if (elementAndHighestInfoMessage.ContainsKey(id))
                            {
                                // Part which update preview...
                                imageStateInfoEventArgs = new ImageStateEventArgs(_infoIcon,
                                                                                  elementAndHighestInfoMessage[id],
                                                                                  bmpPreview);
                                _control.preview_ChangeImageState(previewWrapper, imageStateInfoEventArgs);

                                // Part which update file...
                                if (_stateInfo.ContainsKey(id))
                                {
                                    // An info message still shows its icon on the preview, but the
                                    // element is recorded as Ready.
                                    _stateInfo[id].State = ImageStatus.Ready;
                                    _stateInfo[id].StateMessage = string.Empty;
                                }
                                else
                                {
                                    _stateInfo.Add(id, new StateInfoDescription(ImageStatus.Ready, string.Empty));
                                }

                                // Update File name
                                _imageListControl.RefreshImageState(id, ImageStatus.Ready, imageStateInfoEventArgs);

                                continue;
                            }

                            // With no message for this element, its icon is cleared. StateInfo is
                            // updated only if it already has an entry; no new entry is added.
                            ImageStateEventArgs imageStateEventArgs1 = new ImageStateEventArgs(null,
                                                                                               string.Empty,
                                                                                               bmpPreview);
                            _control.preview_ChangeImageState(previewWrapper, imageStateEventArgs1);

                            if (_stateInfo.ContainsKey(id))
                            {
                                _stateInfo[id].State = ImageStatus.Ready;
                                _stateInfo[id].StateMessage = string.Empty;
                            }

                            // Update File name
                            _imageListControl.RefreshImageState(id, ImageStatus.Ready, imageStateEventArgs1);
                        }
                        #region It is necessary to block preview image
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(previewLock);
                            }
                        }
                        #endregion
                    }
                }
            }
            else
            {
                // No errors
                object previewSync = new object();

                foreach (ILayoutPreview layoutPreview in _control.GetLayoutPreviewWrapperCollection())
                {
                    if (layoutPreview is QuarorioLayoutPreviewWrapper)
                    {
                        QuarorioLayoutPreviewWrapper previewWrapper = (QuarorioLayoutPreviewWrapper)layoutPreview;

                        #region It is necessary to block preview image...
                        IFrameTreePreviewItem previewItem = previewWrapper.DbValue as IFrameTreePreviewItem;

                        object previewLock = previewItem == null ? previewSync : previewItem.PreviewLock;

                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(previewLock, ref lockTaken);
                            Bitmap bmpPreview = previewItem == null ? null : previewItem.Preview;
                        #endregion

                            // This reset path sets PreviewState and the image on the wrapper
                            // directly, rather than going through preview_ChangeImageState.
                            ImageStateEventArgs imageStateEventArgs = new ImageStateEventArgs(null, string.Empty, bmpPreview);
                            previewWrapper.PreviewState = imageStateEventArgs;
                            previewWrapper.SetPreviewImage(bmpPreview);

                            Guid id = ((QUARORIO.Caching.Interfaces.IElement)previewWrapper.DbValue).ID;
                            if (_stateInfo.ContainsKey(id))
                            {
                                _stateInfo[id].State = ImageStatus.Ready;
                                _stateInfo[id].StateMessage = string.Empty;
                            }

                            // Update File name
                            _imageListControl.RefreshImageState(id, ImageStatus.Ready, imageStateEventArgs);

                        #region It is necessary to block preview image
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(previewLock);
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Makes three passes over the list, one per rank. In each pass the first entry for an
        /// element, in list order, is the one kept.
        /// </summary>
        private void ProcessValidationResults(out int errorNumber,
                                              out Dictionary<Guid, string> elementAndHighestErrMessage,
                                              out Dictionary<Guid, string> elementAndHighestWarningMessage,
                                              out Dictionary<Guid, string> elementAndHighestInfoMessage,
                                              ref bool hasJobLayouError)
        {
            //change Error state and messages
            errorNumber = _errorList.GetNumberOfErrors();
            elementAndHighestErrMessage = new Dictionary<Guid, string>();
            // The flag is reset on entry, so a job-layout error from an earlier refresh does not
            // carry over.
            hasJobLayouError = false;
              for (int i = 0; i < _errorList.GetNumberOfErrors(); i++)
            {
                if (_errorList.GetErrorMessageRank(i) == MsgRank.Error)
                {
                    // Job-layout errors only set the flag and are not mapped to an element. For
                    // [Warning A, Error A, Error B in Job_Layout] the result is errors {A},
                    // warnings {A} and flag true, and A is shown with the error icon.
                    if ((UpdateGroup)_errorList.GetErrorGroup(i) == UpdateGroup.Job_Layout)
                    {
                        hasJobLayouError = true;
                    }
                    else if (!elementAndHighestErrMessage.ContainsKey(_errorList.GetElementID(i)))
                    {
                        elementAndHighestErrMessage.Add(_errorList.GetElementID(i), _errorList.GetErrorDescription(i));
                    }
                }
            }

            //change warning updates
            elementAndHighestWarningMessage = new Dictionary<Guid, string>();
            for (int i = 0; i < _errorList.GetNumberOfErrors(); i++)
            {
                if (_errorList.GetErrorMessageRank(i) == MsgRank.Warning &&
                    !elementAndHighestWarningMessage.ContainsKey(_errorList.GetElementID(i)))
                {
                    elementAndHighestWarningMessage.Add(_errorList.GetElementID(i), _errorList.GetErrorDescription(i));
                }

            }

            //change info updates
            elementAndHighestInfoMessage = new Dictionary<Guid, string>();
            for (int i = 0; i < _errorList.GetNumberOfErrors(); i++)
            {
                if (_errorList.GetErrorMessageRank(i) == MsgRank.Info &&
                    !elementAndHighestInfoMessage.ContainsKey(_errorList.GetElementID(i)))
                {
                    elementAndHighestInfoMessage.Add(_errorList.GetElementID(i), _errorList.GetErrorDescription(i));
                }
            }
        }
        #endregion
    }
}
