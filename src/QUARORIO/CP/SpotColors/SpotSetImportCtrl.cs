/*
 * A user control that lets the user pick a spot color database file (.db3), lists the spot color
 * sets that file contains as radio buttons, and optionally takes a custom gradation file. Call
 * Init with an ICPSystem first: without it, no sets are read and the "*FileSystem*" placeholder in
 * paths is left unreplaced. Choosing a file runs OnChangeInputPath, which rebuilds the radio
 * buttons through InitSpotColorSetGroup, selects the first set and raises InputPathChanged.
 * Choosing a different set also raises InputPathChanged. The gradation checkbox and file box keep
 * _customGradation up to date and raise ParamsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Properties;

namespace QUARORIO.CP.SpotColors
{
	public partial class SpotSetImportCtrl : UserControl
	{
		#region fields

		/// <summary>
		/// Path of the input spot color database file
		/// </summary>
		private string _inputPath;

		/// <summary>
		/// Mandatory depending on the data package
		/// </summary>
		private string _selectedSpotcColor;

		/// <summary>
		/// Set by Init. While null, paths keep their "*FileSystem*" placeholder and
		/// GetNameForSpotColorSet returns an empty list.
		/// </summary>
		private ICPSystem _cpSystem;

		/// <summary>
		/// Backs GradationSelectionEnabled. Because it starts as false, the parameterless
		/// constructor hides the gradation controls.
		/// </summary>
		private bool _extendWithChooseGradation = false;

		#endregion


		#region propertys

		/// <summary>
		/// Enables or disables the control together with its input file box.
		/// </summary>
		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				_ofbInputFile.Enabled = value;
				base.Enabled = value;
			}
		}

		public bool GradationSelectionEnabled
		{
			get
			{
				return _extendWithChooseGradation;
			}
			set
			{
				_extendWithChooseGradation = value;

				// Enabling shows the gradation file box but leaves its Enabled state unchanged, so
				// it stays disabled until the checkbox is checked. Disabling hides and disables
				// everything.
				if (_extendWithChooseGradation)
				{
					_useCustomGradationCheckBox.Visible = true;
					_useCustomGradationCheckBox.Enabled = true;
					_customGradationOpenFileBox.Visible = true;
				}
				else
				{
					_useCustomGradationCheckBox.Visible = false;
					_useCustomGradationCheckBox.Enabled = false;
					_customGradationOpenFileBox.Visible = false;
					_customGradationOpenFileBox.Enabled = false;
				}
			}
		}

		public string CustomGradation
		{
			get
			{
				return _customGradation;
			}
			set
			{
				// Assigning any value, even the current one, makes the gradation controls visible
				// first.
				if (!GradationSelectionEnabled)
				{
					GradationSelectionEnabled = true;
				}

				// The file name is assigned before Checked changes, so the CheckedChanged handler
				// that follows reads the new name. For example, assigning null to a checked box
				// unchecks it, and the handler stores string.Empty.
				if (_customGradation != value)
				{
					_customGradation = value;

					if (string.IsNullOrEmpty(_customGradation))
					{
						_customGradationOpenFileBox.fileName = value;
						_useCustomGradationCheckBox.Enabled = true;
						_useCustomGradationCheckBox.Checked = false;
						_customGradationOpenFileBox.Enabled = false;
					}
					else
					{
						_customGradationOpenFileBox.fileName = value;
						_useCustomGradationCheckBox.Enabled = true;
						_useCustomGradationCheckBox.Checked = true;
						_customGradationOpenFileBox.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Mandatory depending on the data package
		/// </summary>
		public string SelectedSpotColor
		{
			get { return _selectedSpotcColor; }
			set
			{
				_selectedSpotcColor = value;
				// Button texts have their doubled "&&" turned back into "&" and are trimmed before
				// comparing, which undoes the escaping done in InitSpotColorSetGroup.
				if (CheckType() && !string.IsNullOrEmpty(_selectedSpotcColor))
				{
					for (int i = 0; i < gbSetSpotColor.Controls.Count; i++)
					{
						if (gbSetSpotColor.Controls[i] is RadioButton element && string.Equals(element.Text.Replace("&&", "&").Trim(), _selectedSpotcColor.Trim()))
						{
							element.Checked = true;
						}
					}
				}
				// A non-null string reaches OnChangeSelectSpotColor as the sender, so it is stored
				// through ToString and InputPathChanged is raised. Assigning null raises nothing.
				if(_selectedSpotcColor != null)
				OnChangeSelectSpotColor(_selectedSpotcColor, new());
			}
		}

		[Description("InputPath"), Category("Value")]
		public string InputPath
		{
			get { return _inputPath; }
			set
			{
				_inputPath = value;
				// The placeholder is only replaced after Init. The path is always stored, but it
				// only reaches the file box if it ends in ".db3".
				if (_cpSystem != null)
				{
					var instalationPath = _cpSystem.SystemDB.GetInstalationPath();
					_inputPath = _inputPath.Replace("*FileSystem*", instalationPath);
				}
				if (CheckType())
				{
					_ofbInputFile.fileName = _inputPath;
				}
			}
		}

		#endregion


		#region constructor

		/// <summary>
		/// The spot set panel and its label stay hidden until a file is chosen. The checkbox is
		/// enabled, but the gradation file box is disabled until the box is checked.
		/// </summary>
		public SpotSetImportCtrl()
		{
			InitializeComponent();

			_useCustomGradationCheckBox.Visible = _extendWithChooseGradation;
			_customGradationOpenFileBox.Visible = _extendWithChooseGradation;

			_useCustomGradationCheckBox.Enabled = true;
			_customGradationOpenFileBox.Enabled = false;

			pnlSetSpotColor.Visible = false;
			labelSetSpotColor.Visible = false;

			_ofbInputFile.fileName = string.Empty;
		}

		/// <summary>
		/// With readOnly set, _inputPath is still null here, so InitSpotColorSetGroup only empties
		/// the group and sets its height to 0.
		/// </summary>
		public SpotSetImportCtrl(bool readOnly)
		{
			InitializeComponent();

			pnlSetSpotColor.Visible = false;
			labelSetSpotColor.Visible = false;

			_ofbInputFile.fileName = string.Empty;

			if (readOnly)
			{
				_ofbInputFile.Enabled = false;
				gbSetSpotColor.Enabled = false;

				InitSpotColorSetGroup();
			}
		}

        #endregion

        #region init

		/// <summary>
		/// Converts the default spot color folder from the settings into an absolute path and makes
		/// it the folder the file dialog opens in. pathType is passed by ref, starting as
		/// FileSystemTemplate.
		/// </summary>
		public void Init(ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;
			
			if (_cpSystem != null)
			{
				var spotColorFilePath = string.Empty;
				var pathType = QUARORIO.Util.Interfaces.PathType.FileSystemTemplate;
				
				_cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_SpotColors_Files_Path, ref spotColorFilePath, ref pathType);
				_ofbInputFile.DefaultPathForOpenFileDlg = spotColorFilePath;
			}
		}
		#endregion

		#region events

		public event EventHandler ParamsChanged;
		public event EventHandler InputPathChanged;


		/// <summary>
		/// Input path changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnChangeInputPath(object sender, EventArgs e)
		{
			pnlSetSpotColor.Visible = true;
			labelSetSpotColor.Visible = true;
			_inputPath = _ofbInputFile.fileName;

			// If the file yields at least one set, selecting the first one raises
			// InputPathChanged, and the lines below raise it a second time.
			InitSpotColorSetGroup();

			if (InputPathChanged != null)
			{
				InputPathChanged(sender, e);
			}
		}

		/// <summary>
		/// Spot color changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnChangeSelectSpotColor(object sender, EventArgs e)
		{
			// A RadioButton gives its unescaped text, any other non-null sender gives its
			// ToString() result, and null clears the selection.
			var element = sender as RadioButton;
			if (sender != null)
			{
				_selectedSpotcColor = element == null ? sender.ToString() : element.Text.Replace("&&", "&");
			}
			else
			{
				_selectedSpotcColor = string.Empty;
			}

			if (InputPathChanged != null)
			{
				InputPathChanged(sender, e);
			}
		}

		#endregion

		#region helpMethods

		/// <summary>
		/// Check the correct file type for the input file.
		/// </summary>
		/// <returns></returns>
		public bool CheckType()
		{
			var type = false;
			// The comparison is case-sensitive, so "sets.DB3" gives false.
			if (!string.IsNullOrEmpty(_inputPath))
			{
				if (Path.GetExtension(_inputPath).Trim() == ".db3")
				{
					type = true;
				}
			}
			return type;
		}

		/// <summary>
		/// Disables all controls.
		/// </summary>
		public void DisableAllControls()
		{
			// The gradation file box only loses text entry here; its Enabled state is left as it
			// is.
			_ofbInputFile.EnableTextBox = false;
			_ofbInputFile.Enabled = false;
			_useCustomGradationCheckBox.Enabled = false;
			_customGradationOpenFileBox.EnableTextBox = false;
			gbSetSpotColor.Enabled = false;
		}

		/// <summary>
		/// Changes the backcolor of the inputPath in case of error.
		/// </summary>
		/// <param name="color"></param>
		public void HighlightInputPath(Color color)
		{
			_ofbInputFile.BackColor = color;
		}

		/// <summary>
		/// Colors the background of the groupbox spotcolor
		/// </summary>
		/// <param name="color"></param>
		public void HighlightSpotColorGroupBox(Color color)
		{
			gbSetSpotColor.BackColor = color;
		}

		public void HighlightGradationCheckbox(Color color)
		{
			_useCustomGradationCheckBox.BackColor = color;
		}
		public void HighlightGradation(Color color)
		{
			_customGradationOpenFileBox.BackColor = color;
		}

		/// <summary>
		/// Get list of SpotColor sets
		/// </summary>
		/// <returns></returns>
		private List<string> GetNameForSpotColorSet()
		{
			List<string> listName = new List<string>();
			// An empty list is returned when Init has not run or when the resolved file does not
			// exist.
			var inputpath_ = _inputPath;
			if (_cpSystem != null)
			{
				var instalationPath = _cpSystem.SystemDB.GetInstalationPath();
				inputpath_ = _inputPath.Replace("*FileSystem*", instalationPath);
				if (File.Exists(inputpath_))
				{
					_cpSystem.Interop.SpotColorDB.GetSpotSets(inputpath_, out listName);
				}
			}
			return listName;
		}

		/// <summary>
		/// Gets name for <c>spotColor</c>
		/// </summary>
		/// <param name="spotColor"></param>
		/// <returns></returns>
		private static string GetName(string spotColor)
		{
			var name = spotColor;
			return name;
		}
		#endregion

		/// <summary>
		/// Initializate radiobutton spot color set group
		/// </summary>
		private void InitSpotColorSetGroup()
		{
			// Resets the selection and empties the group before the buttons are rebuilt, so no
			// buttons from a previous file remain.
			_selectedSpotcColor = string.Empty;
			gbSetSpotColor.Controls.Clear();
			gbSetSpotColor.Height = 0;
			if (!string.IsNullOrEmpty(_inputPath))
			{
				List<string> spotSetNames = GetNameForSpotColorSet();
				for (int i = 0; i < spotSetNames.Count; i++)
				{
					RadioButton radioButton = new RadioButton();
					radioButton.AutoSize = true;
					radioButton.BackColor = Color.Transparent;
					radioButton.Name = "radioButton" + spotSetNames[i];
					radioButton.Size = new Size(101, 17);
					// A single "&" in a Text marks a mnemonic, so names are escaped to "&&" to
					// display literally.
					radioButton.Text = spotSetNames[i].Replace("&", "&&");
					// Buttons are stacked 23 pixels apart. For example, the third set (i=2) is
					// placed at y=56.
					radioButton.Location = new System.Drawing.Point(16, 10 + 23 * i);
					if (i == 0)
					{
						radioButton.Checked = true;//First set spot name as selected
						// This is called directly because checking a button from code does not
						// raise Click. The Click handler is attached only afterwards.
						OnChangeSelectSpotColor(radioButton, new EventArgs());
					}
					radioButton.Click += OnChangeSelectSpotColor;
					gbSetSpotColor.Controls.Add(radioButton);

					// The height starts at 0 and grows with each button, so it ends at
					// 10+23×count. For example, three sets give a height of 79.
					var calcHeight = 10 + (i + 1) * 23;
					if (gbSetSpotColor.Height < calcHeight)
					{
						gbSetSpotColor.Height = calcHeight;
					}
				}
			}
		}

        

        private void _useCustomGradationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
			if (_useCustomGradationCheckBox.Checked)
			{
				_customGradationOpenFileBox.Enabled = true;
				
				_customGradation = _customGradationOpenFileBox.fileName;

				// "n.n." is stored when the box is checked but no file is given, so
				// CustomGradation is never empty while the box is checked.
				if (string.IsNullOrEmpty(_customGradation))
				{
					_customGradation = "n.n.";
				}
			}
			else
			{
				_customGradationOpenFileBox.Enabled = false;
				
				_customGradation = string.Empty;
			}

			if (ParamsChanged != null)
			{
				ParamsChanged(sender, e);
			}
		}

        private void _customGradationOpenFileBox_FileNameChanged(object sender, EventArgs e)
        {
			// The name is copied even when the checkbox is unchecked.
			_customGradation = _customGradationOpenFileBox.fileName;

			if (ParamsChanged != null)
			{
				ParamsChanged(sender, e);
			}
		}
    }
}
