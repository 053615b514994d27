/*
 * Gathers the fixed values of a three-column property grid: column names, headers and indices, two
 * enumerations for boolean display and referenced-boolean status, and glyph sizes, a file filter,
 * a font name, tooltip texts and a padding step. Every member is const or static readonly, so
 * nothing here changes at run time.
 */
using System;
using System.Drawing;

namespace QUARORIO.Controls.PropertyControls
{
    public class PropertyEditorConstants
    {
        #region BoolDisplayType enumeration
        public enum BoolDisplayType
        {
            YesNo = 0,
            CheckBox = 1,
            OnOff = 2
        }
        #endregion

        #region Constants
        public const string ZeroColumnName = "ExpandCollapse";
        public const string ZeroColumnHeader = "Icons";
        public const int ZeroColumnIndex = 0;
        public const string FirstColumnName = "PropertyName";
        public const string FirstColumnHeader = "Name";
        public const string SecondColumnName = "PropertyValue";
        public const string SecondColumnHeader = "Value";
        /// <summary>
        /// The indices run 0, 1, 2 for the Zero, First and Second columns, even though Second is
        /// declared before First.
        /// </summary>
        public const int SecondColumnIndex = 2;
        public const int FirstColumnIndex = 1;
        #endregion

        #region Enum ReferencedBoolPropertyStatus
        public enum ReferencedBoolPropertyStatus
        {
            False = 0,
            True = 1,
            /// <summary>
            /// These three members get implicit values 2, 3 and 4 because they follow True = 1.
            /// </summary>
            ReferencingItself,
            NoDefinedProperty,
            NoBooleanProperty
        }
        #endregion

        #region Class Constants Static data members
        public const int QuestionTypeFirstElement = 0;
        public const int QuestionTypeSecondElement = 1;
        /// <summary>
        /// Size is a struct, which C# cannot make const, so these sizes are static readonly.
        /// </summary>
        public static readonly Size EditorSignSize = new Size(17, 19);
        public static readonly Size CollapseExpandIconSize = new Size(11, 11);
        public static readonly Size CheckBoxSize = new Size(13, 13);
        /// <summary>
        /// The pipes split this into alternating label and pattern parts, the shape
        /// FileDialog.Filter expects: nine pairs, with "All files (*.*)" first.
        /// </summary>
        public const string FileBrowsingFilter = @"All files (*.*)|*.*|AVI (*.avi)|*.avi|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|MP3 (*.mp3)|*.mp3|Programs (*.exe)|*.exe|Text (*.txt)|*.txt|WAVE (*.wav)|*.wav|ZIP (*.zip)|*.zip";
        public const string PropertyEditorDefaultFontName = "Verdana";
        public const string PropertyEditorExpandAllToolTip = "Expand All";
        public const string PropertyEditorCollapseAllToolTip = "Collapse All";
        public const int PaddingIncrement = 18;
        #endregion
    }
}
