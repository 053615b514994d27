/*
 * A base user control for DataGridView cells edited in place, implementing
 * IDataGridViewEditingControl with defaults that derived editors build on. The grid supplies
 * itself and the row index; a derived editor calls EditingValueChanged, which flags the value as
 * changed and tells the grid the current cell is dirty. InitializeWithAttributeParams reads
 * "Name=Value,Name=Value" text through GetInitializationPropertyValues and assigns each matching
 * public property by reflection, converting non-string values with the property type's
 * Parse(string). EditingControlFormattedValue and Parse are the hooks a derived editor supplies:
 * here the first yields null and the second throws.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;

namespace QUARORIO.Controls.PropertyControls
{
    [GuidAttribute("998B7DFB-80F6-49f0-BF2C-1914632A26B2")]
    public class BaseQuarorioEditorControl : UserControl, IDataGridViewEditingControl
    {
        #region Private members

        /// <summary>
        /// The constructor sets this to the current culture, and the getter falls back to it again
        /// whenever it has been set to null.
        /// </summary>
        private CultureInfo _cultureInfo;
        /// <summary>
        /// Set to true by EditingValueChanged; the grid can clear it through
        /// EditingControlValueChanged.
        /// </summary>
        private bool _valueChanged;
        /// <summary>
        /// The grid and row index are assigned by the grid before editing;
        /// ApplyCellStyleToEditingControl reads the row's colors through them.
        /// </summary>
        private DataGridView _dataGridView;
        private int _rowIndex;

        #endregion

        #region Public properties
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CultureInfo
        {
            get
            {
                // A null assignment does not stick: the next read returns the calling thread's
                // current culture.
                if (_cultureInfo == null)
                {
                    _cultureInfo = CultureInfo.CurrentCulture;
                }
                return _cultureInfo;
            }
            set
            {
                _cultureInfo = value;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public DataGridView EditingControlDataGridView
        {
            get { return _dataGridView; }
            set { _dataGridView = value; }
        }
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool EditingControlValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }
        /// <summary>
        /// Returns null and discards assigned values, so GetEditingControlFormattedValue yields
        /// null unless a derived editor overrides this.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual object EditingControlFormattedValue
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Defines the cursor that will be displayed when the mouse pointer is not over 
        /// the editing portion of the cell, but still within its bounds.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }
        /// <summary>
        /// Determines whether the editing control needs to be repositioned when its value changes.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool RepositionEditingControlOnValueChange
        {
            // Always false, so the grid leaves the editor where it is while its value changes.
            get { return false; }
        }
        #endregion

        public BaseQuarorioEditorControl()
        {
            // Double buffering paints through an off-screen buffer, which reduces flicker when the
            // editor redraws.
            this.DoubleBuffered = true;
            _cultureInfo = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Applies text settings to this control's own properties. Example: "Width=120,Text=abc"
        /// sets Text to "abc" directly and Width to int.Parse("120"). Names matching no property,
        /// and properties whose type has no Parse(string) method, are skipped.
        /// </summary>
        public virtual void InitializeWithAttributeParams(object initialFormatedValue, string attributeParams)
        {
            // Null or empty text gives an empty dictionary, and the loop below is skipped in that
            // case anyway.
            Dictionary<string, string> dicPropertyValues = GetInitializationPropertyValues(attributeParams);
            // TypeDescriptor lists the properties of the actual runtime type, so a derived
            // editor's own properties can be set this way.
            PropertyDescriptorCollection propDescCollection = TypeDescriptor.GetProperties(this);

            if (!string.IsNullOrEmpty(attributeParams))
            {
                for (int i = 0; i < propDescCollection.Count; i++)
                {
                    PropertyDescriptor propertyDesc = propDescCollection[i];

                    // The dictionary uses the default case-sensitive comparer, so "width=10" does
                    // not reach Width.
                    if(dicPropertyValues.ContainsKey(propertyDesc.Name))
                    {
                        if (propertyDesc.PropertyType == typeof(string))
                        {
                            try
                            {
                                // String properties receive the text unchanged, including any
                                // spaces that follow the '=' sign.
                                this.GetType().InvokeMember(propertyDesc.Name, BindingFlags.SetProperty, null, this, new object[] { dicPropertyValues[propertyDesc.Name] }, CultureInfo.InvariantCulture);
                            }
                            catch (ArgumentNullException)
                            {
                                //do nothing
                            }
                            catch (ArgumentException)
                            {
                                //do nothing
                            }
                            catch (TargetException)
                            {
                                //do nothing
                            }
                            catch (AmbiguousMatchException)
                            {
                                //do nothing
                            }
                        }
                        else
                        {
                            Type propertyType = propertyDesc.PropertyType;

                            // Types without a public Parse method taking a single string are
                            // skipped silently.
                            MethodInfo mInfo = propertyType.GetMethod("Parse", new Type[] { typeof(string) });

                            if (mInfo != null)
                            {
                                if (mInfo.Name == "Parse")
                                {
                                    try
                                    {
                                        // Parse is invoked with the property type as the target
                                        // and its result is assigned with a SetProperty call;
                                        // exceptions other than the four caught kinds, including
                                        // one raised inside Parse or the setter, reach the caller.
                                        object convertedObject = propertyType.InvokeMember("Parse", BindingFlags.InvokeMethod, null, propertyType, new object[] { dicPropertyValues[propertyDesc.Name] }, CultureInfo.InvariantCulture);

                                        this.GetType().InvokeMember(propertyDesc.Name, BindingFlags.SetProperty, null, this, new object[] { convertedObject }, CultureInfo.InvariantCulture);
                                    }
                                    catch (ArgumentNullException)
                                    {
                                        //do nothing
                                    }
                                    catch (ArgumentException)
                                    {
                                        //do nothing
                                    }
                                    catch (TargetException)
                                    {
                                        //do nothing
                                    }
                                    catch (AmbiguousMatchException)
                                    {
                                        //do nothing
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns "Key=Value" pairs into a dictionary. The text is split at ',' and then at '=',
        /// with empty pieces dropped, and a pair is kept only if exactly two parts remain. Example:
        /// "A=1, B = 2,C=,D=1=2" gives A→"1" and B→" 2" (the key is trimmed but the value is not);
        /// "C=" yields one part and "D=1=2" three, so both are skipped.
        /// </summary>
        protected static Dictionary<string, string> GetInitializationPropertyValues(string initializationPropertyValues)
        {
            Dictionary<string, string> dicPropertyValues = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(initializationPropertyValues))
            {
                string[] strPropertiesArray = initializationPropertyValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strPropertyValue in strPropertiesArray)
                {
                    string[] strPropertyArray = strPropertyValue.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strPropertyArray.Length == 2 && !string.IsNullOrEmpty(strPropertyArray[0]))
                    {
                        // Add throws ArgumentException when a trimmed key repeats, so "A=1,A=2"
                        // fails instead of keeping either value.
                        dicPropertyValues.Add(strPropertyArray[0].Trim(), strPropertyArray[1]);
                    }
                }
            }

            return dicPropertyValues;
        }

        #region Virtual methods implementation
        /// <summary>
        /// Takes the font from the style the grid passes in, but the fore and back colors from the
        /// edited row's default style, so the grid and row index must already point to a valid row.
        /// A null style leaves the control unchanged.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
            {
                this.Font = dataGridViewCellStyle.Font;
                this.ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
                this.BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Returning true claims every key, so the grid does not act on navigation keys such as the
        /// arrows while this editor has them.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            return true;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {

        }

        /// <summary>
        /// Needs EditingControlDataGridView to be set; marking the cell dirty tells the grid the
        /// cell holds an uncommitted change.
        /// </summary>
        protected void EditingValueChanged()
        {
            _valueChanged = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true); //mark the cell as dirty
        }

        /// <summary>
        /// The context argument is ignored; the result is whatever EditingControlFormattedValue
        /// currently returns.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// The base version always throws NotSupportedException, so any editor whose Parse gets
        /// called must override it.
        /// </summary>
        public virtual object Parse(object value)
        {
            throw new NotSupportedException("BaseQUARORIOEditorControl.Parse method should be overriden by inherited user control.");
        }
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "BaseQuarorioEditorControl";
            this.ResumeLayout(false);
        }
    }
}
