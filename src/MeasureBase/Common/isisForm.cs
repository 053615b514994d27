/*
 * Hosts one measurement device in a window: the constructor subscribes to the device's status,
 * process and question events, connects, and then presets the file box with the device's template
 * name. The file box's FileNameChanged event runs OnTemplateChanged, which loads a template into
 * the device and shows its current chart. Device events are moved onto the UI thread. They then
 * update the status and process labels, the chart marks, the measure/cancel button
 * (SetDeviceButtonStatus) and chart selection (EnableChartSelection). Paging through multi-part
 * charts works by writing a part name into the file box through LoadTemplate. Closing unsubscribes
 * from the device and disconnects it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using MeasureBase.Properties;

namespace MeasureBase.Common
{
    /// <summary>
    /// Summary description for isisForm.
    /// </summary>
    public class isisForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button deviceButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label statusInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label processInfo;
        private System.Windows.Forms.Button prev;
        private System.Windows.Forms.Button next;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Supplies the status, process and button texts. It is used both with fixed keys and with
        /// keys built from _deviceResourceId.
        /// </summary>
        private System.Resources.ResourceManager resMgr;
        /// <summary>
        /// Used by every handler without a null check; OnClose sets it to null.
        /// </summary>
        private IMeasurementDevice device;
        /// <summary>
        /// Holds the IsCancelPossible answer from the last SetDeviceButtonStatus call.
        /// OnDeviceButton cancels when it is true and measures when it is false.
        /// </summary>
        private bool doCancel;
        /// <summary>
        /// Name of the last template that loaded with a chart, or empty after a failed load. It
        /// starts as null, so the first notification never matches it, even for an empty name.
        /// </summary>
        private string templateFileName;
        private ValleTro.Controls.OpenFileBox openFileBox;
        /// <summary>
        /// Prefix for resource keys. For example, with "Dev" the constructor reads "Dev.Init" while
        /// status changes read keys such as "DevStatus.Idle".
        /// </summary>
        private string _deviceResourceId;
        private ChartControl chartControl;

        /// <summary>
        /// Handlers are attached before Connect so status and process events raised while
        /// connecting already reach the form.
        /// </summary>
        public isisForm(IMeasurementDevice thedevice, ResourceManager resources, string deviceResourceId)
        {
            resMgr = resources;
            _deviceResourceId = deviceResourceId;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Navigation and the measure button stay disabled until OnTemplateChanged loads a
            // template that yields a chart.
            prev.Enabled = false;
            next.Enabled = false;

            // It is re-enabled by SetDeviceButtonStatus once a chart exists.
            deviceButton.Enabled = false;

            statusInfo.Text = resMgr.GetString(_deviceResourceId+".Init");
            // The device image comes from the supplied resource manager, not from the designer
            // resources.
            pictureBox.Image = (Image)(resMgr.GetObject("device.Image"));
            // This layout repeats the designer values; only the image and StretchImage are set
            // here alone.
            pictureBox.Location = new Point(16,8);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(232, 152);
            pictureBox.TabIndex = 6;
            pictureBox.TabStop = false;
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

            device = thedevice;
            device.StatusEventEvent += new ChangedStatusEventHandler(OnChangedisisStatus);
            device.ProcessEventEvent += new ProcessEventHandler(OnProcessMeasurement);
            device.ShowQuestionBoxDelegateEvent += new ShowQuestionBox(ShowQuestionBox);
            // Connect comes after all three subscriptions and before the file box is filled in.
            device.Connect();

            openFileBox.dialogDir = @"Common\MeasureLastDir";
            // Fills the box with the device's current template. Any loading then goes through
            // OnTemplateChanged.
            openFileBox.fileName = device.TemplateFileName;

            // The window caption comes from the device. ShowQuestionBox also reuses it as the
            // message box title.
            Text = device.DlgCaption;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are disposed here, and only when disposing is true.
            if( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(isisForm));
            this.chartControl = new MeasureBase.ChartControl();
            this.openFileBox = new ValleTro.Controls.OpenFileBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.deviceButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.statusInfo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.processInfo = new System.Windows.Forms.Label();
            this.prev = new System.Windows.Forms.Button();
            this.next = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chartControl.BackColor = System.Drawing.SystemColors.Window;
            this.chartControl.Chart2Display = null;
            this.chartControl.ForeColor = System.Drawing.SystemColors.Highlight;
            this.chartControl.Location = new System.Drawing.Point(16, 176);
            this.chartControl.Name = "chartControl";
            this.chartControl.Size = new System.Drawing.Size(880, 496);
            this.chartControl.TabIndex = 3;
            // 
            // openFileBox
            // 
            this.openFileBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.openFileBox.dialogDir = "";
            this.openFileBox.dialogFilter = "";
            this.openFileBox.dialogTitle = "";
            this.openFileBox.fileName = "";
            this.openFileBox.FireOnlyIfExist = false;
            this.openFileBox.Location = new System.Drawing.Point(376, 24);
            this.openFileBox.Name = "openFileBox";
            this.openFileBox.onlyDialog = false;
            this.openFileBox.Size = new System.Drawing.Size(457, 20);
            this.openFileBox.TabIndex = 5;
            this.openFileBox.validateName = true;
            this.openFileBox.FileNameChanged += new ValleTro.Controls.OpenFileBox.FileNameChangedEvent(OnTemplateChanged);
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(16, 8);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(232, 152);
            this.pictureBox.TabIndex = 6;
            this.pictureBox.TabStop = false;
            // 
            // deviceButton
            // 
            this.deviceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.deviceButton.Location = new System.Drawing.Point(752, 64);
            this.deviceButton.Name = "deviceButton";
            this.deviceButton.Size = new System.Drawing.Size(136, 40);
            this.deviceButton.TabIndex = 7;
            this.deviceButton.Text = "Measure";
            this.deviceButton.Click += new System.EventHandler(OnDeviceButton);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(256, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 20);
            this.label1.TabIndex = 8;
            this.label1.Text = "Chart";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusInfo
            // 
            this.statusInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.statusInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.statusInfo.Location = new System.Drawing.Point(384, 72);
            this.statusInfo.Name = "statusInfo";
            this.statusInfo.Size = new System.Drawing.Size(352, 32);
            this.statusInfo.TabIndex = 9;
            this.statusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(256, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 32);
            this.label2.TabIndex = 10;
            this.label2.Text = "Status";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // processInfo
            // 
            this.processInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.processInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.processInfo.Location = new System.Drawing.Point(384, 120);
            this.processInfo.Name = "processInfo";
            this.processInfo.Size = new System.Drawing.Size(504, 40);
            this.processInfo.TabIndex = 11;
            this.processInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prev
            // 
            this.prev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prev.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.prev.Location = new System.Drawing.Point(839, 24);
            this.prev.Name = "prev";
            this.prev.Size = new System.Drawing.Size(25, 20);
            this.prev.TabIndex = 12;
            this.prev.Text = "<<";
            this.prev.Click += new System.EventHandler(OnPrev);
            // 
            // next
            // 
            this.next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.next.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.next.Location = new System.Drawing.Point(863, 24);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(25, 20);
            this.next.TabIndex = 13;
            this.next.Text = ">>";
            this.next.Click += new System.EventHandler(OnNext);
            // 
            // isisForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(912, 678);
            this.Controls.Add(this.prev);
            this.Controls.Add(this.next);
            this.Controls.Add(this.processInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusInfo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.deviceButton);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.openFileBox);
            this.Controls.Add(this.chartControl);
            this.MinimumSize = new System.Drawing.Size(800, 400);
            this.Name = "isisForm";
            this.Text = "isisForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(OnClose);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Updates
        /// <summary>
        /// Enables the button only with a chart loaded and the device idle or cancellable. The
        /// cached doCancel decides whether the next click cancels or measures.
        /// </summary>
        private void SetDeviceButtonStatus()
        {
            // Without a chart the button stays disabled, even if the device is idle.
            bool enabled = device.Chart != null;
            bool idle = device.IsIdle();
            doCancel = device.IsCancelPossible();

            // With a chart, a busy device that cannot cancel gives a disabled button. A busy
            // device that can cancel gives an enabled Cancel button.
            deviceButton.Enabled = enabled && (idle || doCancel);
            // The caption follows doCancel, so the text and the click action always agree.
            deviceButton.Text = doCancel ? resMgr.GetString("deviceButton.Cancel") : resMgr.GetString("deviceButton.Measure");
            deviceButton.Invalidate();
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Repeated notifications for the same file are ignored. On failure templateFileName is
        /// cleared, so picking the same file again retries the load.
        /// </summary>
        private void OnTemplateChanged(object sender, System.EventArgs e)
        {
            // This is plain string equality on the box's current name. A null templateFileName
            // never equals a non-null name.
            if (templateFileName == ((ValleTro.Controls.OpenFileBox)sender).fileName)
                return;

            // The device loads the template first. Only afterwards is its Chart checked, because
            // SetTemplate can return true without producing one.
            bool ok = device.SetTemplate(((ValleTro.Controls.OpenFileBox)sender).fileName);

            if (ok && device.Chart != null)
            {
                templateFileName = ((ValleTro.Controls.OpenFileBox)sender).fileName;
                // Only the chart's Current part is displayed; parts are switched by loading
                // another template name.
                chartControl.Chart2Display = device.Chart.Current;
                // Clears marks from the previously displayed chart.
                chartControl.Reset();
                // Paging only makes sense for a multi-part chart that has a neighbouring part in
                // that direction.
                prev.Enabled = (device.Chart.Current.MultipleParts > 1) && (device.Chart.Current.PrevPart != null);
                next.Enabled = (device.Chart.Current.MultipleParts > 1) && (device.Chart.Current.NextPart != null);
            }
            else
            {
                templateFileName = string.Empty;
                // Keeps the box usable after a failure so another file can be chosen.
                openFileBox.Enabled = true;
                prev.Enabled = false;
                next.Enabled = false;
            }

            // Recomputed on both paths, so the button is disabled when no chart is loaded.
            SetDeviceButtonStatus();
        }

        /// <summary>
        /// Acts on doCancel as cached by the last SetDeviceButtonStatus, not on a fresh device
        /// query.
        /// </summary>
        private void OnDeviceButton(object sender, System.EventArgs e)
        {
            if (doCancel)
            {
                processInfo.Text = resMgr.GetString("processStatus.Cancel");
                processInfo.Invalidate();

                // The device decides how cancelling ends. This handler only shows the cancel text
                // and blocks further clicks.
                device.Cancel();

                // Stays disabled after a cancel until the next status event re-evaluates it.
                deviceButton.Enabled = false;
                deviceButton.Invalidate();
            }
            else
            {
                // Clears any earlier message before a new measurement starts.
                processInfo.Text = "";
                processInfo.Invalidate();

                // A chart needs at least one row and one column to be measured; otherwise the
                // click does nothing.
                if (device.Chart == null || device.Chart.Current == null || device.Chart.Current.NoOfRows < 1 || device.Chart.Current.NoOfColumns < 1)
                    return;
                // MeasureChart runs only if the device accepts the loaded chart; its return value
                // is not used here.
                if (device.IsChartOK())
                    device.MeasureChart();
            }
        }

        /// <summary>
        /// Handlers are removed before Disconnect so events raised while disconnecting are not
        /// dispatched to a closing form. Nulling the device makes a second Closing a no-op.
        /// </summary>
        private void OnClose(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The second Closing call finds device null and does nothing.
            if (device != null)
            {
                // A new delegate instance removes the earlier one because delegates compare equal
                // when their target and method match.
                device.StatusEventEvent -= new ChangedStatusEventHandler(OnChangedisisStatus);
                device.ProcessEventEvent -= new ProcessEventHandler(OnProcessMeasurement);
                device.Disconnect();
                device = null;
            }
        }
        
        /// <summary>
        /// May be raised on a device thread. BeginInvoke re-queues it on the UI thread without
        /// blocking the sender.
        /// </summary>
        public void OnProcessMeasurement(object sender, ProcessEventArgs e)
        {
            // A call from another thread is posted to the UI thread, and this call returns at
            // once.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ProcessEventHandler(OnProcessMeasurement),
                    new object[] { sender, e });
                return;
            }

            // A locate event picks one of four prompts by patch position. Three of them name
            // corners; every other position gets locate4.
            if (e.Status == ProcessEventArgs.ProcessStatusEnum.locate)
            {
                // Requires a displayed chart, since Chart2Display is null until a template loads.
                // With 10 rows and 20 columns, maxRows is 9 and maxCols is 19, so (9,0) shows
                // locate2.
                int maxRows = chartControl.Chart2Display.NoOfRows - 1;
                int maxCols = chartControl.Chart2Display.NoOfColumns - 1;

                // Row 0 and column 0 is the first patch, which gets locate1.
                if ((e.Row == 0) && (e.Col == 0))
                {
                    processInfo.Text = resMgr.GetString("processStatus.locate1");
                }
                else if ((e.Row == maxRows) && (e.Col == 0))
                {
                    processInfo.Text = resMgr.GetString("processStatus.locate2");
                }
                else if ((e.Row == maxRows) && (e.Col == maxCols))
                {
                    processInfo.Text = resMgr.GetString("processStatus.locate3");
                }
                else
                {
                    processInfo.Text = resMgr.GetString("processStatus.locate4");
                }

                // Highlights the located patch on the chart.
                chartControl.MarkPatch(e.Row, e.Col);
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.idle)
            {
                processInfo.Text = "";
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.error)
            {
                // Shows the device's own error text instead of a resource string.
                processInfo.Text = e.ErrorMsg;
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.idleI13)
            {
                // A failed resource lookup falls back to empty text instead of breaking event
                // handling.
                try
                {
                    processInfo.Text = resMgr.GetString("processStatus.Idle");
                }
                catch (System.Exception)
                {
                    processInfo.Text = "";
                }
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.noI1inIO)
            {
                try
                {
                    processInfo.Text = resMgr.GetString("processStatus.noI1inIO");
                }
                catch (System.Exception)
                {
                    processInfo.Text = "";
                }
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.calibrate)
            {
                //begin calibrate
                try
                {
                    processInfo.Text = resMgr.GetString("processStatus.Calibrate");
                }
                catch (System.Exception)
                {
                    processInfo.Text = "";
                }
            }

            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.insert)
            {
                processInfo.Text = resMgr.GetString("processStatus.InsertChart");
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.remove)
            {
                processInfo.Text = resMgr.GetString("processStatus.RemoveChart");
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.measure)
            {
                // The message gets two consecutive 1-based row numbers: Row 3 shows 4 and 5. A
                // negative Row updates only the text.
                processInfo.Text = string.Format(resMgr.GetString("processStatus.msg"), e.Row + 1, e.Row + 2);
                // SetCurRow runs only for rows of zero or more.
                if (e.Row >= 0)
                    chartControl.SetCurRow(e.Row);

                // Removes any patch mark left by an earlier locate step.
                chartControl.DisablePatchMark();
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.done)
            {
                processInfo.Text = resMgr.GetString("processStatus.done");
                // Repaints the chart so it shows the finished measurement.
                chartControl.Invalidate();
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.next)
            {
                processInfo.Text = resMgr.GetString("processStatus.next");
                // Repaints before the next part's name is handed to the file box.
                chartControl.Invalidate();
                // Moves to the next part by setting the file box name; a null NextPart leaves the
                // chart unchanged.
                LoadTemplate(device.Chart.Current.NextPart);
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.canceled)
            {
                processInfo.Text = resMgr.GetString("processStatus.canceled");
                chartControl.Invalidate();
            }
            else if (e.Status == ProcessEventArgs.ProcessStatusEnum.shutdown)
            {
                // Returns before the final Invalidate because the form is closing.
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            // Repaints the label after any branch except shutdown, including statuses that matched
            // no branch.
            processInfo.Invalidate();
        }

        /// <summary>
        /// Same thread rule as OnProcessMeasurement. Resource keys are _deviceResourceId followed
        /// by the status suffix.
        /// </summary>
        public void OnChangedisisStatus(object sender, StatusEventArgs e)
        {
            // Marshalled in the same way as OnProcessMeasurement, with BeginInvoke and an early
            // return.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ChangedStatusEventHandler(OnChangedisisStatus),
                    new object[] { sender, e });
                return;
            }

            switch (e.Status)
            {
                case Status.NoDevice:
                    // Each case looks up its own suffix; the key names do not all match the Status
                    // member names.
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.NoDevice");
                    break;

                case Status.Idle:
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.Idle");
                    break;

                case Status.Init:
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.InitDevice");
                    break;

                case Status.WaitForPaper:
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.Wait4Paper");
                    break;

                case Status.WaitToRemovePaper:
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.Wait2RemoveChart");
                    break;

                case Status.PreScan:
                    statusInfo.Text = resMgr.GetString(_deviceResourceId+"Status.isisPreScan");
                    break;

                case Status.Measuring:
                    {
                        // The measuring text comes from the assembly's Properties.Resources
                        // format, not from resMgr, and contains the device's current filter name.
                        statusInfo.Text = string.Format(Properties.Resources.MeasureWithFilter, device.InstrumentFilter.ToString());
                    }
                    break;

                default:
                    // Statuses not listed here clear the text.
                    statusInfo.Text = "";
                    break;
            }

            statusInfo.Invalidate();
            // The button and chart selection are refreshed on every status change, including
            // unknown ones.
            SetDeviceButtonStatus();
            // This runs after SetDeviceButtonStatus. It uses the status from the event rather than
            // asking the device again.
            EnableChartSelection(e.Status);
        }

        /// <summary>
        /// The Click handler for the &gt;&gt; button.
        /// </summary>
        private void OnNext(object sender, System.EventArgs e)
        {
            // Assumes a loaded chart; the button is only enabled when a neighbouring part exists.
            LoadTemplate(device.Chart.Current.NextPart);
        }

        /// <summary>
        /// The mirror of OnNext. It is enabled only when PrevPart exists.
        /// </summary>
        private void OnPrev(object sender, System.EventArgs e)
        {
            LoadTemplate(device.Chart.Current.PrevPart);
        }
        #endregion Event handler

        /// <summary>
        /// Called from a device thread, EndInvoke blocks that thread until the user answers. The
        /// default button is No, so a stray Enter declines.
        /// </summary>
        public bool ShowQuestionBox(string msg)
        {
            if (InvokeRequired)
            {
                // The call is posted to the UI thread. EndInvoke then waits for it and returns the
                // boxed bool, which is unboxed here.
                IAsyncResult ar = BeginInvoke(new ShowQuestionBox(ShowQuestionBox), new object[] { msg });
                return (bool)EndInvoke(ar);
            }
            else
            {
                // The form owns the modal box, and only the Yes button returns true.
                return MessageBox.Show(this, msg, Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }
        }

        #region private

        /// <summary>
        /// Called with every status change. It sets whether the file box and the paging buttons can
        /// be used.
        /// </summary>
        private void EnableChartSelection(Status status)
        {
            // The chart can be changed only while the device is idle or absent.
            bool bIdle = ((status == Status.Idle) || (status == Status.NoDevice));

            // While the device is busy the file box is disabled, so no template can be swapped
            // mid-measurement.
            openFileBox.Enabled = bIdle;
            openFileBox.Invalidate();

            // Null checks are needed because the status can change before any template has loaded.
            prev.Enabled = bIdle
                && device.Chart != null
                && device.Chart.Current != null
                && (device.Chart.Current.MultipleParts > 1)
                && (device.Chart.Current.PrevPart != null);
            // This applies the same rule as for prev, checking NextPart instead of PrevPart.
            next.Enabled = bIdle
                && device.Chart != null
                && device.Chart.Current != null
                && (device.Chart.Current.MultipleParts > 1)
                && (device.Chart.Current.NextPart != null);
        }

        /// <summary>
        /// This is used by the paging buttons and by the device's next event. It only writes the
        /// name into the file box; loading happens in OnTemplateChanged.
        /// </summary>
        private void LoadTemplate(string fileName)
        {
            // A null name means there is no part in that direction; nothing changes.
            if (fileName != null)
                openFileBox.fileName = fileName;
        }

        #endregion private
    }
}
