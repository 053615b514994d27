/*
 * Lets the user pick one spot color set from a folder, listing the sets found there as radio
 * buttons built at run time. When the folder, database type or controller changes,
 * InitSpotColorSetGroup asks ISpotColorDialogController for the set names and rebuilds the
 * buttons. It keeps the current choice only if a set of that name still exists, then raises
 * ParamsChanged and InputPathChanged. Clicking a button stores its unescaped text as
 * SelectedSpotColor and raises ParamsChanged. SpotDbType also switches the heading text and logo
 * between the Pantone and Esko variants.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Localized.Resources;
using System.IO;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Dialogs
{
    [QUARORIOContextHelp("73")]
    public class QuarorioEskoSpotColorImport : UserControl, IImportSpotColor
    {
        /// <summary>
        /// Name of the chosen set. It is empty when nothing is chosen, or when the last choice no
        /// longer exists in the folder.
        /// </summary>
        private string _selectedSpotColor;
        private SpotDbType _spotDbType;
        private ISpotColorDialogController _controller;

        public QuarorioEskoSpotColorImport()
        {
            InitializeComponent();
        }

        #region Properties

        public String InputPath
        {
            get { return _textBoxEskoSpotColorFolder.Text; }
            // Changing the text also fires TextChanged, whose handler rebuilds the group too. A
            // new path therefore rebuilds twice and raises both events twice.
            set
            {
                _textBoxEskoSpotColorFolder.Text = value;
                InitSpotColorSetGroup();
            }
        }

        public string SelectedSpotColor
        {
            get { return _selectedSpotColor; }
            // Only checks a button that already exists and does not rebuild the group. A name with
            // no matching button is cleared.
            set
            {
                _selectedSpotColor = value;
                SetSelectedSpotSet();
            }
        }

        public SpotDbType SpotDbType
        {
            get { return _spotDbType; }
            set
            {
                bool startToInitGroup = false;
                // Only a real change of type rebuilds the set list. Setting the same type again
                // just reapplies the label and logo.
                if (_spotDbType != value)
                {
                    startToInitGroup = true;
                }
                _spotDbType = value;
                if (_spotDbType == SpotDbType.Pantone)
                {
                    _labelSelectEsko.Text = global::QUARORIO.Localized.Resources.Properties.Resources.SpotColorDlg_SunInkbook;
                    _pictureBoxSmarColorLogo.Padding = new Padding(38, 0, 38, 0);
                    _pictureBoxSmarColorLogo.Image = Resources.Pantone_Live_4007;
                }
                else if (_spotDbType == SpotDbType.Esko)
                {
                    _labelSelectEsko.Text = global::QUARORIO.Localized.Resources.Properties.Resources.SpotColorDlg_EskoInkbook;
                    _pictureBoxSmarColorLogo.Padding = new Padding(0, 0, 0, 0);
                    _pictureBoxSmarColorLogo.Image = Resources.EskoLogo;
                }
                else
                {
                    // Only Pantone and Esko are supported.
                    throw new InvalidDataException("Invalid spot set");
                }
                if (startToInitGroup)
                {
                   InitSpotColorSetGroup();
                }
            }
        }
        #endregion

        /// <summary>
        /// Any rebuild on an existing folder needs the controller, so it must be given before
        /// InputPath points at one. Init rebuilds straight away using it.
        /// </summary>
        public void Init(ISpotColorDialogController controller)
        {
            _controller = controller;
            InitSpotColorSetGroup();
        }

        public void DisableGroupBox()
        {
            _groupBoxSpotColorSets.Enabled = false;
        }

        private void InitSpotColorSetGroup()
        {
            // Old buttons are dropped and the height is reset to 0, so the group grows to fit just
            // the new list.
            _groupBoxSpotColorSets.Controls.Clear();
            if(Directory.Exists(_textBoxEskoSpotColorFolder.Text))
            {
                _groupBoxSpotColorSets.Height = 0;
                int VERTICAL_SPACING = 23;
                List<string> listSpotColorSet = _controller.GetNameForSpotColorSet2(_textBoxEskoSpotColorFolder.Text, _spotDbType);

                bool selectedSpotExists = false;
                //Generate the radiobuttons on the fly
                for (int i = 0; i < listSpotColorSet.Count; i++)
                {
                    RadioButton rb = new RadioButton();
                    rb.AutoSize = true;
                    rb.BackColor = Color.Transparent;
                    // The name holds the raw set name, and it is what SetSelectedSpotSet searches
                    // for.
                    rb.Name = "radioButton" + listSpotColorSet[i];
                    rb.Size = new Size(101, 17);
                    // A single & would be read as a mnemonic marker, so it is doubled to display
                    // literally. SetSelectedSpotColor undoes this.
                    rb.Text = listSpotColorSet[i].Replace("&", "&&");
                    rb.Location = new Point(16, 10 + VERTICAL_SPACING * i);
                    rb.TabStop = true;
                    rb.TabIndex = i;
                    rb.Click += rbSpotColor_Click;

                    _groupBoxSpotColorSets.Controls.Add(rb);
                    // Each button sits 23 pixels below the previous one, starting at y 10. Three
                    // sets are placed at 10, 33 and 56, and the group ends up 79 pixels high.
                    int maxHeight = 10 + (i + 1) * VERTICAL_SPACING;
                    if (_groupBoxSpotColorSets.Height < maxHeight)
                    {
                        _groupBoxSpotColorSets.Height = maxHeight;
                    }

                    // Compared with the raw set name, so a stored selection is checked again after
                    // a rebuild.
                    if (listSpotColorSet[i] == _selectedSpotColor)
                    {
                        rb.Checked = true;
                        selectedSpotExists = true;
                    }

                }
                // it was probably changed in the dialog and not in the selected spotcolors label
                // therefore if it doesn't exist anymore, we clear it
                if (!selectedSpotExists)
                {
                    _selectedSpotColor = string.Empty;
                }
            }
            else
            {
                // A missing folder lists no sets, so no selection can remain.
                _selectedSpotColor = string.Empty;
            }

            // Both events are raised on every rebuild, including the one for a missing folder.
            OnParamsChanged(this);

            OnInputPathChanged(this);
        }

        private void SetSelectedSpotSet()
        {
            if (!String.IsNullOrEmpty(_selectedSpotColor))
            {
                String radioButtonControlName = "radioButton" + _selectedSpotColor;
                Boolean selectedSpotExists = false;
                // The cast assumes the group holds only the radio buttons added by
                // InitSpotColorSetGroup.
                foreach (RadioButton rbChild in _groupBoxSpotColorSets.Controls)
                {
                    //look for the selected color
                    if (rbChild.Name == radioButtonControlName)
                    {
                        rbChild.Checked = true;
                        selectedSpotExists = true;
                        break;
                    }
                }
                // it was probably changed in the dialog and not in the selected spotcolors label
               // therefore if it doesn't exist anymore, we clear it
                if (!selectedSpotExists)
                {
                    _selectedSpotColor = string.Empty;
                    OnParamsChanged(this);
                }
            }

        }
       private void SetSelectedSpotColor(Object sender)
        {
            // A radio button gives its text with && turned back into &. Any other non-null sender
            // gives its ToString value, and null gives an empty selection.
            var currentSelectedRadiobutton = sender as RadioButton;
            if (sender != null)
            {
                if (currentSelectedRadiobutton == null)
                {
                    _selectedSpotColor = sender.ToString();
                }
                else
                {
                    _selectedSpotColor = currentSelectedRadiobutton.Text.Replace("&&", "&");
                }
            }
            else
            {
               _selectedSpotColor = String.Empty;
            }
            // The clicked button, not this control, is passed as the event sender.
            OnParamsChanged(sender);
        }


        #region Events

        public event EventHandler ParamsChanged;
        public event EventHandler InputPathChanged;

        protected void OnParamsChanged(object sender)
        {
            if (ParamsChanged != null)
            {
                ParamsChanged(sender, new EventArgs());
            }
        }

        protected void OnInputPathChanged(object sender)
        {
            if (InputPathChanged != null)
            {
                InputPathChanged(sender, new EventArgs());
            }
        }
        #endregion

        private void textBoxEskoSpotColorFolder_TextChanged(object sender, EventArgs e)
        {
            InitSpotColorSetGroup();
        }

        private void rbSpotColor_Click(object sender, EventArgs e)
        {
            SetSelectedSpotColor(sender);
        }


        #region GENERATED CODE 
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioEskoSpotColorImport));
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanelIntro = new System.Windows.Forms.TableLayoutPanel();
            this._pictureBoxSmarColorLogo = new System.Windows.Forms.PictureBox();
            this._labelEskoSpotColourFolder = new System.Windows.Forms.Label();
            this._textBoxEskoSpotColorFolder = new System.Windows.Forms.TextBox();
            this._panelSpotColorSet = new System.Windows.Forms.Panel();
            this._groupBoxSpotColorSets = new System.Windows.Forms.GroupBox();
            this._labelSelectEsko = new System.Windows.Forms.Label();
            this._tableLayoutPanelMain.SuspendLayout();
            this._tableLayoutPanelIntro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSmarColorLogo)).BeginInit();
            this._panelSpotColorSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._tableLayoutPanelIntro, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._panelSpotColorSet, 0, 2);
            this._tableLayoutPanelMain.Controls.Add(this._labelSelectEsko, 0, 1);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _tableLayoutPanelIntro
            // 
            resources.ApplyResources(this._tableLayoutPanelIntro, "_tableLayoutPanelIntro");
            this._tableLayoutPanelIntro.Controls.Add(this._pictureBoxSmarColorLogo, 1, 0);
            this._tableLayoutPanelIntro.Controls.Add(this._labelEskoSpotColourFolder, 0, 0);
            this._tableLayoutPanelIntro.Controls.Add(this._textBoxEskoSpotColorFolder, 0, 1);
            this._tableLayoutPanelIntro.Name = "_tableLayoutPanelIntro";
            // 
            // _pictureBoxSmarColorLogo
            // 
            resources.ApplyResources(this._pictureBoxSmarColorLogo, "_pictureBoxSmarColorLogo");
            this._pictureBoxSmarColorLogo.Name = "_pictureBoxSmarColorLogo";
            this._tableLayoutPanelIntro.SetRowSpan(this._pictureBoxSmarColorLogo, 2);
            this._pictureBoxSmarColorLogo.TabStop = false;
            // 
            // _labelEskoSpotColourFolder
            // 
            resources.ApplyResources(this._labelEskoSpotColourFolder, "_labelEskoSpotColourFolder");
            this._labelEskoSpotColourFolder.Name = "_labelEskoSpotColourFolder";
            // 
            // _textBoxEskoSpotColorFolder
            // 
            resources.ApplyResources(this._textBoxEskoSpotColorFolder, "_textBoxEskoSpotColorFolder");
            this._textBoxEskoSpotColorFolder.Name = "_textBoxEskoSpotColorFolder";
            this._textBoxEskoSpotColorFolder.ReadOnly = true;
            this._textBoxEskoSpotColorFolder.TextChanged += new System.EventHandler(this.textBoxEskoSpotColorFolder_TextChanged);
            // 
            // _panelSpotColorSet
            // 
            resources.ApplyResources(this._panelSpotColorSet, "_panelSpotColorSet");
            this._panelSpotColorSet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelSpotColorSet.Controls.Add(this._groupBoxSpotColorSets);
            this._panelSpotColorSet.Name = "_panelSpotColorSet";
            // 
            // _groupBoxSpotColorSets
            // 
            resources.ApplyResources(this._groupBoxSpotColorSets, "_groupBoxSpotColorSets");
            this._groupBoxSpotColorSets.Name = "_groupBoxSpotColorSets";
            this._groupBoxSpotColorSets.TabStop = false;
            // 
            // _labelSelectEsko
            // 
            resources.ApplyResources(this._labelSelectEsko, "_labelSelectEsko");
            this._labelSelectEsko.Name = "_labelSelectEsko";
            // 
            // QuarorioEskoSpotColorImport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._tableLayoutPanelMain);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioEskoSpotColorImport";
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._tableLayoutPanelMain.PerformLayout();
            this._tableLayoutPanelIntro.ResumeLayout(false);
            this._tableLayoutPanelIntro.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSmarColorLogo)).EndInit();
            this._panelSpotColorSet.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion 

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelIntro;
        private System.Windows.Forms.PictureBox _pictureBoxSmarColorLogo;
        private System.Windows.Forms.Panel _panelSpotColorSet;
        private System.Windows.Forms.GroupBox _groupBoxSpotColorSets;
        private System.Windows.Forms.Label _labelEskoSpotColourFolder;
        /// <summary>
        /// The box is read-only, so its text changes only through InputPath.
        /// </summary>
        private System.Windows.Forms.TextBox _textBoxEskoSpotColorFolder;
        private System.Windows.Forms.Label _labelSelectEsko;

        #endregion 
     
    }
}
