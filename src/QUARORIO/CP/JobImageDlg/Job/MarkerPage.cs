/*
 * Edits the marker settings of a group of frames through one MarkerControl. A refresh loads the
 * first frame's values into the control. Each change event from the control is then written to
 * every frame that GetFrames finds at that moment. The frames are the frames in the controller's
 * current selection or, when there are none, the job's image frames. Init must run before Activate
 * or DeActivate, because those use the controller without a null check. While the page is logged
 * in, the GUI updater's Frame and MarkerCutFormat groups trigger UpdateData, which reloads the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;

namespace QUARORIO.CP.JobImageDlg.Job
{
    /// <summary>
    /// The job dialog's marker page: paper tint area, image format, cut format and middle line
    /// marks of the selected frames (all image frames of the job when no frame is selected),
    /// edited with the MarkerControl. The first frame's markers are shown; a change is written to
    /// every one of the frames.
    /// </summary>
    public class MarkerPage : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        private IDialogController<IJobElement> _dialogController;
        private readonly List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// The same ID in every instance, by which the GUI updater knows the page.
        /// </summary>
        private readonly Guid _controlID = new Guid("{B4F0D27A-6C15-4E83-A1D9-3F52C8E07B19}");
        private readonly MarkerControl _markerControl;

        public MarkerPage()
        {
            _markerControl = new MarkerControl { Dock = DockStyle.Fill, SetAsDefaultVisible = false };
            // The four handlers are wired once for the control's lifetime. Each one writes only
            // its own marker group to the frames.
            _markerControl.ClipChanged += MarkerControlClipChanged;
            _markerControl.BruttoMarkerChanged += MarkerControlBruttoMarkerChanged;
            _markerControl.NettoMarkerChanged += MarkerControlNettoMarkerChanged;
            _markerControl.MiddleMarkerChanged += MarkerControlMiddleMarkerChanged;

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_markerControl);

            // The update groups whose changes make the GUI updater call UpdateData.
            _groupIDList.Add(UpdateGroup.Frame);
            _groupIDList.Add(UpdateGroup.MarkerCutFormat);
        }

        #region IDialogControlInit<IJobElement>

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
        }

        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            // The list is fixed by the constructor; assigning a new one throws.
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored, so any update in the page's groups reloads everything from
            // the first frame.
            RefreshControls();
        }

        #endregion

        /// <summary>
        /// The selected frames; without a selected frame, every image frame of the job.
        /// </summary>
        private List<IFrame> GetFrames()
        {
            List<IFrame> frames = new List<IFrame>();
            // Before Init there are no frames. A refresh then disables the page, and the change
            // handlers loop over nothing.
            if (_dialogController == null)
                return frames;

            IList<IJobElement> selection = new List<IJobElement>();
            // A failed selection query adds no frames, so the code falls through to the job's
            // image frames.
            var result = _dialogController.SelectionProvider.GetSelection(ref selection);
            if (result.Succeeded)
            {
                foreach (IJobElement element in selection)
                {
                    if (element is IFrame)
                        frames.Add((IFrame)element);
                }
            }

            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            // The fallback runs only when the selection gave no frame. For example, a selection
            // holding only non-frame elements uses all of the job's image frames.
            if (frames.Count == 0 && job != null)
            {
                foreach (IJobElement element in FrameUtil.GetImageFrames(job))
                {
                    if (element is IFrame)
                        frames.Add((IFrame)element);
                }
            }
            return frames;
        }

        private void RefreshControls()
        {
            List<IFrame> frames = GetFrames();
            // The page stays disabled until a later refresh finds frames.
            if (frames.Count == 0)
            {
                Enabled = false;
                return;
            }

            // Only the first frame is shown. When the frames differ, an edit overwrites that
            // marker group on all of them with the shown values.
            IFrame frame = frames[0];

            // Changes are not sent while the stored values are loaded.
            _markerControl.SendChange = false;
            // The unit comes from the first frame's layout, looked up in the system's unit pool.
            _markerControl.SetUnit(frame.Layout.GetLayoutUnit(_dialogController.CPSystem.SystemPools.Units.GetPoolDic()));
            _markerControl.SetPaperTintArea(frame.PaperTintArea, frame.PaperTintAreaType);
            _markerControl.SetBruttoMarker(frame.BruttoMark);
            _markerControl.SetNettoMarker(frame.NettoMark);
            _markerControl.SetMiddleMarker(frame.MiddleMark);
            _markerControl.SendChange = true;

            Enabled = true;
        }

        private void MarkerControlClipChanged(object sender, MarkerControl.ClipArgs e)
        {
            // A null clip leaves every frame unchanged.
            if (e.clip == null)
                return;

            foreach (IFrame frame in GetFrames())
            {
                frame.PaperTintAreaType = e.clip.PaperTintAreaType;
                // Each frame gets its own Clip built from the event's clip instead of the event's
                // object itself.
                frame.PaperTintArea = new Clip(e.clip);
            }
        }

        private void MarkerControlBruttoMarkerChanged(object sender, MarkerControl.BruttoMarkerArgs e)
        {
            foreach (IFrame frame in GetFrames())
            {
                // The frame's existing marker object is changed in place; no marker is assigned to
                // the frame.
                IMarker marker = frame.BruttoMark;
                marker.Appear = e.Appear;
                marker.IsLine = e.IsLine;
                marker.LineType = e.LineType;
                marker.Color = e.Color;
            }
        }

        private void MarkerControlNettoMarkerChanged(object sender, MarkerControl.NettoMarkerArgs e)
        {
            foreach (IFrame frame in GetFrames())
            {
                INettoMarker marker = frame.NettoMark;
                marker.Appear = e.Appear;
                marker.IsLine = e.IsLine;
                marker.LineType = e.LineType;
                marker.Color = e.Color;
                // Besides the common line settings, the netto marker takes the four edge values
                // from the event.
                marker.Left = e.Left;
                marker.Right = e.Right;
                marker.Top = e.Top;
                marker.Bottom = e.Bottom;
            }
        }

        private void MarkerControlMiddleMarkerChanged(object sender, MarkerControl.MiddleMarkerArgs e)
        {
            foreach (IFrame frame in GetFrames())
            {
                IMiddleMarker marker = frame.MiddleMark;
                marker.Appear = e.Appear;
                marker.IsLine = e.IsLine;
                marker.LineType = e.LineType;
                marker.Color = e.Color;
                // The middle marker also takes its mark position.
                marker.MarkPos = e.MarkPos;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp runs only when disposing from code, not from a finalizer.
                _markerControl.CleanUp();
            }
            base.Dispose(disposing);
        }
    }
}
