/*
 * Mutable settings bag for labels. It holds a comment, a customer logo and its size, a
 * Guid-to-string template map with the current template, a string-to-string position map with the
 * current position, a label style, a font and a color list. Clone gives the copy its own two maps
 * and its own color list, while other values are assigned across unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Tools.QUARORIOFont;

namespace QUARORIO.CP.Labels.Model
{
    public class QuarorioLabelsModel : ICloneable
    {
        private string _comment;
        private string _customerLogo;

        /// <summary>
        /// Starts as an empty map, as _positions does below, while _color starts null; Clone copes
        /// with all three being null.
        /// </summary>
        private Dictionary<Guid, string> _labelTemplates = new Dictionary<Guid, string>();
        private Guid _currentLabelTemplate;
        private Guid _noneItemId;
        private bool _controlDisabled;

        private Dictionary<string, string> _positions = new Dictionary<string, string>();
        private string _currentPosition;

        private LabelStyle _labelFormat;
        private double _customerLogoWidth;
        private double _customerLogoHeight;

        private QUARORIOFont _font;
        /// <summary>
        /// No list exists until a caller assigns one; Clone always gives its copy a list.
        /// </summary>
        private List<ColorVal> _color;

        #region ICloneable Members

        /// <summary>
        /// Scalars and references are assigned straight across. The new model starts with its own
        /// empty maps, which are filled pair by pair, so adding or removing entries on the clone
        /// leaves the source untouched. The copied maps use the default key comparer, even if a map
        /// set through the property used a different one. The color list is always new (empty when
        /// the source list is null) but holds the same ColorVal elements.
        /// </summary>
        public object Clone()
        {
            QuarorioLabelsModel quarorioLabelsModel = new QuarorioLabelsModel();

            quarorioLabelsModel.CurrentLabelTemplate = CurrentLabelTemplate;
            quarorioLabelsModel.CurrentPosition = CurrentPosition;
            quarorioLabelsModel.NoneItemId = NoneItemId;
            quarorioLabelsModel.ControlDisabled = ControlDisabled;
            quarorioLabelsModel.CustomerLogo = CustomerLogo;
            quarorioLabelsModel.Comment = Comment;
            quarorioLabelsModel.CustomerLogoWidth = CustomerLogoWidth;
            quarorioLabelsModel.CustomerLogoHeight = CustomerLogoHeight;
            quarorioLabelsModel.Font = Font;
            quarorioLabelsModel.LabelFormat = LabelFormat;

            //copy Dictionary<Guid, string>
            if (LabelTemplates != null)
            {
                foreach (KeyValuePair<Guid, string> kvp in LabelTemplates)
                {
                    quarorioLabelsModel.LabelTemplates.Add(kvp.Key, kvp.Value);
                }
            }

            //copy Dictionary<string, string>
            if (Positions != null)
            {
                foreach (KeyValuePair<string, string> kvp in Positions)
                {
                    quarorioLabelsModel.Positions.Add(kvp.Key, kvp.Value);
                }
            }

            quarorioLabelsModel.Color = new List<ColorVal>();
            if (Color != null)
            {
                foreach (ColorVal kvp in Color)
                {
                    quarorioLabelsModel.Color.Add(kvp);
                }
            }

            return quarorioLabelsModel;
        }

        #endregion

        #region Properties

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public string CustomerLogo
        {
            get { return _customerLogo; }
            set { _customerLogo = value; }
        }

        /// <summary>
        /// The setter accepts null; Clone then leaves the copy with its own empty map.
        /// </summary>
        public Dictionary<Guid, string> LabelTemplates
        {
            get { return _labelTemplates; }
            set { _labelTemplates = value; }
        }

        public Guid CurrentLabelTemplate
        {
            get
            {
                return _currentLabelTemplate;
            }
            set { _currentLabelTemplate = value; }
        }

        public Guid NoneItemId
        {
            get { return _noneItemId; }
            set { _noneItemId = value; }
        }

        public bool ControlDisabled
        {
            get { return _controlDisabled; }
            set { _controlDisabled = value; }
        }

        public Dictionary<string, string> Positions
        {
            get { return _positions; }
            set { _positions = value; }
        }

        public string CurrentPosition
        {
            get { return _currentPosition; }
            set { _currentPosition = value; }
        }

        public LabelStyle LabelFormat
        {
            get { return _labelFormat; }
            set { _labelFormat = value; }
        }

        public double CustomerLogoWidth
        {
            get { return _customerLogoWidth; }
            set { _customerLogoWidth = value; }
        }

        public double CustomerLogoHeight
        {
            get { return _customerLogoHeight; }
            set { _customerLogoHeight = value; }
        }

        public QUARORIOFont Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public List<ColorVal> Color
        {
            get { return _color; }
            set { _color = value; }
        }

        #endregion
    }
}
