namespace QUARORIO.CP.Wizard
{
    partial class PaperFeedAdjustmentPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperFeedAdjustmentPage));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(1D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint4 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint5 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint6 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(6D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint7 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(7D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint8 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(8D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint9 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(9D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint10 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(10D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint11 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(11D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint12 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(12D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint13 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(13D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint14 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(14D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint15 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(15D, 0D);
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this._lblMessage = new System.Windows.Forms.Label();
            this._pbChecking = new System.Windows.Forms.ProgressBar();
            this._printerLabel = new System.Windows.Forms.Label();
            this._mediaLbl = new System.Windows.Forms.Label();
            this._mediaNameLbl = new System.Windows.Forms.Label();
            this._printerNameLbl = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._adjustmentChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.label1 = new System.Windows.Forms.Label();
            this._headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._adjustmentChart)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            this._headerPanel.Controls.Add(this._printerNameLbl);
            this._headerPanel.Controls.Add(this._mediaNameLbl);
            this._headerPanel.Controls.Add(this._mediaLbl);
            this._headerPanel.Controls.Add(this._printerLabel);
            this._headerPanel.Size = new System.Drawing.Size(680, 95);
            this._headerPanel.Controls.SetChildIndex(this._pictureLabel, 0);
            this._headerPanel.Controls.SetChildIndex(this._titleLabel, 0);
            this._headerPanel.Controls.SetChildIndex(this._descriptionLabel, 0);
            this._headerPanel.Controls.SetChildIndex(this._printerLabel, 0);
            this._headerPanel.Controls.SetChildIndex(this._mediaLbl, 0);
            this._headerPanel.Controls.SetChildIndex(this._mediaNameLbl, 0);
            this._headerPanel.Controls.SetChildIndex(this._printerNameLbl, 0);
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Size = new System.Drawing.Size(544, 47);
            this._descriptionLabel.Text = "";
            this._descriptionLabel.Visible = false;
            // 
            // _titleLabel
            // 
            this._titleLabel.Size = new System.Drawing.Size(560, 40);
            this._titleLabel.Visible = false;
            // 
            // _pictureLabel
            // 
            this._pictureLabel.Location = new System.Drawing.Point(577, 3);
            // 
            // _lblMessage
            // 
            this._lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblMessage.AutoEllipsis = true;
            this._lblMessage.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._lblMessage.Location = new System.Drawing.Point(30, 386);
            this._lblMessage.Name = "_lblMessage";
            this._lblMessage.Size = new System.Drawing.Size(607, 51);
            this._lblMessage.TabIndex = 6;
            this._lblMessage.Text = "*message*";
            // 
            // _pbChecking
            // 
            this._pbChecking.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pbChecking.Location = new System.Drawing.Point(33, 341);
            this._pbChecking.Name = "_pbChecking";
            this._pbChecking.Size = new System.Drawing.Size(604, 23);
            this._pbChecking.TabIndex = 4;
            // 
            // _printerLabel
            // 
            this._printerLabel.AutoSize = true;
            this._printerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this._printerLabel.Location = new System.Drawing.Point(11, 27);
            this._printerLabel.Name = "_printerLabel";
            this._printerLabel.Size = new System.Drawing.Size(57, 16);
            this._printerLabel.TabIndex = 7;
            this._printerLabel.Text = "Printer:";
            // 
            // _mediaLbl
            // 
            this._mediaLbl.AutoSize = true;
            this._mediaLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this._mediaLbl.Location = new System.Drawing.Point(11, 53);
            this._mediaLbl.Name = "_mediaLbl";
            this._mediaLbl.Size = new System.Drawing.Size(55, 16);
            this._mediaLbl.TabIndex = 7;
            this._mediaLbl.Text = "Media:";
            // 
            // _mediaNameLbl
            // 
            this._mediaNameLbl.AutoSize = true;
            this._mediaNameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this._mediaNameLbl.Location = new System.Drawing.Point(72, 53);
            this._mediaNameLbl.Name = "_mediaNameLbl";
            this._mediaNameLbl.Size = new System.Drawing.Size(93, 16);
            this._mediaNameLbl.TabIndex = 7;
            this._mediaNameLbl.Text = "*mediaName*";
            // 
            // _printerNameLbl
            // 
            this._printerNameLbl.AutoSize = true;
            this._printerNameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this._printerNameLbl.Location = new System.Drawing.Point(74, 27);
            this._printerNameLbl.Name = "_printerNameLbl";
            this._printerNameLbl.Size = new System.Drawing.Size(92, 16);
            this._printerNameLbl.TabIndex = 7;
            this._printerNameLbl.Text = "*printerName*";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(33, 149);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(374, 135);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // _adjustmentChart
            // 
            this._adjustmentChart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisY.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;
            chartArea1.Name = "ChartArea1";
            this._adjustmentChart.ChartAreas.Add(chartArea1);
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this._adjustmentChart.Legends.Add(legend1);
            this._adjustmentChart.Location = new System.Drawing.Point(413, 125);
            this._adjustmentChart.Name = "_adjustmentChart";
            series1.ChartArea = "ChartArea1";
            series1.Color = System.Drawing.Color.LightGray;
            series1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series1.IsVisibleInLegend = false;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            dataPoint1.AxisLabel = "-0.7";
            dataPoint2.AxisLabel = "-0.6";
            dataPoint3.AxisLabel = "-0.5";
            dataPoint4.AxisLabel = "-0.4";
            dataPoint5.AxisLabel = "-0.3";
            dataPoint6.AxisLabel = "-0.2";
            dataPoint7.AxisLabel = "-0.1";
            dataPoint7.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;
            dataPoint7.BackSecondaryColor = System.Drawing.Color.Empty;
            dataPoint7.BorderColor = System.Drawing.Color.Empty;
            dataPoint8.AxisLabel = "0";
            dataPoint9.AxisLabel = "0.1";
            dataPoint10.AxisLabel = "0.2";
            dataPoint11.AxisLabel = "0.3";
            dataPoint12.AxisLabel = "0.4";
            dataPoint13.AxisLabel = "0.5";
            dataPoint14.AxisLabel = "0.6";
            dataPoint15.AxisLabel = "0.7";
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.Points.Add(dataPoint4);
            series1.Points.Add(dataPoint5);
            series1.Points.Add(dataPoint6);
            series1.Points.Add(dataPoint7);
            series1.Points.Add(dataPoint8);
            series1.Points.Add(dataPoint9);
            series1.Points.Add(dataPoint10);
            series1.Points.Add(dataPoint11);
            series1.Points.Add(dataPoint12);
            series1.Points.Add(dataPoint13);
            series1.Points.Add(dataPoint14);
            series1.Points.Add(dataPoint15);
            this._adjustmentChart.Series.Add(series1);
            this._adjustmentChart.Size = new System.Drawing.Size(224, 179);
            this._adjustmentChart.TabIndex = 8;
            this._adjustmentChart.Text = "chart1";
            title1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Iterations";
            this._adjustmentChart.Titles.Add(title1);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(203, 130);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Preview";
            // 
            // PaperFeedAdjustmentPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._adjustmentChart);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._lblMessage);
            this.Controls.Add(this._pbChecking);
            this.Name = "PaperFeedAdjustmentPage";
            this.Size = new System.Drawing.Size(680, 447);
            this.Controls.SetChildIndex(this._pbChecking, 0);
            this.Controls.SetChildIndex(this._lblMessage, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this._adjustmentChart, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this._headerPanel.ResumeLayout(false);
            this._headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._adjustmentChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _lblMessage;
        private System.Windows.Forms.ProgressBar _pbChecking;
        private System.Windows.Forms.Label _printerNameLbl;
        private System.Windows.Forms.Label _mediaNameLbl;
        private System.Windows.Forms.Label _mediaLbl;
        private System.Windows.Forms.Label _printerLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataVisualization.Charting.Chart _adjustmentChart;
        private System.Windows.Forms.Label label1;
    }
}
