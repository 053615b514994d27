/*
 * Defines a grid row whose editor is a control type given at construction; the row creates one
 * instance of it and routes every value through that instance's Parse method, found by reflection,
 * before the base row stores it. Writing Value keeps the raw input in _value and pushes the parsed
 * result to the property.
 */
using System;
using System.Reflection;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridQuarorioEditorRow : PropertyGridRow
    {
        private object _value;
        private BaseEditControl _editControl;
        private string _editorInitParams;
        private BaseQuarorioEditorControl _quarorioEditorInstance;

        [System.ComponentModel.Browsable(false)]
        public override object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                SetPropertyValue(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string EditorInitParams
        {
            get { return _editorInitParams; }
        }

        public PropertyGridQuarorioEditorRow(Type editType, string editorInitParams)
        {
            ValueType = typeof(object);
            EditType = editType;
            _editorInitParams = editorInitParams;

            //Initialize edit control for the given QUARORIOEditor attribute
            _quarorioEditorInstance = Activator.CreateInstance(EditType) as BaseQuarorioEditorControl;
            // The as cast yields null for a type not derived from BaseQuarorioEditorControl, and
            // construction then fails.
            if (_quarorioEditorInstance == null)
            {
                throw new Exception("Type assotiated with QUARORIOEditorAttribute is of type BaseQUARORIOEditorControl.");
            }
        }

        public override void SetPropertyValue(object value)
        {
            // Lookup is by name only, so the editor type needs exactly one public Parse method
            // taking one argument; more overloads make GetMethod throw AmbiguousMatchException.
            value = _quarorioEditorInstance.GetType().GetMethod("Parse").Invoke(_quarorioEditorInstance, BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod, null, new[] { value }, null);
            base.SetPropertyValue(value);
        }
    }
}
