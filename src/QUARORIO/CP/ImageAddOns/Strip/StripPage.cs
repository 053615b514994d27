/*
 * Shows the strips of the frames currently selected in a job and hands them to an embedded
 * StripControl, together with the printer's measurement device and the images' color-process
 * settings. Init must run first: it stores the dialog controller that every later call
 * dereferences, and it gives the strip control its initial data. Activate and DeActivate log the
 * page in and out of the controller's GUI updater, and UpdateData rebuilds the view through
 * RefreshControls. Init and RefreshControls both collect strips through ExtractStripsFromJobRoot,
 * which builds on GetSelection.
 */
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using CPSystem = QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.CP.ImageAddOns.Strip
{
    [QUARORIOContextHelp("15")]
    public partial class StripPage : UserControl, IControlExtender,
        IDialogControlInit<IJobElement>
    {
        #region private member
        /// <summary>
        /// Update groups reported through GroupIDList; the constructor registers only
        /// JobImageDetailsChanged.
        /// </summary>
        private List<UpdateGroup> m_groupIDList = new List<UpdateGroup>();
        private IDialogController<IJobElement> m_dialogController;
        // unique id needs for serialisation of controls state
        private Guid m_controlID = new Guid("{EF7D4B8C-C1C4-4604-B6D9-FAA8946DFF4A}");
        private bool _readOnly;
        #endregion

        #region Constructor & Create()
        /// <summary>
        /// Creates a new instance of the StripPage class.
        /// </summary>
        internal StripPage()
        {
            InitializeComponent();
            m_groupIDList.Add(UpdateGroup.JobImageDetailsChanged);
        }

        /// <summary>
        /// Creates a new instance of the StripPage class.
        /// </summary>
        public static StripPage Create()
        {
            return new StripPage();
        }
        #endregion

        #region public members
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                // Forwarded to the embedded strip control so both stay in step; the getter returns
                // only the page's own copy.
                m_stripControl.ReadOnly = value;
            }
        }
        #endregion

        #region IDialogControlInit  Members

        public void Init(IDialogController<IJobElement> controller)
        {
            m_dialogController = controller;
            // Precondition: the selection provider's data root must be an IJob, otherwise job is
            // null and reading its Printer throws.
            IJob job = controller.SelectionProvider.DataRoot as IJob;
            PrinterBase printer = controller.CPSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            List<MeasurementDeviceType> printerList = new List<MeasurementDeviceType>();
            printerList.Add(printer.PrinterInstanceMeasDev);
            // As a side effect, this may disable the strip control when there is no selection or
            // no selected frame.
            IList<IList<IStrip>> stripsOfTheSelection = ExtractStripsFromJobRoot();
            m_stripControl.Init(controller.CPSystem, printerList, controller,stripsOfTheSelection);
        }

        #endregion

        #region IControlExtender Members

        public void Activate()
        {
            // Logs this page into the GUI updater while it is active; DeActivate undoes this with
            // LogOut.
            this.m_dialogController.GUIUpdater.LogIn(this);
            this.m_dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.ProofSetup, Revulytics.EventName.StripNumbersAndSetupInfoShown);
        }

        public void DeActivate()
        {
            this.m_dialogController.GUIUpdater.LogOut(this);
        }

        public Guid ControlID
        {
            get { return m_controlID; }
        }

        /// <summary>
        /// Return the list with all upadte group ID's to register
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return m_groupIDList;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }


        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored, so any update rebuilds the whole strip view.
            RefreshControls((object)this, new EventArgs());
        }

        #endregion

        /// <summary>
        /// Event triggered when the page UI needs to be refreshed
        /// </summary>
        /// <param name="sender">Object who triggered the event</param>
        /// <param name="e">Event args</param>
        private void RefreshControls(object sender, EventArgs e)
        {
            IList<IList<IStrip>> stripsOfTheSelection = ExtractStripsFromJobRoot();

            // ExtractStripsFromJobRoot never returns null, so this returns early on an empty list,
            // for example when no frame is selected; the strip control then keeps its previous
            // content.
            if (stripsOfTheSelection != null && stripsOfTheSelection.Count == 0)
            {
                // no strips skipps all initializations
                return;
            }
            
            IJob job = m_dialogController.SelectionProvider.DataRoot as IJob;
            PrinterBase printer = m_dialogController.CPSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            IList<IJobElement> selection = GetSelection();
            // Defaults passed on when no selected element has an image child: an empty standard
            // ID, a static proof profile and proof type 1.
            Guid standardDevLinkID = Guid.Empty;
            ProfileType typeOfProfile = ProfileType.StaticProofProfile;
            int proofType = 1;

            // Selection cannot be null here, because a null selection makes the extraction return
            // an empty list, which already returned above. Each element with an image overwrites
            // the three values, so with several selected frames the last one holding an image
            // decides them.
            foreach (IJobElement frame in selection)
            {
                IImage croppedImage = GetRootImageFromFrame(frame);
                if (croppedImage != null)
                {
                    Guid detailsStdDevLinkID = croppedImage.ColorProcess.StandardDetailID;
                    proofType = croppedImage.ColorProcess.ProofType;
                    typeOfProfile = croppedImage.ColorProcess.TypeOfProfile;

                    // The standard is looked up for the image's standard detail; if that gives
                    // Guid.Empty, the context standard lookup is tried for the same detail.
                    this.m_dialogController.CPSystem.SystemPools.StdPool.GetStandardIDForStdDetail(detailsStdDevLinkID, out standardDevLinkID);
                    if (standardDevLinkID == Guid.Empty)
                    {
                        this.m_dialogController.CPSystem.SystemPools.StdPool.GetContextStandardIDForStdDetail(detailsStdDevLinkID, out standardDevLinkID);
                    }
                }
            }

            // The measurement device list is rebuilt from the job's printer on every refresh and
            // assigned before the strip control's RefreshControls is called.
            List<MeasurementDeviceType> printerList = new List<MeasurementDeviceType>();
            printerList.Add(printer.PrinterInstanceMeasDev);

            m_stripControl.PrinterMeasDevList = printerList;

            m_stripControl.RefreshControls(this, new StripEventArgs(stripsOfTheSelection, standardDevLinkID, typeOfProfile, proofType));
        }

        /// <summary>
        /// Gets the first image among the children of the provided frame
        /// </summary>
        /// <param name="elem">The frame</param>
        /// <returns>The image, or null if there is none</returns>
        IImage GetRootImageFromFrame(IJobElement elem)
        {
            // Only direct children are searched, and the first IImage in child-list order is
            // returned; an element without children gives null.
            IChilds childs = elem as IChilds;
            if (childs == null)
            {
                return null;
            }

            foreach (IJobElement Elem in childs.ReadOnlyChildsList)
            {
                IImage img = Elem as IImage;
                if (img != null)
                {
                    return img;
                }
            }
            return null;
        }

        /// <summary>
        /// Get strip elements from the job root element
        /// </summary>
        /// <returns>The strips</returns>
        IList<IList<IStrip>> ExtractStripsFromJobRoot()
        {
            IList<IList<IStrip>> stripLists = new List<IList<IStrip>>();
            IList<IJobElement> selection = GetSelection();

            if (selection == null)
            {
                m_stripControl.Enabled = false;
                return stripLists;
            }

            // only frames can be child of the df root
            IList<IJobElement> frames = new List<IJobElement>();
            foreach (IJobElement element in selection)
            {
                if (element is IFrame)
                {
                    frames.Add(element);
                }
            }

            if (frames.Count == 0)
            {
                m_stripControl.Enabled = false;
                return stripLists;
            }


            // Precondition: the data root must implement IChilds, and so must every root child
            // that matches a selected frame; otherwise the casts give null and the loops throw.
            IChilds rootElement = m_dialogController.SelectionProvider.DataRoot as IChilds;

            // The outer loop walks the root's children, so the result follows root order, not
            // selection order: with root F1, F2, F3 and F3 then F1 selected, the result is F1's
            // strips, then F3's. A selected frame with no strips still adds an empty list.
            foreach (IJobElement currentFrame in rootElement.ReadOnlyChildsList)
            {
                foreach (IJobElement selectedFrame in frames)
                {
                    if (selectedFrame.ID == currentFrame.ID)
                    {
                        IList<IStrip> strips = new List<IStrip>();
                        foreach (IJobElement child in (currentFrame as IChilds).ReadOnlyChildsList)
                        {
                            if (child is IStrip)
                            {
                                strips.Add(child as IStrip);
                            }
                        }

                        stripLists.Add(strips);
                    }
                }
            }

            return stripLists;
        }

        /// <summary>
        /// Return the user selection
        /// </summary>
        /// <returns>The list of selected objects</returns>
        IList<IJobElement> GetSelection()
        {
            // Returns null in three cases that callers treat alike: no controller yet because Init
            // has not run, a failed GetSelection call, or an empty selection.
            if (m_dialogController == null)
            {
                return null;
            }

            IList<IJobElement> selection = new List<IJobElement>();
            if (!(m_dialogController.SelectionProvider.GetSelection(ref selection)).Succeeded ||
                selection.Count <= 0)
            {
                return null;
            }
            return selection;
        }

        #region private methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens this page's context help and returns true so the key counts as handled;
            // every other key goes to the base handling.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
