/*
 * View models for a color standard properties dialog. McpColorModel carries one color's name,
 * display color and Lab value, and MxnStandardPropertiesModel carries the database connection
 * choices, keywords, connection status, spot and measurement counts, the color list and the
 * project selection. Nearly every property stores and returns its field unchanged.
 * UseNextGenProfiles and UseDotProofProject compute their getter values, and UseDotProofProject
 * also reads SelectedProject, so changing the selection can change it without touching its own
 * flag.
 */
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Each setter stores only its own value, so setting ColorValue does not update Lab or the
    /// reverse.
    /// </summary>
    public class McpColorModel
    {
        #region Properties

        private string _colorName;
        private Color _colorValue;
        private Lab _lab;

        public string ColorName
        {
            get { return _colorName; }
            set
            {
                _colorName = value;
            }
        }

        public Color ColorValue
        {
            get { return _colorValue; }
            set
            {
                _colorValue = value;
            }
        }

        public Lab Lab
        {
            get { return _lab; }
            set
            {
                _lab = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// View model for the color standard properties form. The lists start empty rather than null.
    /// </summary>
    public class MxnStandardPropertiesModel
    {
        public MxnStandardPropertiesModel()
        {
            _databaseConnectionsList = new List<string>();
            _colors = new List<McpColorModel>();
            _projectList = new List<OpenColorProject>();
            // ProjectList and SelectedProject are not linked here, so the setter accepts a project
            // that is not in the list.
            _selectedProject = null;
            // Null means not chosen, so UseNextGenProfiles reads true until it is set.
            _useNextGenProfiles = null;
            // Starts false, so UseDotProofProject stays false after a project is selected until
            // this flag is set true.
            _useDotProofProject = false;
        }

        #region Properties

        private string _databaseConnection;
        /// <summary>
        /// The list setters replace the reference and accept null, which undoes the empty list the
        /// constructor created.
        /// </summary>
        private List<string> _databaseConnectionsList;
        private string _keywords;
        private McpConnectionStatus _mcpConnectionStatus;
        private int _totalSpots;
        private int _measurementData;
        private string _lastChage;
        private bool _displayPrintingConditionValues;
        private List<McpColorModel> _colors;
        private List<OpenColorProject> _projectList;
        private OpenColorProject _selectedProject;
        /// <summary>
        /// Nullable so that never set can be told apart from an explicit false.
        /// </summary>
        private bool? _useNextGenProfiles;
        private bool _useDotProofProject;

        public string DatabaseConnection
        {
            get { return _databaseConnection; }
            set
            {
                _databaseConnection = value;
            }
        }

        public List<string> DatabaseConnectionsList
        {
            get { return _databaseConnectionsList; }
            set
            {
                _databaseConnectionsList = value;
            }
        }

        public string Keywords
        {
            get { return _keywords; }
            set
            {
                _keywords = value;
            }
        }

        public McpConnectionStatus McpConnectionStatus
        {
            get { return _mcpConnectionStatus; }
            set
            {
                _mcpConnectionStatus = value;
            }
        }

        public int TotalSpots
        {
            get { return _totalSpots; }
            set
            {
                _totalSpots = value;
            }
        }

        public int MeasurementData
        {
            get { return _measurementData; }
            set
            {
                _measurementData = value;
            }
        }

        public string LastChage
        {
            get { return _lastChage; }
            set
            {
                _lastChage = value;
            }
        }

        public bool DisplayPrintingConditionValues
        {
            get { return _displayPrintingConditionValues; }
            set
            {
                _displayPrintingConditionValues = value;
            }
        }

        public List<McpColorModel> Colors
        {
            get { return _colors; }
            set
            {
                _colors = value;
            }
        }

        public List<OpenColorProject> ProjectList
        {
            get { return _projectList; }
            set
            {
                _projectList = value;
            }
        }

        public OpenColorProject SelectedProject
        {
            get { return _selectedProject; }
            set
            {
                _selectedProject = value;
            }
        }

        /// <summary>
        /// An unset value defaults to true. Setting either value stores it explicitly.
        /// </summary>
        public bool UseNextGenProfiles
        {
            get
            {
                if (_useNextGenProfiles == null)
                    return true;
                // Reached only after a value was stored, so the cast cannot throw.
                return (bool)_useNextGenProfiles;
            }
            // Once a value is stored, this property cannot bring back the unset state. Only the
            // constructor sets the field to null.
            set { _useNextGenProfiles = value; }
        }

        public bool UseDotProofProject
        {
            // The result is true only when both this flag and the selected project's flag are set.
            // With no project selected it is false.
            get { return _useDotProofProject && _selectedProject != null && _selectedProject.DotProof;}
            // Only the local flag is stored, so reading back can differ from what was set: set
            // true with a selected project whose DotProof is false, and the getter returns false.
            set { _useDotProofProject = value; }
        }

        #endregion
    }
}
