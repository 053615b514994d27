/*
 * A Windows Forms dialog that wraps an iODevice. It subscribes to the device's status, process and
 * question callbacks, connects, and mirrors device state in its labels and buttons. A template
 * reaches the device by setting openFileBox.fileName, from the constructor, from LoadTemplate or
 * from the part arrows. OnTemplateChanged then asks the device to load it and refreshes the chart.
 * Status events call SetDeviceButtonStatus, which caches doCancel for OnDeviceButton, and
 * EnableChartSelection. Device callbacks may arrive on another thread and are sent to the UI
 * thread before use. Closing waits up to ten seconds for idle, detaches the status and process
 * handlers, disconnects and clears device, so late events are ignored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using ValleTro.Controls;

using MeasureBase;
using MeasureBase.Common;

namespace IO {
	/// <summary>
	/// Dialog that drives one measurement device. It keeps the Measure/Cancel button, part
	/// navigation and chart selection in step with device status events.
	/// </summary>
	public class iOForm : System.Windows.Forms.Form {
		/// <summary>
		/// Supplies the localized status, prompt and button texts from the Strings resource. It is
		/// separate from the designer's own ResourceManager for iOForm.
		/// </summary>
		private ResourceManager resMgr;
		private iODevice device;
		/// <summary>
		/// Holds the file name of the last template the device accepted and displayed. After a
		/// failed load it is String.Empty.
		/// </summary>
		private String templateFileName;

		/// <summary>
		/// Written only by SetDeviceButtonStatus. True means the button currently reads Cancel.
		/// </summary>
		private bool doCancel;
		private MeasureBase.ChartControl chartControl;		
		private ValleTro.Controls.OpenFileBox openFileBox;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Button deviceButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label statusInfo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label processInfo;
		private System.Windows.Forms.Button next;
		private System.Windows.Forms.Button prev;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox measurementMode;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Handlers are attached before Connect, so status events raised while connecting already
		/// reach the form.
		/// </summary>
		public iOForm(iODevice device ) {
			resMgr = new ResourceManager(typeof(Strings));
			InitializeComponent();
			// Navigation and the device button stay disabled until a template loads or a status
			// event recomputes them.
			prev.Enabled=false; next.Enabled=false;
			deviceButton.Enabled=false;
			statusInfo.Text=resMgr.GetString("ioStatus.Init");
			// Assigned before Connect, because both event handlers return early while device is
			// null.
			this.device=device;
			device.StatusEvent+=new ChangedStatusEventHandler(OnChangedIOStatus);
			device.ProcessEvent+=new ProcessEventHandler(OnProcessMeasurement);
			device.ShowQuestionBoxDelegate+=new ShowQuestionBox(ShowQuestionBox);
			device.Connect();
			openFileBox.dialogDir="Common\\MeasureLastDir";
			// Assigning the device's template name here goes through the same path as
			// LoadTemplate.
			openFileBox.fileName=device.TemplateFileName;
			this.Text=device.DlgCaption;
            // The combo item order must match MeasurementModeEnum values: Scan mode 0, Patch mode
            // 1.
            measurementMode.SelectedIndex = (int)device.MeasurementMode;
        }

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(iOForm));
			this.chartControl = new MeasureBase.ChartControl();
		this.openFileBox = new ValleTro.Controls.OpenFileBox();
        this.pictureBox = new System.Windows.Forms.PictureBox();
        this.deviceButton = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.statusInfo = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.processInfo = new System.Windows.Forms.Label();
        this.next = new System.Windows.Forms.Button();
        this.prev = new System.Windows.Forms.Button();
        this.measurementMode = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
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
        this.chartControl.TabIndex = 10;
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
        this.openFileBox.Location = new System.Drawing.Point(360, 24);
        this.openFileBox.Name = "openFileBox";
        this.openFileBox.onlyDialog = false;
        this.openFileBox.Size = new System.Drawing.Size(472, 20);
        this.openFileBox.TabIndex = 1;
        this.openFileBox.validateName = true;
        this.openFileBox.FileNameChanged += new ValleTro.Controls.OpenFileBox.FileNameChangedEvent(this.OnTemplateChanged);
        // 
        // pictureBox
        // 
        this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
        this.pictureBox.Location = new System.Drawing.Point(16, 16);
        this.pictureBox.Name = "pictureBox";
        this.pictureBox.Size = new System.Drawing.Size(184, 152);
        this.pictureBox.TabIndex = 6;
        this.pictureBox.TabStop = false;
        // 
        // deviceButton
        // 
        this.deviceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.deviceButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.deviceButton.Location = new System.Drawing.Point(753, 58);
        this.deviceButton.Name = "deviceButton";
        this.deviceButton.Size = new System.Drawing.Size(136, 40);
        this.deviceButton.TabIndex = 6;
        this.deviceButton.Text = "Measure";
        this.deviceButton.Click += new System.EventHandler(this.OnDeviceButton);
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(224, 24);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(112, 20);
        this.label1.TabIndex = 0;
        this.label1.Text = "Chart";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // statusInfo
        // 
        this.statusInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.statusInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.statusInfo.ForeColor = System.Drawing.SystemColors.InfoText;
        this.statusInfo.Location = new System.Drawing.Point(357, 91);
        this.statusInfo.Name = "statusInfo";
        this.statusInfo.Size = new System.Drawing.Size(376, 32);
        this.statusInfo.TabIndex = 8;
        this.statusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(224, 96);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(112, 20);
        this.label2.TabIndex = 7;
        this.label2.Text = "Status";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // processInfo
        // 
        this.processInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.processInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.processInfo.Location = new System.Drawing.Point(361, 128);
        this.processInfo.Name = "processInfo";
        this.processInfo.Size = new System.Drawing.Size(528, 40);
        this.processInfo.TabIndex = 9;
        this.processInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // next
        // 
        this.next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.next.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.next.Location = new System.Drawing.Point(864, 24);
        this.next.Name = "next";
        this.next.Size = new System.Drawing.Size(25, 20);
        this.next.TabIndex = 3;
        this.next.Text = ">>";
        this.next.Click += new System.EventHandler(this.OnNext);
        // 
        // prev
        // 
        this.prev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.prev.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.prev.Location = new System.Drawing.Point(840, 24);
        this.prev.Name = "prev";
        this.prev.Size = new System.Drawing.Size(25, 20);
        this.prev.TabIndex = 2;
        this.prev.Text = "<<";
        this.prev.Click += new System.EventHandler(this.OnPrev);
        // 
        // measurementMode
        // 
        this.measurementMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.measurementMode.Items.AddRange(new object[] {
            "Scan mode",
            "Patch mode"});
        this.measurementMode.Location = new System.Drawing.Point(360, 58);
        this.measurementMode.Name = "measurementMode";
        this.measurementMode.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.measurementMode.Size = new System.Drawing.Size(256, 21);
        this.measurementMode.TabIndex = 5;
        this.measurementMode.SelectedIndexChanged += new System.EventHandler(this.measurementMode_SelectedIndexChanged);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(224, 62);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(105, 16);
        this.label3.TabIndex = 4;
        this.label3.Text = "Measurement mode";
        // 
        // iOForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(912, 678);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.measurementMode);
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
        this.Name = "iOForm";
        this.Text = "iOForm";
        this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClose);
        this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Caches doCancel, which OnDeviceButton reads to decide between cancelling and measuring.
		/// The button stays disabled without a chart, or while the device is busy and cannot be
		/// cancelled.
		/// </summary>
		private void SetDeviceButtonStatus() {
			bool isChart=device.Chart!=null;
			bool isIdle=device.IsIdle();
			doCancel=device.IsCancelPossible();
			deviceButton.Enabled=isChart&&(isIdle||doCancel);
			// The text follows doCancel even while the button is disabled. For example, with no
			// chart but cancel possible, it reads Cancel but is greyed.
			deviceButton.Text=doCancel ? resMgr.GetString("deviceButton.Cancel") 
									   : resMgr.GetString("deviceButton.Measure");
			deviceButton.Invalidate();
		}

		private void OnTemplateChanged(object sender, System.EventArgs e) {
			// Ignores a change to the file already loaded, so setting the same name again does not
			// reload it.
			if (templateFileName==((OpenFileBox)sender).fileName) return;
			// A successful SetTemplate is not enough on its own. The chart is also checked for
			// null before it is displayed.
			bool ok=device.SetTemplate(((OpenFileBox)sender).fileName);
			if (ok&&device.Chart!=null) {
				templateFileName=((OpenFileBox)sender).fileName;
				chartControl.Chart2Display=device.Chart.Current;				
				chartControl.Reset();
				// Each arrow is enabled only for a multi-part chart with a neighbour in that
				// direction. For example, on the first of three parts, prev is off and next is on.
				prev.Enabled=device.Chart.Current.MultipleParts>1 && device.Chart.Current.PrevPart!=null;
				next.Enabled=device.Chart.Current.MultipleParts>1 && device.Chart.Current.NextPart!=null;
			} else {
				// Clearing the name lets the user retry the same file after a failed load.
				templateFileName=String.Empty;
				// Re-enabled so the user can pick another file after a failure.
				openFileBox.Enabled=true;
				prev.Enabled=false; next.Enabled=false;				
			}
			// Recomputed here because the loaded template may have changed whether a chart exists.
			SetDeviceButtonStatus();
		}

		private void OnDeviceButton(object sender, System.EventArgs e) {
			// Uses the state cached at the last SetDeviceButtonStatus call, not a fresh query to
			// the device.
			if (doCancel) {
				processInfo.Text=resMgr.GetString("processStatus.Cancel");
				processInfo.Invalidate();
				device.Cancel();
				// Stays disabled until the next status event runs SetDeviceButtonStatus.
				deviceButton.Enabled=false;
				deviceButton.Invalidate();
				return;
			}

            // This only warns; the measurement still starts after the box is closed.
            if (device.MeasurementMode == MeasurementModeEnum.ScanMode && device.ChoosenSoftwareFilter != MeasureBase.InstrumentFilter.DTP41E && ((MeasureBase.QUARORIOTemplateReaderBase)(device.Chart.Current)).PatchSizeX < 10)
			{
				MessageBox.Show( this, resMgr.GetString("msgBox.PatchSizeError"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}   

			// Clears earlier prompts before MeasureChart starts raising process events.
			processInfo.Text="";
			processInfo.Invalidate();
			// Progress and results come back through ProcessEvent and StatusEvent, not through a
			// return value.
			device.MeasureChart();
		}

		/// <summary>
		/// Blocks the UI thread for up to 20 × 500 ms = 10 s waiting for idle, cancelling whenever
		/// possible, then disconnects regardless.
		/// </summary>
		private void OnClose(object sender, System.ComponentModel.CancelEventArgs e) {
			// Counts the 500 ms sleeps so the wait ends after the twentieth.
			int i=0;
			while (!device.IsIdle()) {
				// Cancel is requested again on every pass while the device still allows it.
				if (device.IsCancelPossible()) device.Cancel();				
				System.Threading.Thread.Sleep(500);
				if (++i==20) break;
			}
			// Removing with a new delegate works because delegates compare equal by target and
			// method.
			device.StatusEvent-=new ChangedStatusEventHandler(OnChangedIOStatus);
			device.ProcessEvent-=new ProcessEventHandler(OnProcessMeasurement);
			device.Disconnect();
			// Events already queued through BeginInvoke see null here and return without touching
			// the form.
			device=null;
		}

		public void OnProcessMeasurement(object sender, ProcessEventArgs e) {
			// Device events may come from another thread. BeginInvoke moves them to the UI thread
			// without making the device wait.
			if (this.InvokeRequired) {
                // Re-enters this same method on the UI thread, where InvokeRequired is false.
                this.BeginInvoke(new ProcessEventHandler(OnProcessMeasurement), sender, e);
				return;
			}
			if (device==null) return;
			if (e.Status==ProcessEventArgs.ProcessStatusEnum.locate) {
                // Prompt text depends on the patch position: top-left, bottom-left and
                // bottom-right corners get their own text, and every other patch shares one.
                int maxRows = ((MeasureBase.QUARORIOTemplateReaderBase)chartControl.Chart2Display).NoOfRows - 1;
				// Example: with 5 rows and 8 columns, maxRows is 4 and maxCols is 7. So (4,0) gets
				// locate2, (4,7) gets locate3, and the top-right patch (0,7) falls through to
				// locate4.
				int maxCols=((MeasureBase.QUARORIOTemplateReaderBase)chartControl.Chart2Display).NoOfColumns-1;
				if (e.Row==0 && e.Col==0)					processInfo.Text=resMgr.GetString("processStatus.locate1");
				else if (e.Row==maxRows && e.Col==0)	processInfo.Text=resMgr.GetString("processStatus.locate2");
				else if (e.Row==maxRows && e.Col==maxCols)  processInfo.Text=resMgr.GetString("processStatus.locate3");
				else										processInfo.Text=resMgr.GetString("processStatus.locate4");
				// Highlights the patch the user must position the device on.
				chartControl.MarkPatch(e.Row, e.Col);
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.measure) {		
				// A shot count above 1 marks a repeated reading. Rows are shown 1-based.
				if (e.Shot>1)
					processInfo.Text=String.Format(resMgr.GetString("processStatus.retry"), e.Row+1, e.Shot);
				else
					processInfo.Text=String.Format(resMgr.GetString("processStatus.msg"), e.Row+1);
				// A negative row leaves the current row unchanged.
				if (e.Row>=0) chartControl.SetCurRow(e.Row);
				// Removes the locate highlight once reading has started.
				chartControl.DisablePatchMark();
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.next) {				
				// Moves to the following part of a multi-part chart. A null NextPart leaves the
				// current template loaded.
				LoadTemplate(((MeasureBase.QUARORIOTemplateReaderBase)device.Chart.Current).NextPart);
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.done) {
				processInfo.Text=resMgr.GetString("processStatus.done");
				chartControl.Invalidate();
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.canceled) {
				processInfo.Text=resMgr.GetString("processStatus.canceled");
				chartControl.Invalidate();
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.shutdown) {
				// Returns early, so the closing form is not repainted.
				DialogResult=DialogResult.OK; Close();
				return;
			} else if (e.Status==ProcessEventArgs.ProcessStatusEnum.error)			
				processInfo.Text=e.ErrorMsg;
			// Reached by every branch except shutdown, including statuses that set no text.
			processInfo.Invalidate();            
        }

		public void OnChangedIOStatus(object sender, StatusEventArgs e) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new ChangedStatusEventHandler(OnChangedIOStatus), sender, e);
				return;
			}
			if (device==null) return;
			switch (e.Status) {
				case Status.NoSerialPortAccess:
					statusInfo.Text=resMgr.GetString("ioStatus.NoTable");
					break;
				case Status.NoDevice:
					statusInfo.Text=resMgr.GetString("ioStatus.NoEyeOne");
					break;
				case Status.Idle: 
					statusInfo.Text=resMgr.GetString("ioStatus.Idle");
					break;    
				case Status.Calibrating: 
					statusInfo.Text=resMgr.GetString("ioStatus.Calibration");
					break;
				case Status.ScanChartToFindStart: 
					statusInfo.Text=resMgr.GetString("ioStatus.MoveHome");
					break;
				case Status.ScanChart: 
					statusInfo.Text=resMgr.GetString("ioStatus.ChartRef");
					break;
				case Status.Measuring: 
					statusInfo.Text=resMgr.GetString("ioStatus.Measure");
					break;
				// Any status without its own text clears the label.
				default: statusInfo.Text=String.Empty; break;
			}
			statusInfo.Invalidate();
			SetDeviceButtonStatus();
			// Runs after SetDeviceButtonStatus, so both use the same device state.
			EnableChartSelection(e.Status);
		}

		// blocking mode 
		public bool ShowQuestionBox(string msg) {
			// EndInvoke makes the calling device thread wait for the user's answer. No is the
			// default button.
			if (this.InvokeRequired) {
				IAsyncResult ar=this.BeginInvoke(new ShowQuestionBox(ShowQuestionBox), msg);
				return (bool)this.EndInvoke(ar);
			} else {
				// Returns true only for Yes. Closing the box otherwise counts as no.
				return MessageBox.Show(this, msg, this.Text, 
										MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes;
			}
		}

		// define accessability
		private void EnableChartSelection(Status status) {					
			// The chart can only be changed while nothing is being measured.
			bool enabled=(status==Status.Idle || status==Status.NoSerialPortAccess || status==Status.NoDevice);
			// The file box is usable only in the idle or no-connection states.
			openFileBox.Enabled=enabled;		
			openFileBox.Invalidate();
            // Part navigation applies only to multi-part charts.
            enabled &= device.Chart != null && device.Chart.Current != null && device.Chart.Current.MultipleParts > 1;
			// enabled is already false when Chart or Current is null, so && short-circuits before
			// PrevPart is read.
			prev.Enabled=enabled && device.Chart.Current.PrevPart!=null;
			next.Enabled=enabled && device.Chart.Current.NextPart!=null;
		}
		private void OnNext(object sender, System.EventArgs e) {
			// Next is only ever enabled while a chart is loaded. A null NextPart makes
			// LoadTemplate do nothing.
			LoadTemplate(device.Chart.Current.NextPart);
		}
		private void OnPrev(object sender, System.EventArgs e) {
			LoadTemplate(device.Chart.Current.PrevPart);
		}

        private void measurementMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs when the constructor sets SelectedIndex, writing the device's own mode
            // back to it. The cast relies on the combo item order.
            device.MeasurementMode = (MeasurementModeEnum)measurementMode.SelectedIndex;
        }

		/// <summary>
		/// Null means there is no adjacent part. Loading is left to OnTemplateChanged, which is
		/// wired to the box's FileNameChanged event.
		/// </summary>
		private void LoadTemplate(string fileName) {
			if (fileName!=null)	{
				// If the name equals the loaded one, OnTemplateChanged returns without reloading.
				openFileBox.fileName=fileName;				
			}
		}
	}
}
