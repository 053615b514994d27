/*
 * Serves as the base for views hosted in a property grid row: it localizes its display text and
 * tooltip and copies both onto an optional StartBtn. Setting Text, ResourceType,
 * DisplayTextSearchValue, ToolTipText or ToolTipTextSearchValue re-runs the resource lookups, so
 * these can be assigned in any order. Each lookup uses a ResourceManager built from ResourceType.
 * InitializeWithAttributeParams stores the owning row and layout settings, parses a
 * "Name=Value,..." string and assigns matching public properties by reflection. Derived controls
 * notify the row by calling OnViewControlChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using QUARORIO.Controls.PropertyControls.Grid;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Event data for ViewControlChanged; the payload is stored exactly as passed, null included.
    /// </summary>
    public class ViewControChangedlEventArgs : EventArgs
    {
        private object _customArguments;

        public ViewControChangedlEventArgs(object customArguments)
        {
            _customArguments = customArguments;
        }

        public object CustomArguments
        {
            get { return _customArguments; }
        }

    }

    public class BaseQuarorioViewControl : UserControl
    {
        /// <summary>
        /// IsWidthInPixels and LayoutWidth are never read in this class; they are only stored here
        /// for callers.
        /// </summary>
        private bool _isWidthInPixels;
        private int _layoutWidth;

        private PropertyGridQuarorioViewRow _owningRow;
        private Type _resourceType;
        private string _displayTextSearchValue;

        private int _indentFromLeft;
        private int _indentFromRigh;

        private string _toolTipText;
        private string _toolTipTextSearchValue;

        private QUARORIOTabButton _startBtn;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hides Control.Text with new, so the resource lookup runs only when the property is set
        /// through this type; a Control-typed reference reaches base.Text directly and skips it.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;

                // For example, setting "Open" while ResourceType and DisplayTextSearchValue
                // resolve to a non-empty string replaces "Open" with that string; otherwise "Open"
                // stays and is copied to StartBtn.
                SetTextValue();
            }
        }

        /// <summary>
        /// Assigning a button does not push the current text or tooltip to it; they reach it only
        /// on the next SetTextValue or SetToolTipText call.
        /// </summary>
        public QUARORIOTabButton StartBtn
        {
            set
            {
                _startBtn = value;
            }
            get
            {
                return _startBtn;
            }
        }

        public string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                _toolTipText = value;

                // If a lookup is configured and finds a non-empty string, it overwrites the value
                // just assigned.
                SetToolTipText();
            }
        }
 
        public string ToolTipTextSearchValue
        {
            get
            {
                return _toolTipTextSearchValue;
            }
            set
            {
                _toolTipTextSearchValue = value;

                SetToolTipText();
            }
        }

        public int IndentFromLeft
        {
            get
            {
                return _indentFromLeft;
            }
            set
            {
                _indentFromLeft = value;
            }
        }

        public int IndentFromRight
        {
            get
            {
                return _indentFromRigh;
            }
            set
            {
                _indentFromRigh = value;
            }
        }

        public System.Type ResourceType
        {
            get
            {
                return _resourceType;
            }
            set
            {
                _resourceType = value;

                SetTextValue();
                SetToolTipText();
            }
        }

        public string DisplayTextSearchValue
        {
            get
            {
                return _displayTextSearchValue;
            }
            set
            {
                _displayTextSearchValue = value;

                SetTextValue();
            }
        }

        public PropertyGridQuarorioViewRow OwningRow
        {
            get
            {
                return _owningRow;
            }
            set
            {
                _owningRow = value;
            }
        }
        
        public bool IsWidthInPixels
        {
            get
            {
                return _isWidthInPixels;
            }
            set
            {
                _isWidthInPixels = value;
            }
        }
        
        public int LayoutWidth
        {
            get
            {
                return _layoutWidth;
            }
            set
            {
                _layoutWidth = value;
            }
        }

        /// <summary>
        /// Looks up only when both ResourceType and the search key are set; a missing or empty
        /// resource keeps the current tooltip. The copy to StartBtn happens on every call, even
        /// when no lookup ran, so a null tooltip can be pushed.
        /// </summary>
        private void SetToolTipText()
        {
            if (ResourceType != null && _toolTipTextSearchValue != null)
            {
                // The base name is the type's full name, so the resources must be embedded under
                // that name in ResourceType's assembly.
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(ResourceType.FullName, ResourceType.Assembly);

                String toolTipText = rm.GetString(_toolTipTextSearchValue);

                if (!String.IsNullOrEmpty(toolTipText))
                {
                    _toolTipText = toolTipText;
                }
                // A new manager is created per call, so its cached resource sets are released
                // right away.
                rm.ReleaseAllResources();
            }

            if (_startBtn != null)
            {
                _startBtn.Description = _toolTipText;
            }
        }

        private void SetTextValue()
        {
            if (ResourceType != null && _displayTextSearchValue != null)
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(ResourceType.FullName, ResourceType.Assembly);

                String text = rm.GetString(_displayTextSearchValue);

                if (!String.IsNullOrEmpty(text))
                {
                    // Writes base.Text rather than Text, because the Text setter calls this method
                    // again and would recurse.
                    base.Text = text;
                }

                rm.ReleaseAllResources();
            }            
            
            if (_startBtn != null)
            {
                // Read after any replacement, so the button shows the localized text.
                _startBtn.Text = Text;
            }
        }

        public BaseQuarorioViewControl()
        {
            this.DoubleBuffered = true;

            InitializeComponent();
        }

        /// <param name="attributeParams">should be in the following format: PropertyName1=Value,PropertyName2=Value</param>
        public virtual void InitializeWithAttributeParams(PropertyGridQuarorioViewRow owningRow, bool isWidthInPixels, int layoutWidth, string attributeParams)
        {          
            // Stored even when attributeParams is null or empty.
            _owningRow = owningRow;
            _isWidthInPixels = isWidthInPixels;            
            _layoutWidth = layoutWidth;
            
            Dictionary<string, string> propertyValues = GetInitializationPropertyValues(attributeParams);
            // Includes inherited Control properties, so any public property whose name matches a
            // key can be set. Assignment follows the descriptor collection's order, not the order
            // in the string.
            PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(this);

            if(!String.IsNullOrEmpty(attributeParams))
            {
                for (int i = 0; i < propertyDescriptors.Count; i++) 
                {
                    PropertyDescriptor desc = propertyDescriptors[i];
                    // Key matching is case-sensitive, because the dictionary uses the default
                    // string comparer.
                    if(propertyValues.ContainsKey(desc.Name))
                    {
                        if (desc.PropertyType == typeof(string))
                        {

                            // The listed reflection exceptions are swallowed, so a bad entry is
                            // skipped and the remaining properties are still set; an exception
                            // thrown inside the setter itself is not caught in this branch.
                            try
                            {
                                //set the property to the value specified in the attribute params
                                this.GetType().InvokeMember(desc.Name, BindingFlags.SetProperty, null, this, new object[] { propertyValues[desc.Name] }, CultureInfo.InvariantCulture);
                            }
                            catch (ArgumentNullException)
                            { }
                            catch (ArgumentException)
                            { }
                            catch (TargetException)
                            { }
                            catch (AmbiguousMatchException)
                            { }
                        }
                        else
                        {
                            System.Type tp = desc.PropertyType;
                            // Properties whose type has no public Parse(string), such as the
                            // Type-valued ResourceType, are left unchanged without error.
                            MethodInfo mi = tp.GetMethod("Parse", new Type[] { typeof(string) });
                            if (mi != null)
                            {
                                if (mi.Name == "Parse")
                                {
                                    try
                                    {
                                        // A failing Parse, for example "IndentFromLeft=abc",
                                        // arrives wrapped in TargetInvocationException, which is
                                        // caught below, so the property keeps its value.
                                        object arg = tp.InvokeMember("Parse", BindingFlags.InvokeMethod,
                                            null, tp, new object[] { propertyValues[desc.Name] }, CultureInfo.InvariantCulture);

                                        //set the property to the value specified in the attribute params
                                        this.GetType().InvokeMember(desc.Name, BindingFlags.SetProperty, null, this, new object[] { arg }, CultureInfo.InvariantCulture);
                                    }
                                    catch (ArgumentNullException)
                                    { }
                                    catch (ArgumentException)
                                    { }
                                    catch (TargetException)
                                    { }
                                    catch (AmbiguousMatchException)
                                    { }
                                    catch (TargetInvocationException)
                                    { }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits on commas and then on '=', dropping empty pieces, and keeps only entries that
        /// yield exactly two pieces: "A=B=C" and "A=" are dropped. Keys are trimmed but values are
        /// not, so "A = x" gives the key "A" and the value " x". Values cannot contain commas. A
        /// repeated key makes Add throw ArgumentException, which is not caught here. Null or empty
        /// input returns an empty dictionary.
        /// </summary>
        protected static Dictionary<string, string> GetInitializationPropertyValues(string initializationPropertyValues)
        {
            Dictionary<string, string> initPropertyValues = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(initializationPropertyValues))
            {
                string[] splitPropertyValues = initializationPropertyValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String propertyValue in splitPropertyValues)
                {
                    string[] splitPropertyAndValue = propertyValue.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                    if (splitPropertyAndValue.Length == 2 && !String.IsNullOrEmpty(splitPropertyAndValue[0]))
                    {
                        initPropertyValues.Add(splitPropertyAndValue[0].Trim(), splitPropertyAndValue[1]);
                    }
                }                
            }
            return initPropertyValues;
        }

        /// <summary>
        /// This event is raised in order to notify the owning row that the view control has changed its value
        /// </summary>
        public event EventHandler<ViewControChangedlEventArgs> ViewControlChanged;
        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnViewControlChanged(object customArguments)
        {
            if (ViewControlChanged != null)
            {                
                ViewControlChanged.Invoke(this, new ViewControChangedlEventArgs(customArguments));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "BaseQuarorioViewControl";
            this.ResumeLayout(false);
        }
    }
}
