/*
 * Shows one printer's details in a scrollable WinForms panel: a header with name and images, then
 * boxes for status, printer type, loaded media, ink set, connection and media that could not be
 * loaded, then a refresh button. Callers push values through write-only properties, most of which
 * only set a label text. The medium setters and the unloadable-media members also resize their
 * group box and call OnCollapseExpand, which restacks every box below the status box and also
 * handles each box's ShowHideChanged event. The Connection setter turns its string into link text,
 * a target in LinkData and a ConnectionType in Tag, and the link click handler reads these to open
 * a browser or a printer queue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Class for handling the general printer info.
    /// </summary>
    public class OutputDetailsGeneral : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mGeneralRefreshButton;
        private System.Windows.Forms.Label mName;
        private System.Windows.Forms.Panel mLinePanel;
        private QUARORIO.Controls.QUARORIOGroupBox mStatusGb;
        private QUARORIO.Controls.QUARORIOGroupBox mInkSetGb;
        private QUARORIO.Controls.QUARORIOGroupBox mConnectionGb;
        private System.Windows.Forms.Label mErrorLabel;
        private System.Windows.Forms.Label mJobLabel;
        private System.Windows.Forms.Label mStatusLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mMediaGb;
        private System.Windows.Forms.Label mPrinterMediumLabel;
        private System.Windows.Forms.Label mMediumLengthLabel;
        private System.Windows.Forms.Label mCPMediumLabel;
        private System.Windows.Forms.Label mInkSetLabel;
        /// <summary>
        /// The first link of this label holds the target in LinkData and the ConnectionType in Tag.
        /// The Connection setter writes both, and mConnectionLabel_LinkClicked reads them.
        /// </summary>
        private System.Windows.Forms.LinkLabel mConnectionLabel;
        private System.Windows.Forms.Panel mImagePanel;
        private System.Windows.Forms.TableLayoutPanel mImageTableLayoutPanel;
        private System.Windows.Forms.Panel mPrinterImagePanel;
        private System.Windows.Forms.PictureBox mPrinterImage;
        protected System.Windows.Forms.PictureBox mPrinterStatusImage;
        private System.Windows.Forms.Label _SelectedMediaPrompt;
        private System.Windows.Forms.Label _LoadedMediumInPrinterPrompt;
        private System.Windows.Forms.Label lblPingTime;
        private System.Windows.Forms.Label lblPingFail;
        private System.Windows.Forms.Label mPrinterMediumSizeLabel;
        /// <summary>
        /// Starts hidden. Its height is 45 px for the header and template row, plus 20 px for each
        /// label added at runtime.
        /// </summary>
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxUnloadableMedias;
        /// <summary>
        /// Designer label that serves as the first row and as the template for runtime labels,
        /// which copy its size, font, anchor, margin and left edge.
        /// </summary>
        private System.Windows.Forms.Label labelUnloadableMediaFirstEntry;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterType;
        private System.Windows.Forms.Label lblPrinterType;
        private System.Windows.Forms.Label lblMeasurementDevice;

        /// <summary>
        /// Starts empty rather than null, so the Count checks in OnCollapseExpand work during
        /// construction.
        /// </summary>
        Dictionary<string, List<string>> _unloadableMedia = new Dictionary<string, List<string>>();
        /// <summary>
        /// Labels created at runtime for the unloadable-media box. The designer's first-entry label
        /// is not in this list.
        /// </summary>
        List<Label> _dynamicUnloadableMediaLabels = new List<Label>();

        /// <summary>
        /// Constructor, inits everything.
        /// </summary>
        public OutputDetailsGeneral()
        {
            // Creates the controls and wires ShowHideChanged of all six group boxes to
            // OnCollapseExpand, so collapsing any of them restacks the panel.
            InitializeComponent();

            // Must follow InitializeComponent, which creates the controls coloured here.
            Init();
            // Re-stacks the boxes from their real heights. The designer locations overlap: the
            // status box ends at 159 + 112 = 271, while the printer type box starts at 260.
            OnCollapseExpand(this, new EventArgs());

            // Runs after the designer code so the localised titles replace its literal texts.
            SetLocalisedStrings();
        }

        /// <summary>
        /// Sets all values of this panel.
        /// </summary>
        /// 
        private void Init()
        {
            // The palette colour replaces the fixed colour the designer sets on the header line
            // and on every group box line.
            mLinePanel.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);

            mMediaGb.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
            mConnectionGb.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
            mInkSetGb.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
            mStatusGb.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
            quarorioGroupBoxUnloadableMedias.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
            gbPrinterType.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.FormHeaderLine);
        }

        #region Properties

        /// <summary>
        /// Sets the printer name.
        /// </summary>
        public string PrinterName
        {
            // Write-only, like every property here except RefreshButton. The label has
            // AutoEllipsis, so a name wider than 244 px is cut off with an ellipsis.
            set { mName.Text = value; }
        }

        /// <summary>
        /// Sets the image to show.
        /// </summary>
        public Image PrinterImage
        {
            // The picture box zooms its background image, so the image is scaled to fit 92 × 100
            // px and keeps its aspect ratio.
            set { mPrinterImage.BackgroundImage = value; }
        }

        /// <summary>
        /// Sets the image showing the status.
        /// </summary>
        public Image PrinterStatusImage
        {
            // Stretched to 32 × 32 px, to the right of the printer image near the bottom of the
            // image panel.
            set { mPrinterStatusImage.Image = value; }
        }
      
        /// <summary>
        /// Sets the prrinter status.
        /// </summary>
        public string PrinterStatus
        {
            set { mStatusLabel.Text = value; }
        }

        /// <summary>
        /// Sets the printer errors.
        /// </summary>
        public string PrinterError
        {
            // The error label is 48 px high, against 17 px for the other status rows, which leaves
            // room for longer messages.
            set { mErrorLabel.Text = value; }
        }

        /// <summary>
        /// Sets the printer jobs.
        /// </summary>
        public string PrintJobs
        {
            // The value fills the {0} placeholder of the localised jobs text.
            set { mJobLabel.Text = string.Format(Resources.GUIElements_OutputDetailsGeneral_JobsInQueue, value);}
        }
        /// <summary>
        /// Shown in the first row of the printer type box. MeasurementDevice fills the row below
        /// it, at y 46.
        /// </summary>
        public string PrinterType
        {
            set { lblPrinterType.Text = value; }
        }
        public string MeasurementDevice
        {
            set { lblMeasurementDevice.Text = value; }
        }
        /// <summary>
        /// Sets the ColorProof medium.
        /// </summary>
        public string CPMedium
        {
            // Unlike the two printer medium setters, this one never changes the media box height.
            // Its row sits under the "selected in software" prompt.
            set { mCPMediumLabel.Text = value; }
        }

        /// <summary>
        /// Sets the printersmedium.
        /// </summary>
        public string PrinterMedium
        {
            // In the height check, null and empty both count as no value, while whitespace counts
            // as a value.
            set 
            { 
               mPrinterMediumLabel.Text = value;
               // Both medium setters call this, so the box height matches the current pair of
               // values whatever order they are set in.
               UpdatePrinterMediumHeight();
            }
        }

        /// <summary>
        /// Second of the two printer values. For example, an empty PrinterMedium with any
        /// PrinterMediumSize text still gives the 163 px box.
        /// </summary>
        public string PrinterMediumSize
        {
            set
            {
                mPrinterMediumSizeLabel.Text = value;
                UpdatePrinterMediumHeight();                
            }
        }

        /// <summary>
        /// Sets the length of the ColorProof medium.
        /// </summary>
        public string CPMediumLength
        {
            // Sits at y 75, which is the last row still shown when the media box shrinks to 94 px.
            set { mMediumLengthLabel.Text = value; }
        }

        /// <summary>
        /// Sets the ink set name.
        /// </summary>
        public string InkSet
        {
            set { mInkSetLabel.Text = value; }
        }

        /// <summary>
        /// Sets the Connection used for the printer.
        /// </summary>
        public string Connection
        {
            // Two formats are read. A value starting with "TcpIp" is a comma list of key:value
            // pairs. Any other value is colon-separated, with the type in the first part. Only the
            // label's first link is used, and value must not be null.
            set
            {
                // LinkData is built with +=, so it is cleared first to drop the previous
                // connection's data.
                mConnectionLabel.Links[0].LinkData = string.Empty;
                // Cleared so that the "fill only when empty" checks below start from blank text.
                mConnectionLabel.Text = string.Empty;

                // StartsWith is case-sensitive here, so "tcpip:A" takes the other branch, where
                // the type match ignores case.
                if (value.StartsWith("TcpIp"))
                {
                    // Example: "TcpIp:A,Hostname:B" shows "Hostname:B" and links to A. A non-empty
                    // Hostname wins wherever it stands, because the TcpIp item only fills an empty
                    // text. An item's value is only the text between its first and second colon.
                    var values = value.Split(',');

                    foreach (var item in values)
                    {
                        // An item without a colon gives one part and is skipped, so "TcpIp:A,note"
                        // ignores "note".
                        var itemValue = item.Split(':');
                        if (itemValue.Length > 1)
                        {
                            var key = itemValue[0].Trim();
                            var strValue = itemValue[1].Trim();

                            // Keys are trimmed and then compared case-sensitively, so " Hostname :
                            // B" matches but "hostname:B" is ignored.
                            if (key == "TcpIp")
                            {
                                mConnectionLabel.Links[0].Tag = ConnectionType.TcpIp;
                                mConnectionLabel.Enabled = true;
                                if (string.IsNullOrWhiteSpace(mConnectionLabel.Text))
                                {
                                    // The whole trimmed item is shown, key included, so "TcpIp:A"
                                    // appears as "TcpIp:A".
                                    mConnectionLabel.Text = item.Trim();
                                }
                                // Several TcpIp items are joined without separators, so
                                // "TcpIp:A,TcpIp:B" links to "AB".
                                mConnectionLabel.Links[0].LinkData += strValue;
                            }
                            else if (key == "Hostname")
                            {
                                if (!string.IsNullOrWhiteSpace(strValue))
                                {
                                    mConnectionLabel.Text = item.Trim();
                                }
                            }
                        }
                    }

                    // Reached when no TcpIp item had a colon and no Hostname was filled. For
                    // "TcpIpX" the raw value is shown, LinkData stays empty, and Tag and Enabled
                    // keep their earlier values.
                    if (string.IsNullOrWhiteSpace(mConnectionLabel.Text)) mConnectionLabel.Text = value;
                }
                else
                {
                    // The whole value is shown unchanged, type prefix included.
                    mConnectionLabel.Text = value;

                    // Example: "Spooler: Q" gives LinkData "Q". Later parts are trimmed and joined
                    // without separators, so "x:a:b" gives "ab".
                    String[] splittedValue = value.Split(':');

                    mConnectionLabel.Links[0].LinkData = string.Empty;

                    // counter numbers the parts from 1, so only the first part picks the type and
                    // each later part feeds LinkData. A value with no colon has one part and
                    // leaves LinkData empty.
                    int counter = 0;
                    foreach (string val in splittedValue)
                    {
                        counter++;
                        switch (counter)
                        {
                            case 1:
                                // Matching is case-insensitive and by substring, so any first part
                                // containing "tcpip" or "spooler" sets the type. Anything else
                                // leaves Tag as it was.
                                if (val.ToLower().Contains("tcpip"))
                                {
                                    mConnectionLabel.Links[0].Tag = ConnectionType.TcpIp;
                                    mConnectionLabel.Enabled = true;
                                }
                                else if (val.ToLower().Contains("spooler"))
                                {
                                    mConnectionLabel.Links[0].Tag = ConnectionType.Spooler;
                                    mConnectionLabel.Enabled = true;
                                }
                                break;
                            default:
                                mConnectionLabel.Links[0].LinkData += val.Trim();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second row of the connection box, at y 52.
        /// </summary>
        public string PingDelayTime
        {
            set{lblPingTime.Text = value;}
        }

        /// <summary>
        /// Third row of the connection box, at y 75.
        /// </summary>
        public string PingTimeOutCount
        {
            set { lblPingFail.Text = value; }
        }

        public Dictionary<string, List<string>> UnloadableMedia
        {
            set 
            { 
                // The caller's dictionary itself is kept, so each later layout reads its Count as
                // it is at that moment.
                _unloadableMedia = value;
                // Value must not be null. The layout runs only after the labels are rebuilt,
                // because OnCollapseExpand reads the box's FullHeight.
                quarorioGroupBoxUnloadableMedias.Visible = _unloadableMedia.Count > 0;
                // For an empty dictionary this hides the box again and restores the single "-"
                // row.
                SizeAndFillUnloadableMediaControl();
                OnCollapseExpand(this, new EventArgs());
            }
        }

        /// <summary>
        /// Shows free text in the unloadable-media box, one label per line, without touching
        /// _unloadableMedia. OnCollapseExpand therefore only moves the box when that dictionary has
        /// entries. sText must not be null.
        /// </summary>
        public void MUnloadableMedia(string sTitle, string sText)
        {
            // Now set the control
            RemoveDynamicUnloadableMediaLabels();
            // Shown even for empty text, whereas the UnloadableMedia setter hides the box when it
            // has nothing to list.
            quarorioGroupBoxUnloadableMedias.Visible = true;
            this.quarorioGroupBoxUnloadableMedias.Title = sTitle;
            // The template label is blanked and every line goes into a dynamic label, so the first
            // row stays empty.
            labelUnloadableMediaFirstEntry.Text = "";

            // "\\n" is the two characters backslash and n, so text with literal escapes is split
            // too. "\r\n" is listed before "\n" and "\r" so a Windows line break counts once
            // instead of leaving an empty line. Empty lines are kept, and each one gets its own
            // label.
            string[] separator = {"\\n","\r\n","\n","\r"};
            // Example: "a\r\nb" gives two lines and two runtime labels under the blank template
            // row, so the box grows from 45 to 85 px. An empty sText still yields one empty line,
            // giving 65 px.
            string[] strLine = sText.Split(separator, StringSplitOptions.None);
                        
            foreach(string sEntry in strLine)
                AddUnloadableMediaLabel(sEntry);

            this.quarorioGroupBoxUnloadableMedias.Refresh();
            OnCollapseExpand(this, new EventArgs());
        }

        /// <summary>
        /// Changes only the title; the box's visibility and rows stay as they are.
        /// </summary>
        public void SetTitle(string title)
        {
            // Null or empty falls back to the localised default title.
            if(string.IsNullOrEmpty(title))
            {
                this.quarorioGroupBoxUnloadableMedias.Title = Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia;
            }
            else
            {
                this.quarorioGroupBoxUnloadableMedias.Title = title;
            }
        }
        #endregion


        /// <summary>
        /// The designer hides this button. Callers reach it here to show it and handle its click,
        /// and OnCollapseExpand places it below the last box whether it is visible or not.
        /// </summary>
        public Button RefreshButton
        {
            get { return mGeneralRefreshButton; }
        }

        #region Private Methods

        /// <summary>
        /// Sets the control, so all items get dislayed.
        /// </summary>
        private void SizeAndFillUnloadableMediaControl()
        {
            // An empty dictionary goes back to a single "-" row at minimum height, and the box is
            // hidden.
            if (_unloadableMedia.Count == 0)
            {
                RemoveDynamicUnloadableMediaLabels();
                // Set controls to minimum size
                quarorioGroupBoxUnloadableMedias.FullHeight = 45;
                quarorioGroupBoxUnloadableMedias.Height = 45;
                quarorioGroupBoxUnloadableMedias.Controls.Add(this.labelUnloadableMediaFirstEntry);
                this.labelUnloadableMediaFirstEntry.Text = "-";

                quarorioGroupBoxUnloadableMedias.Visible = false;
            }
            else
            {
                RemoveDynamicUnloadableMediaLabels();

                // Only the zero test reads this counter. It marks the first key, which goes into
                // the template label instead of a new one.
                int iControlCounter = 0;
                // Example: {"X":["a","b"],"Y":["c"]} gives the rows X, "   a", "   b", Y, "   c".
                // The first key reuses the template label and the other four are added, so the
                // height grows from 45 to 45 + 4 × 20 = 125.
                foreach (KeyValuePair<string, List<string>> entry in _unloadableMedia)
                {
                    if (iControlCounter == 0)
                    {
                        labelUnloadableMediaFirstEntry.Text = entry.Key;
                    }
                    else
                    {
                        AddUnloadableMediaLabel(entry.Key);
                    }
                    iControlCounter++;

                    // Media names are indented by three spaces under their key.
                    foreach (string MediaName in entry.Value)
                    {
                        AddUnloadableMediaLabel("   " + MediaName);
                        iControlCounter++;
                    }   

                    
                }

            }
            // Repaints the box after its rows have changed.
            quarorioGroupBoxUnloadableMedias.Refresh();
        }

        /// <summary>
        /// Resets the box to 45 px, which is the header plus the template row, and detaches the
        /// labels added at runtime. The template label stays.
        /// </summary>
        private void RemoveDynamicUnloadableMediaLabels()
        {
            // Set controls to minimum size
            quarorioGroupBoxUnloadableMedias.FullHeight = 45;
            quarorioGroupBoxUnloadableMedias.Height = 45;

            // Only labels recorded in the list are detached, so the template label and any other
            // children of the box stay.
            foreach (Label ControlToRemove in _dynamicUnloadableMediaLabels)
            {
                this.quarorioGroupBoxUnloadableMedias.Controls.Remove(ControlToRemove);
            }

            // A new list replaces the old one, so the next label added starts a fresh record.
            _dynamicUnloadableMediaLabels = new List<Label>();
        }

        /// <summary>
        /// Adds a label to the QUARORIOGroupBoxPrinter
        /// </summary>
        /// <param name="Text">The text the label contains</param>
        private void AddUnloadableMediaLabel(string Text)
        {
            Label LblAdd = new Label();
            
            // Recorded at once, so that RemoveDynamicUnloadableMediaLabels can detach it later.
            _dynamicUnloadableMediaLabels.Add(LblAdd);

            // Size makes every row 223 × 17 px, which with the 3 px gap gives the 20 px row pitch
            // used below.
            LblAdd.Size = labelUnloadableMediaFirstEntry.Size;
            LblAdd.Font = labelUnloadableMediaFirstEntry.Font;
            LblAdd.Anchor = labelUnloadableMediaFirstEntry.Anchor;
            LblAdd.AutoEllipsis = labelUnloadableMediaFirstEntry.AutoEllipsis;
            LblAdd.Margin = labelUnloadableMediaFirstEntry.Margin;
            LblAdd.Left = labelUnloadableMediaFirstEntry.Left;
            // The new label goes 20 px (17 + 3) below whichever control was added to the box last.
            // Labels must therefore be added in display order, with nothing else added to the box
            // in between.
            LblAdd.Top = this.quarorioGroupBoxUnloadableMedias.Controls[this.quarorioGroupBoxUnloadableMedias.Controls.Count - 1].Top;
            LblAdd.Top += labelUnloadableMediaFirstEntry.Height + 3;

            LblAdd.Text = Text;
            // Added at the end of the collection, so the next call places its label below this
            // one.
            this.quarorioGroupBoxUnloadableMedias.Controls.Add(LblAdd);

            // Height and FullHeight grow by the same 20 px so they stay equal.
            this.quarorioGroupBoxUnloadableMedias.Height += labelUnloadableMediaFirstEntry.Height + 3;
            this.quarorioGroupBoxUnloadableMedias.FullHeight += labelUnloadableMediaFirstEntry.Height + 3; 
        }

        /// <summary>
        /// Replaces the designer's literal titles and prompts. Value labels such as the printer
        /// name keep their designer texts until their properties are set.
        /// </summary>
        private void SetLocalisedStrings()
        {
            mStatusGb.Title = Resources.GUIElements_OutputDetailsGeneral_Status;
            mMediaGb.Title = Resources.GUIElements_OutputDetailsGeneral_LoadedMedia;
            mInkSetGb.Title = Resources.GUIElements_OutputDetailsGeneral_InkSet;
            mConnectionGb.Title = Resources.GUIElements_OutputDetailsGeneral_Connection;
            quarorioGroupBoxUnloadableMedias.Title = Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia;
            mGeneralRefreshButton.Text = Resources.GUIElements_OutputDetailsGeneral_GeneralRefreshButton;
            _LoadedMediumInPrinterPrompt.Text = Resources.GUIElements_OutputDetailsGeneral_LoadedMediumInPrinterPrompt;
            _SelectedMediaPrompt.Text = Resources.GUIElements_OutputDetailsGeneral_SelectedMediaPrompt;
            gbPrinterType.Title = Resources.GUIElements_OutputDetailsGeneral_PrinterType;
        }

        /// <summary>
        /// 163 fits all six media rows, since the last one ends at 144 + 17 = 161. 94 ends just
        /// below the medium length row (75 + 17 = 92), so the "loaded in printer" rows are cut off
        /// when both printer values are empty.
        /// </summary>
        private void UpdatePrinterMediumHeight()
        {
            // Example: with both texts empty the box is 94 px and the "loaded in printer" prompt
            // is hidden; with either text filled it is 163 px.
            if (String.IsNullOrEmpty(mPrinterMediumLabel.Text) && String.IsNullOrEmpty(mPrinterMediumSizeLabel.Text))
            {
                _LoadedMediumInPrinterPrompt.Visible = false;

                // Comparing FullHeight first skips the re-layout when the box already has the
                // wanted size, as happens when both setters run one after the other.
                if (mMediaGb.FullHeight != 94)
                {
                    mMediaGb.FullHeight = 94;

                    // A closed box only gets its new FullHeight. The re-layout runs only when the
                    // visible height changes.
                    if (mMediaGb.Open)
                    {
                        mMediaGb.Height = 94;
                        OnCollapseExpand(this, new EventArgs());
                    }
                }
            }
            else
            {
                // The prompt is shown again as soon as either printer value has text.
                _LoadedMediumInPrinterPrompt.Visible = true;

                if (mMediaGb.FullHeight != 163)
                {
                    mMediaGb.FullHeight = 163;

                    if (mMediaGb.Open)
                    {
                        mMediaGb.Height = 163;
                        OnCollapseExpand(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Event triggered when a showHideControl gets opened or closed.
        /// Sets all control to the right position.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private void OnCollapseExpand(object sender, EventArgs e)
        {
            // Stacks the boxes top to bottom in a fixed order, each its bottom margin below the
            // previous one, so collapsing or resizing one moves all the boxes below it. Layout is
            // suspended while moving, and finally makes sure it resumes.
            this.SuspendLayout();

            try
            {
                // The status box is never moved here, so its designer top of 159 anchors the
                // stack. With its open height of 112, the printer type box starts at 271 plus the
                // status box's bottom margin.
                int nExtraSpace = mStatusGb.Top + mStatusGb.Height + mStatusGb.Margin.Bottom;                
                gbPrinterType.Top = nExtraSpace;

                nExtraSpace += gbPrinterType.Height + gbPrinterType.Margin.Bottom;
                mMediaGb.Top = nExtraSpace;
               
                nExtraSpace += mMediaGb.Height + mMediaGb.Margin.Bottom;
                mInkSetGb.Top = nExtraSpace;
                
                nExtraSpace += mInkSetGb.Height + mInkSetGb.Margin.Bottom;
                mConnectionGb.Top = nExtraSpace;

                nExtraSpace += mConnectionGb.Height + mConnectionGb.Margin.Bottom;

                // The unloadable-media box takes space only while the dictionary has entries.
                // Otherwise the refresh button follows the connection box directly.
                if (_unloadableMedia.Count > 0)
                {
                    quarorioGroupBoxUnloadableMedias.Top = nExtraSpace;
                    // This box adds FullHeight rather than Height, so its full size is reserved
                    // whatever its current height.
                    nExtraSpace += quarorioGroupBoxUnloadableMedias.FullHeight + quarorioGroupBoxUnloadableMedias.Margin.Bottom;
                }

                // Placed below the last box whether or not the button is visible.
                mGeneralRefreshButton.Top = nExtraSpace;
                nExtraSpace += mGeneralRefreshButton.Height + mGeneralRefreshButton.Margin.Bottom;
            }
            finally
            {
                // ResumeLayout without arguments also runs any pending layout, so the new
                // positions take effect at once.
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Event triggered when the user clicks on the connections label.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        void mConnectionLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // e.Link is the link that was clicked. Marking it visited draws it in the label's
            // visited-link colour.
            mConnectionLabel.Links[mConnectionLabel.Links.IndexOf(e.Link)].Visited = true;

            // The Connection setter always stores a string in the first link, at least an empty
            // one.
            string linkData = e.Link.LinkData as string;
            // An untagged link gives null here and matches neither branch, so the click only marks
            // the link visited.
            ConnectionType? type = e.Link.Tag as ConnectionType?;

            // Any exception from starting the process is swallowed, so a failed start shows no
            // message.
            try
            {
                //TCPIP URL
                if (linkData != null && type == ConnectionType.TcpIp)
                {
                    linkData = "http://" + linkData;
                    System.Diagnostics.Process.Start(linkData);
                }
                //Spooler connection
                else if (linkData != null && type == ConnectionType.Spooler)
                {
                    // Opens the queue view of the named printer through printui.dll. Quotes are
                    // removed so the name stays one quoted /n argument.
                    string startString = "printui.dll,PrintUIEntry /o /n\"" + linkData.Replace("\"", string.Empty) + "\"";
                    // Example: LinkData "Q" starts rundll32.exe with the arguments
                    // printui.dll,PrintUIEntry /o /n"Q".
                    System.Diagnostics.Process.Start("rundll32.exe", startString);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// This prevents the page from being scrolled to ensure that the
        /// control that triggered the event remains visible by always returning 0,0.
        /// The event is called from FocusInternal before the container "scrolls" the control into view.
        /// </summary>
        /// <param name="activeControl">Not Used</param>
        /// <returns>Point(0,0)</returns>
        protected override Point ScrollToControl(Control activeControl)
        {
            // DisplayRectangle.Location is the current scroll offset, so the view keeps its
            // position when a child takes focus.
            return this.DisplayRectangle.Location;
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Disposing any resouces.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, not on the finalizer
            // path, where disposing is false.
            if (disposing && (components != null))
                components.Dispose();

            // The base Control.Dispose also disposes the child controls that are still attached,
            // including runtime labels still in the unloadable-media box.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer code that builds every control with fixed pixel fonts and positions, hides the
        /// refresh button and the unloadable-media box, and suspends layout on each container until
        /// all properties are set. The group box positions it gives are only a starting point,
        /// because the constructor calls OnCollapseExpand right afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.mGeneralRefreshButton = new System.Windows.Forms.Button();
            this.mName = new System.Windows.Forms.Label();
            this.mLinePanel = new System.Windows.Forms.Panel();
            this.mMediaGb = new QUARORIO.Controls.QUARORIOGroupBox();
            this._LoadedMediumInPrinterPrompt = new System.Windows.Forms.Label();
            this._SelectedMediaPrompt = new System.Windows.Forms.Label();
            this.mCPMediumLabel = new System.Windows.Forms.Label();
            this.mMediumLengthLabel = new System.Windows.Forms.Label();
            this.mPrinterMediumLabel = new System.Windows.Forms.Label();
            this.mPrinterMediumSizeLabel = new System.Windows.Forms.Label();
            this.mConnectionGb = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mConnectionLabel = new System.Windows.Forms.LinkLabel();
            this.lblPingFail = new System.Windows.Forms.Label();
            this.lblPingTime = new System.Windows.Forms.Label();
            this.mInkSetGb = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mInkSetLabel = new System.Windows.Forms.Label();
            this.mStatusGb = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mJobLabel = new System.Windows.Forms.Label();
            this.mErrorLabel = new System.Windows.Forms.Label();
            this.mImagePanel = new System.Windows.Forms.Panel();
            this.mImageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mPrinterImagePanel = new System.Windows.Forms.Panel();
            this.mPrinterImage = new System.Windows.Forms.PictureBox();
            this.mPrinterStatusImage = new System.Windows.Forms.PictureBox();
            this.quarorioGroupBoxUnloadableMedias = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelUnloadableMediaFirstEntry = new System.Windows.Forms.Label();
            this.gbPrinterType = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblPrinterType = new System.Windows.Forms.Label();
            this.lblMeasurementDevice = new System.Windows.Forms.Label();
            this.mMediaGb.SuspendLayout();
            this.mConnectionGb.SuspendLayout();
            this.mInkSetGb.SuspendLayout();
            this.mStatusGb.SuspendLayout();
            this.mImagePanel.SuspendLayout();
            this.mImageTableLayoutPanel.SuspendLayout();
            this.mPrinterImagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPrinterImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPrinterStatusImage)).BeginInit();
            this.quarorioGroupBoxUnloadableMedias.SuspendLayout();
            this.gbPrinterType.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGeneralRefreshButton
            // 
            this.mGeneralRefreshButton.AutoSize = true;
            this.mGeneralRefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mGeneralRefreshButton.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mGeneralRefreshButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mGeneralRefreshButton.Location = new System.Drawing.Point(8, 710);
            this.mGeneralRefreshButton.Name = "mGeneralRefreshButton";
            this.mGeneralRefreshButton.Size = new System.Drawing.Size(120, 23);
            this.mGeneralRefreshButton.TabIndex = 34;
            this.mGeneralRefreshButton.Text = "Reset";
            this.mGeneralRefreshButton.UseVisualStyleBackColor = true;
            this.mGeneralRefreshButton.Visible = false;
            // 
            // mName
            // 
            this.mName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mName.AutoEllipsis = true;
            this.mName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mName.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mName.Location = new System.Drawing.Point(10, 10);
            this.mName.Name = "mName";
            this.mName.Size = new System.Drawing.Size(244, 20);
            this.mName.TabIndex = 27;
            this.mName.Text = "Printer Name";
            // 
            // mLinePanel
            // 
            this.mLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mLinePanel.Location = new System.Drawing.Point(8, 39);
            this.mLinePanel.Name = "mLinePanel";
            this.mLinePanel.Size = new System.Drawing.Size(245, 1);
            this.mLinePanel.TabIndex = 35;
            // 
            // mMediaGb
            // 
            this.mMediaGb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mMediaGb.Controls.Add(this._LoadedMediumInPrinterPrompt);
            this.mMediaGb.Controls.Add(this._SelectedMediaPrompt);
            this.mMediaGb.Controls.Add(this.mCPMediumLabel);
            this.mMediaGb.Controls.Add(this.mMediumLengthLabel);
            this.mMediaGb.Controls.Add(this.mPrinterMediumLabel);
            this.mMediaGb.Controls.Add(this.mPrinterMediumSizeLabel);
            this.mMediaGb.FullHeight = 163;
            this.mMediaGb.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mMediaGb.Location = new System.Drawing.Point(8, 327);
            this.mMediaGb.Name = "mMediaGb";
            this.mMediaGb.Open = true;
            this.mMediaGb.Size = new System.Drawing.Size(245, 163);
            this.mMediaGb.TabIndex = 38;
            this.mMediaGb.Title = "Loaded Media";
            this.mMediaGb.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mMediaGb.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // _LoadedMediumInPrinterPrompt
            // 
            this._LoadedMediumInPrinterPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._LoadedMediumInPrinterPrompt.AutoEllipsis = true;
            this._LoadedMediumInPrinterPrompt.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._LoadedMediumInPrinterPrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._LoadedMediumInPrinterPrompt.Location = new System.Drawing.Point(20, 98);
            this._LoadedMediumInPrinterPrompt.Margin = new System.Windows.Forms.Padding(3);
            this._LoadedMediumInPrinterPrompt.Name = "_LoadedMediumInPrinterPrompt";
            this._LoadedMediumInPrinterPrompt.Size = new System.Drawing.Size(223, 17);
            this._LoadedMediumInPrinterPrompt.TabIndex = 47;
            this._LoadedMediumInPrinterPrompt.Text = "Loaded in Printer:";
            // 
            // _SelectedMediaPrompt
            // 
            this._SelectedMediaPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._SelectedMediaPrompt.AutoEllipsis = true;
            this._SelectedMediaPrompt.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._SelectedMediaPrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._SelectedMediaPrompt.Location = new System.Drawing.Point(20, 29);
            this._SelectedMediaPrompt.Margin = new System.Windows.Forms.Padding(3);
            this._SelectedMediaPrompt.Name = "_SelectedMediaPrompt";
            this._SelectedMediaPrompt.Size = new System.Drawing.Size(223, 17);
            this._SelectedMediaPrompt.TabIndex = 45;
            this._SelectedMediaPrompt.Text = "Selected in Software:";
            // 
            // mCPMediumLabel
            // 
            this.mCPMediumLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mCPMediumLabel.AutoEllipsis = true;
            this.mCPMediumLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mCPMediumLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mCPMediumLabel.Location = new System.Drawing.Point(20, 52);
            this.mCPMediumLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mCPMediumLabel.Name = "mCPMediumLabel";
            this.mCPMediumLabel.Size = new System.Drawing.Size(223, 17);
            this.mCPMediumLabel.TabIndex = 2;
            this.mCPMediumLabel.Text = "ColorProof Medium";
            // 
            // mMediumLengthLabel
            // 
            this.mMediumLengthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mMediumLengthLabel.AutoEllipsis = true;
            this.mMediumLengthLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mMediumLengthLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mMediumLengthLabel.Location = new System.Drawing.Point(20, 75);
            this.mMediumLengthLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mMediumLengthLabel.Name = "mMediumLengthLabel";
            this.mMediumLengthLabel.Size = new System.Drawing.Size(223, 17);
            this.mMediumLengthLabel.TabIndex = 3;
            this.mMediumLengthLabel.Text = "Medium Length";
            // 
            // mPrinterMediumLabel
            // 
            this.mPrinterMediumLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mPrinterMediumLabel.AutoEllipsis = true;
            this.mPrinterMediumLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mPrinterMediumLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mPrinterMediumLabel.Location = new System.Drawing.Point(20, 121);
            this.mPrinterMediumLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mPrinterMediumLabel.Name = "mPrinterMediumLabel";
            this.mPrinterMediumLabel.Size = new System.Drawing.Size(223, 17);
            this.mPrinterMediumLabel.TabIndex = 4;
            this.mPrinterMediumLabel.Text = "Printer Medium";
            // 
            // mPrinterMediumSizeLabel
            // 
            this.mPrinterMediumSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mPrinterMediumSizeLabel.AutoEllipsis = true;
            this.mPrinterMediumSizeLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mPrinterMediumSizeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mPrinterMediumSizeLabel.Location = new System.Drawing.Point(20, 144);
            this.mPrinterMediumSizeLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mPrinterMediumSizeLabel.Name = "mPrinterMediumSizeLabel";
            this.mPrinterMediumSizeLabel.Size = new System.Drawing.Size(223, 17);
            this.mPrinterMediumSizeLabel.TabIndex = 45;
            this.mPrinterMediumSizeLabel.Text = "Printer Medium Width";
            // 
            // mConnectionGb
            // 
            this.mConnectionGb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionGb.Controls.Add(this.mConnectionLabel);
            this.mConnectionGb.Controls.Add(this.lblPingFail);
            this.mConnectionGb.Controls.Add(this.lblPingTime);
            this.mConnectionGb.FullHeight = 100;
            this.mConnectionGb.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConnectionGb.Location = new System.Drawing.Point(8, 539);
            this.mConnectionGb.Name = "mConnectionGb";
            this.mConnectionGb.Open = true;
            this.mConnectionGb.Size = new System.Drawing.Size(245, 100);
            this.mConnectionGb.TabIndex = 43;
            this.mConnectionGb.Title = "Connection";
            this.mConnectionGb.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mConnectionGb.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mConnectionLabel
            // 
            this.mConnectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionLabel.AutoEllipsis = true;
            this.mConnectionLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mConnectionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mConnectionLabel.Location = new System.Drawing.Point(20, 29);
            this.mConnectionLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mConnectionLabel.Name = "mConnectionLabel";
            this.mConnectionLabel.Size = new System.Drawing.Size(223, 17);
            this.mConnectionLabel.TabIndex = 6;
            this.mConnectionLabel.TabStop = true;
            this.mConnectionLabel.Text = "Connection";
            this.mConnectionLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mConnectionLabel_LinkClicked);
            // 
            // lblPingFail
            // 
            this.lblPingFail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPingFail.AutoEllipsis = true;
            this.lblPingFail.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPingFail.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingFail.Location = new System.Drawing.Point(20, 75);
            this.lblPingFail.Margin = new System.Windows.Forms.Padding(3);
            this.lblPingFail.Name = "lblPingFail";
            this.lblPingFail.Size = new System.Drawing.Size(223, 17);
            this.lblPingFail.TabIndex = 8;
            this.lblPingFail.Text = "Ping Fail Count";
            // 
            // lblPingTime
            // 
            this.lblPingTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPingTime.AutoEllipsis = true;
            this.lblPingTime.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPingTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingTime.Location = new System.Drawing.Point(20, 52);
            this.lblPingTime.Margin = new System.Windows.Forms.Padding(3);
            this.lblPingTime.Name = "lblPingTime";
            this.lblPingTime.Size = new System.Drawing.Size(223, 17);
            this.lblPingTime.TabIndex = 7;
            this.lblPingTime.Text = "Ping Delay Time";
            // 
            // mInkSetGb
            // 
            this.mInkSetGb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mInkSetGb.Controls.Add(this.mInkSetLabel);
            this.mInkSetGb.FullHeight = 45;
            this.mInkSetGb.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mInkSetGb.Location = new System.Drawing.Point(8, 491);
            this.mInkSetGb.Name = "mInkSetGb";
            this.mInkSetGb.Open = true;
            this.mInkSetGb.Size = new System.Drawing.Size(245, 45);
            this.mInkSetGb.TabIndex = 41;
            this.mInkSetGb.Title = "Ink Set";
            this.mInkSetGb.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mInkSetGb.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mInkSetLabel
            // 
            this.mInkSetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mInkSetLabel.AutoEllipsis = true;
            this.mInkSetLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mInkSetLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mInkSetLabel.Location = new System.Drawing.Point(20, 26);
            this.mInkSetLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mInkSetLabel.Name = "mInkSetLabel";
            this.mInkSetLabel.Size = new System.Drawing.Size(223, 17);
            this.mInkSetLabel.TabIndex = 5;
            this.mInkSetLabel.Text = "Ink Set";
            // 
            // mStatusGb
            // 
            this.mStatusGb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusGb.Controls.Add(this.mStatusLabel);
            this.mStatusGb.Controls.Add(this.mJobLabel);
            this.mStatusGb.Controls.Add(this.mErrorLabel);
            this.mStatusGb.FullHeight = 112;
            this.mStatusGb.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mStatusGb.Location = new System.Drawing.Point(8, 159);
            this.mStatusGb.Name = "mStatusGb";
            this.mStatusGb.Open = true;
            this.mStatusGb.Size = new System.Drawing.Size(245, 112);
            this.mStatusGb.TabIndex = 37;
            this.mStatusGb.Title = "^Status^";
            this.mStatusGb.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mStatusGb.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mStatusLabel
            // 
            this.mStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusLabel.AutoEllipsis = true;
            this.mStatusLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mStatusLabel.Location = new System.Drawing.Point(20, 29);
            this.mStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mStatusLabel.Name = "mStatusLabel";
            this.mStatusLabel.Size = new System.Drawing.Size(223, 17);
            this.mStatusLabel.TabIndex = 2;
            this.mStatusLabel.Text = "Idle";
            // 
            // mJobLabel
            // 
            this.mJobLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mJobLabel.AutoEllipsis = true;
            this.mJobLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mJobLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mJobLabel.Location = new System.Drawing.Point(20, 52);
            this.mJobLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mJobLabel.Name = "mJobLabel";
            this.mJobLabel.Size = new System.Drawing.Size(223, 17);
            this.mJobLabel.TabIndex = 3;
            this.mJobLabel.Text = "0 Jobs In Queue";
            // 
            // mErrorLabel
            // 
            this.mErrorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mErrorLabel.AutoEllipsis = true;
            this.mErrorLabel.BackColor = System.Drawing.Color.Transparent;
            this.mErrorLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mErrorLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mErrorLabel.Location = new System.Drawing.Point(20, 75);
            this.mErrorLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mErrorLabel.Name = "mErrorLabel";
            this.mErrorLabel.Size = new System.Drawing.Size(223, 48);
            this.mErrorLabel.TabIndex = 4;
            this.mErrorLabel.Text = "No Error";
            // 
            // mImagePanel
            // 
            this.mImagePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mImagePanel.Controls.Add(this.mImageTableLayoutPanel);
            this.mImagePanel.Location = new System.Drawing.Point(8, 50);
            this.mImagePanel.Name = "mImagePanel";
            this.mImagePanel.Size = new System.Drawing.Size(245, 100);
            this.mImagePanel.TabIndex = 44;
            // 
            // mImageTableLayoutPanel
            // 
            this.mImageTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mImageTableLayoutPanel.ColumnCount = 3;
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 126F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.Controls.Add(this.mPrinterImagePanel, 1, 0);
            this.mImageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mImageTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mImageTableLayoutPanel.Name = "mImageTableLayoutPanel";
            this.mImageTableLayoutPanel.RowCount = 1;
            this.mImageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mImageTableLayoutPanel.Size = new System.Drawing.Size(245, 100);
            this.mImageTableLayoutPanel.TabIndex = 0;
            // 
            // mPrinterImagePanel
            // 
            this.mPrinterImagePanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mPrinterImagePanel.Controls.Add(this.mPrinterImage);
            this.mPrinterImagePanel.Controls.Add(this.mPrinterStatusImage);
            this.mPrinterImagePanel.Location = new System.Drawing.Point(59, 0);
            this.mPrinterImagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.mPrinterImagePanel.Name = "mPrinterImagePanel";
            this.mPrinterImagePanel.Size = new System.Drawing.Size(126, 100);
            this.mPrinterImagePanel.TabIndex = 5;
            // 
            // mPrinterImage
            // 
            this.mPrinterImage.BackgroundImage = global::QUARORIO.CP.Properties.Resources.default_image;
            this.mPrinterImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.mPrinterImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mPrinterImage.Location = new System.Drawing.Point(0, 0);
            this.mPrinterImage.Margin = new System.Windows.Forms.Padding(0);
            this.mPrinterImage.Name = "mPrinterImage";
            this.mPrinterImage.Size = new System.Drawing.Size(92, 100);
            this.mPrinterImage.TabIndex = 39;
            this.mPrinterImage.TabStop = false;
            // 
            // mPrinterStatusImage
            // 
            this.mPrinterStatusImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mPrinterStatusImage.Image = global::QUARORIO.CP.Properties.Resources.Infostatus_error;
            this.mPrinterStatusImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mPrinterStatusImage.Location = new System.Drawing.Point(94, 65);
            this.mPrinterStatusImage.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mPrinterStatusImage.Name = "mPrinterStatusImage";
            this.mPrinterStatusImage.Size = new System.Drawing.Size(32, 32);
            this.mPrinterStatusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mPrinterStatusImage.TabIndex = 38;
            this.mPrinterStatusImage.TabStop = false;
            // 
            // quarorioGroupBoxUnloadableMedias
            // 
            this.quarorioGroupBoxUnloadableMedias.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.quarorioGroupBoxUnloadableMedias.Controls.Add(this.labelUnloadableMediaFirstEntry);
            this.quarorioGroupBoxUnloadableMedias.FullHeight = 45;
            this.quarorioGroupBoxUnloadableMedias.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioGroupBoxUnloadableMedias.Location = new System.Drawing.Point(8, 639);
            this.quarorioGroupBoxUnloadableMedias.Name = "quarorioGroupBoxUnloadableMedias";
            this.quarorioGroupBoxUnloadableMedias.Open = true;
            this.quarorioGroupBoxUnloadableMedias.Size = new System.Drawing.Size(245, 45);
            this.quarorioGroupBoxUnloadableMedias.TabIndex = 38;
            this.quarorioGroupBoxUnloadableMedias.Title = "Download onto Printer Failed";
            this.quarorioGroupBoxUnloadableMedias.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioGroupBoxUnloadableMedias.Visible = false;
            this.quarorioGroupBoxUnloadableMedias.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // labelUnloadableMediaFirstEntry
            // 
            this.labelUnloadableMediaFirstEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUnloadableMediaFirstEntry.AutoEllipsis = true;
            this.labelUnloadableMediaFirstEntry.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelUnloadableMediaFirstEntry.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUnloadableMediaFirstEntry.Location = new System.Drawing.Point(20, 29);
            this.labelUnloadableMediaFirstEntry.Margin = new System.Windows.Forms.Padding(3);
            this.labelUnloadableMediaFirstEntry.Name = "labelUnloadableMediaFirstEntry";
            this.labelUnloadableMediaFirstEntry.Size = new System.Drawing.Size(223, 17);
            this.labelUnloadableMediaFirstEntry.TabIndex = 45;
            this.labelUnloadableMediaFirstEntry.Text = "-";
            // 
            // gbPrinterType
            // 
            this.gbPrinterType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrinterType.Controls.Add(this.lblPrinterType);
            this.gbPrinterType.Controls.Add(this.lblMeasurementDevice);
            this.gbPrinterType.FullHeight = 45;
            this.gbPrinterType.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbPrinterType.Location = new System.Drawing.Point(8, 260);
            this.gbPrinterType.Name = "gbPrinterType";
            this.gbPrinterType.Open = true;
            this.gbPrinterType.Size = new System.Drawing.Size(245, 65);
            this.gbPrinterType.TabIndex = 65;
            this.gbPrinterType.Title = "Printer Type";
            this.gbPrinterType.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbPrinterType.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblPrinterType
            // 
            this.lblPrinterType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrinterType.AutoEllipsis = true;
            this.lblPrinterType.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrinterType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPrinterType.Location = new System.Drawing.Point(20, 26);
            this.lblPrinterType.Margin = new System.Windows.Forms.Padding(3);
            this.lblPrinterType.Name = "lblPrinterType";
            this.lblPrinterType.Size = new System.Drawing.Size(223, 17);
            this.lblPrinterType.TabIndex = 5;
            this.lblPrinterType.Text = "printer type";
            // 
            // lblMeasurementDevice
            // 
            this.lblMeasurementDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMeasurementDevice.AutoEllipsis = true;
            this.lblMeasurementDevice.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMeasurementDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMeasurementDevice.Location = new System.Drawing.Point(20, 46);
            this.lblMeasurementDevice.Margin = new System.Windows.Forms.Padding(3);
            this.lblMeasurementDevice.Name = "lblMeasurementDevice";
            this.lblMeasurementDevice.Size = new System.Drawing.Size(223, 17);
            this.lblMeasurementDevice.TabIndex = 46;
            this.lblMeasurementDevice.Text = "measurement device";
            // 
            // OutputDetailsGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbPrinterType);
            this.Controls.Add(this.mImagePanel);
            this.Controls.Add(this.quarorioGroupBoxUnloadableMedias);
            this.Controls.Add(this.mMediaGb);
            this.Controls.Add(this.mConnectionGb);
            this.Controls.Add(this.mInkSetGb);
            this.Controls.Add(this.mLinePanel);
            this.Controls.Add(this.mGeneralRefreshButton);
            this.Controls.Add(this.mName);
            this.Controls.Add(this.mStatusGb);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "OutputDetailsGeneral";
            this.Size = new System.Drawing.Size(262, 745);
            this.mMediaGb.ResumeLayout(false);
            this.mConnectionGb.ResumeLayout(false);
            this.mInkSetGb.ResumeLayout(false);
            this.mStatusGb.ResumeLayout(false);
            this.mImagePanel.ResumeLayout(false);
            this.mImageTableLayoutPanel.ResumeLayout(false);
            this.mPrinterImagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mPrinterImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPrinterStatusImage)).EndInit();
            this.quarorioGroupBoxUnloadableMedias.ResumeLayout(false);
            this.gbPrinterType.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
