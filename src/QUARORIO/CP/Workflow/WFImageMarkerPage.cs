/*
 * A page of the workflow dialog that shows the marks of the workflow's default image frame in a
 * MarkerControl and writes every edit straight back into that frame. Init stores the dialog
 * controller, and Activate and DeActivate log the page in and out of the controller's GUI updater.
 * Each UpdateData call reloads all values through RefreshControls. The frame is looked up again on
 * every refresh and every edit, so the page keeps no reference to it, and each handler does
 * nothing when no workflow frame can be found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The workflow dialog's marker page: paper tint area, image format, cut format and middle
    /// line marks of the workflow's default image frame, edited with the MarkerControl. Changes
    /// are written to the frame at once; a GUI update reloads the control from it.
    /// </summary>
    public class WFImageMarkerPage : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        /// <summary>
        /// Null until Init runs; every method that reads it either checks it first or runs only
        /// after GetDefaultFrame has found a frame through it.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Filled once in the constructor and handed out through GroupIDList; that property's
        /// setter throws, but the returned list itself can still be changed.
        /// </summary>
        private readonly List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// Every instance returns this same Guid through ControlID.
        /// </summary>
        private readonly Guid _controlID = new Guid("{6E1B3C52-0A47-4F9D-9C3E-2B8D7F4A1E65}");
        private readonly MarkerControl _markerControl;

        public WFImageMarkerPage()
        {
            // The four change events are wired once here and stay wired for the page's lifetime;
            // Dispose calls CleanUp on the control.
            _markerControl = new MarkerControl { Dock = DockStyle.Fill, SetAsDefaultVisible = false };
            _markerControl.ClipChanged += MarkerControlClipChanged;
            _markerControl.BruttoMarkerChanged += MarkerControlBruttoMarkerChanged;
            _markerControl.NettoMarkerChanged += MarkerControlNettoMarkerChanged;
            _markerControl.MiddleMarkerChanged += MarkerControlMiddleMarkerChanged;

            // With AutoScaleMode None the page is not rescaled for font or DPI changes.
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_markerControl);

            _groupIDList.Add(UpdateGroup.IdpWFAddOnsControls);
            _groupIDList.Add(UpdateGroup.MarkerCutFormat);
        }

        #region IDialogControlInit<IWorkflowElement>

        /// <summary>
        /// Only stores the controller; until this runs, Activate and DeActivate return without
        /// doing anything.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
        }

        public void Activate()
        {
            // A missing controller or updater is not treated as an error; the page is simply not
            // logged in.
            if (_dialogController == null || _dialogController.GUIUpdater == null)
                return;

            _dialogController.GUIUpdater.LogIn(this);
        }

        public void DeActivate()
        {
            if (_dialogController == null || _dialogController.GUIUpdater == null)
                return;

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
            // Assigning a new list is not supported and throws.
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Every update reloads the whole page from the workflow's default frame.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored, so every call reloads every value.
            RefreshControls();
        }

        #endregion

        private IFrame GetDefaultFrame()
        {
            // The data root must be an IWorkflow; any other root, or a missing controller, yields
            // null and the callers skip their work.
            IWorkflow workflow = _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow == null || workflow.PrerequisiteJobElements == null)
                return null;

            return workflow.PrerequisiteJobElements.DefaultImageFrame;
        }

        private void RefreshControls()
        {
            IFrame frame = GetDefaultFrame();
            if (frame == null)
                return;

            // Changes are not sent while the stored values are loaded.
            _markerControl.SendChange = false;
            // The direct cast relies on GetDefaultFrame having just found DataRoot to be an
            // IWorkflow; the unit is set first, before any of the frame's values are loaded.
            _markerControl.SetUnit(((IWorkflow)_dialogController.SelectionProvider.DataRoot).Unit);
            _markerControl.SetPaperTintArea(frame.PaperTintArea, frame.PaperTintAreaType);
            _markerControl.SetBruttoMarker(frame.BruttoMark);
            _markerControl.SetNettoMarker(frame.NettoMark);
            _markerControl.SetMiddleMarker(frame.MiddleMark);
            _markerControl.SendChange = true;

            // Outside administrator mode the page shows the values but can't change them.
            Enabled = _dialogController.CPSystem.AdminMode;
        }

        private void MarkerControlClipChanged(object sender, MarkerControl.ClipArgs e)
        {
            IFrame frame = GetDefaultFrame();
            // A null clip is ignored; otherwise the type is stored first and then a new Clip built
            // from the event's clip, so the frame is not handed the event's own object.
            if (frame == null || e.clip == null)
                return;

            frame.PaperTintAreaType = e.clip.PaperTintAreaType;
            frame.PaperTintArea = new Clip(e.clip);
        }

        private void MarkerControlBruttoMarkerChanged(object sender, MarkerControl.BruttoMarkerArgs e)
        {
            IFrame frame = GetDefaultFrame();
            if (frame == null)
                return;

            // The frame's marker objects are changed in place, not replaced; the image-format mark
            // takes only visibility, line style and colour.
            IMarker marker = frame.BruttoMark;
            marker.Appear = e.Appear;
            marker.IsLine = e.IsLine;
            marker.LineType = e.LineType;
            marker.Color = e.Color;
        }

        private void MarkerControlNettoMarkerChanged(object sender, MarkerControl.NettoMarkerArgs e)
        {
            IFrame frame = GetDefaultFrame();
            if (frame == null)
                return;

            // The cut-format mark also takes its four margins from the event.
            INettoMarker marker = frame.NettoMark;
            marker.Appear = e.Appear;
            marker.IsLine = e.IsLine;
            marker.LineType = e.LineType;
            marker.Color = e.Color;
            marker.Left = e.Left;
            marker.Right = e.Right;
            marker.Top = e.Top;
            marker.Bottom = e.Bottom;
        }

        private void MarkerControlMiddleMarkerChanged(object sender, MarkerControl.MiddleMarkerArgs e)
        {
            IFrame frame = GetDefaultFrame();
            if (frame == null)
                return;

            // The middle line also takes its MarkPos.
            IMiddleMarker marker = frame.MiddleMark;
            marker.Appear = e.Appear;
            marker.IsLine = e.IsLine;
            marker.LineType = e.LineType;
            marker.Color = e.Color;
            marker.MarkPos = e.MarkPos;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp runs only for an explicit Dispose, before the base class disposes the
                // child controls.
                _markerControl.CleanUp();
            }
            base.Dispose(disposing);
        }
    }
}
