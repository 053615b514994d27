/*
 * Defines a grid row that hosts a view control picked by class name from a QUARORIOViewAttribute.
 * The constructor copies the attribute's settings into fields, resolves the name to a type through
 * a static cache, and builds the control, handing it those settings and the row. The row re-raises
 * the control's change events with itself as sender and passes Visible changes on to it. The cache
 * is shared by all rows and guarded by a lock, and it keeps unknown names too, so the assembly
 * scan runs at most once per name.
 */
using System;
using System.Reflection;
using QUARORIO.Tools.Attributes;
using System.Collections.Generic;
using QUARORIO.Controls;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Row that hosts a view control chosen by name through QUARORIOViewAttribute and forwards its
    /// change events.
    /// </summary>
    public class PropertyGridQuarorioViewRow : PropertyGridRow
    {
        private object _value;
        private BaseEditControl _editControl;
        private QUARORIOViewAttribute _viewAttribute;
        private BaseQuarorioViewControl _viewAttributeControl;
        private Type _quarorioViewType;
        /// <summary>
        /// These settings are copied from the attribute in the constructor and passed to the view
        /// control when it is built.
        /// </summary>
        private bool _isWidthInPixels;
        private int _layoutWidth;
        private string _quarorioViewParams;
        private Type _resourceType;
        private string _displayTextSearchValue;
        private string _toolTipTextSearchValue;
        private bool _isReadOnly;
        /// <summary>
        /// Maps a class name to its view type, or to null when no type has that name.
        /// </summary>
        private static readonly Dictionary<string, Type> s_viewCache;
        private static readonly object s_viewCacheLock;

        public override object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }
        }

        public QUARORIOViewAttribute ViewAttribute
        {
            get { return _viewAttribute; }
        }

        public BaseQuarorioViewControl ViewAttributeControl
        {
            get { return _viewAttributeControl; }
        }

        public Type QuarorioViewType
        {
            get { return _quarorioViewType; }
        }

        public bool IsWidthInPixels
        {
            get { return _isWidthInPixels; }
        }

        public int LayoutWidth
        {
            get { return _layoutWidth; }
        }

        public string QuarorioViewParams
        {
            get { return _quarorioViewParams; }
        }

        public Type ResourceType
        {
            get { return _resourceType; }
        }

        public string DisplayTextSearchValue
        {
            get { return _displayTextSearchValue; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                // No control exists when the row was built without a view attribute.
                if (_viewAttributeControl != null)
                {
                    _viewAttributeControl.Visible = value;
                }
            }
        }

        static PropertyGridQuarorioViewRow()
        {
            s_viewCache = new Dictionary<string, Type>();
            s_viewCacheLock = new object();

            // These two names are seeded so they resolve without scanning the assembly.
            s_viewCache.Add(nameof(QuarorioButtonViewControl), typeof(QuarorioButtonViewControl));
            s_viewCache.Add(nameof(QuarorioCustomButtonViewControl), typeof(QuarorioCustomButtonViewControl));
        }

        public PropertyGridQuarorioViewRow(QUARORIOViewAttribute viewAttribute, bool isReadonly)
        {
            _isReadOnly = isReadonly;
            // A null attribute leaves every setting at its default and the row without a view
            // control.
            if (viewAttribute != null)
            {
                _viewAttribute = viewAttribute;
                // An unknown name leaves _quarorioViewType null, and CreateInstance then throws in
                // MakeViewAttributeControl.
                Type quarorioViewType = GetTypeByName(viewAttribute.QuarorioViewType);

                if (quarorioViewType != null)
                {
                    _quarorioViewType = quarorioViewType;
                }

                _isWidthInPixels = viewAttribute.IsWidthInPixels;
                _layoutWidth = viewAttribute.LayoutWidth;
                _quarorioViewParams = viewAttribute.QuarorioViewParams;
                _resourceType = viewAttribute.ResourceType;
                _displayTextSearchValue = viewAttribute.DisplayTextSearchValue;
                _toolTipTextSearchValue = viewAttribute.ToolTipTextSearchValue;
            }

            MakeViewAttributeControl();
        }

        private void MakeViewAttributeControl()
        {
            // Cleared first so a row built without an attribute ends with no control.
            _viewAttributeControl = null;

            if (_viewAttribute != null)
            {
                // A type that is not a BaseQuarorioViewControl gives null here and reaches the
                // throw below.
                _viewAttributeControl = Activator.CreateInstance(_quarorioViewType) as BaseQuarorioViewControl;

                if (_viewAttributeControl != null)
                {
                    // Search values and resource type are set before InitializeWithAttributeParams
                    // runs.
                    _viewAttributeControl.DisplayTextSearchValue = _displayTextSearchValue;
                    _viewAttributeControl.ToolTipTextSearchValue = _toolTipTextSearchValue;
                    _viewAttributeControl.ResourceType = _resourceType;

                    // The read-only flag applies only to the custom button control.
                    if (_viewAttributeControl is QuarorioCustomButtonViewControl)
                    {
                        (_viewAttributeControl as QuarorioCustomButtonViewControl).ReadOnly = _isReadOnly;
                    }
                    _viewAttributeControl.InitializeWithAttributeParams(this, _isWidthInPixels, _layoutWidth, _quarorioViewParams);
                    // Subscribed after initialisation, so changes raised during
                    // InitializeWithAttributeParams are not forwarded.
                    _viewAttributeControl.ViewControlChanged += new EventHandler<ViewControChangedlEventArgs>(ViewAttributeControl_ViewControlChanged);
                }
                else
                {
                    throw new Exception("Type assotiated with QUARORIOViewAttribute is of type BaseQUARORIOViewControl.");
                }
            }
        }

        private Type GetTypeByName(string name)
        {
            lock (s_viewCacheLock)
            {
                Type viewControl;
                if (!s_viewCache.TryGetValue(name, out viewControl))
                {
                    // Matches the simple class name across every type in the executing assembly,
                    // whatever its namespace, and takes the first hit; no match gives null.
                    viewControl = Array.Find<Type>(Assembly.GetExecutingAssembly().GetTypes(), t => t.Name == name);

                    // Null results are stored too, so a missing name is not searched again.
                    s_viewCache.Add(name, viewControl);
                }

                return viewControl;
            }
        }

        public event EventHandler<ViewControChangedlEventArgs> ViewControlChanged;

        /// <summary>
        /// Forwards the control's event arguments unchanged but with this row as sender; with no
        /// subscribers nothing happens.
        /// </summary>
        private void ViewAttributeControl_ViewControlChanged(object sender, ViewControChangedlEventArgs e)
        {
            if (ViewControlChanged != null)
            {
                ViewControlChanged(this, e);
            }
        }
    }
}
