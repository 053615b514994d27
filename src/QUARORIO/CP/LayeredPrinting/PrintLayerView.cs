using System;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Controls.Properties;

namespace QUARORIO.CP.LayeredPrinting
{
    /// <summary>
    /// One print layer of a job (the main layer, or an extra layer such as white, gloss or primer)
    /// with the editor of its print mode settings. The layer list (PrintLayersView) shows the
    /// layers as rows; a layer's settings are edited in a PrintLayerDialog that shows this view.
    /// Edited settings are written to the job through the controller, but only after Login, so
    /// filling the view from the job writes nothing back.
    /// </summary>
    public class PrintLayerView : UserControl
    {
        internal const string MainLayerString = "devu:MainLayer";

        private IUpdatePrintLayerModel _model;
        private readonly PropertyEditor _propertyEditor = new PropertyEditor();
        private string _internalLayerString = string.Empty;
        private bool _loggedIn;

        public PrintLayerView()
        {
            _propertyEditor.Dock = DockStyle.Fill;
            Controls.Add(_propertyEditor);
            Size = new System.Drawing.Size(400, 300);
        }

        internal void Init(IUpdatePrintLayerModel model)
        {
            _model = model;
        }

        /// <summary>
        /// The job element of the layer.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The layer's ink name ("devu::white"), or "devu:MainLayer" for the main layer.
        /// </summary>
        public string LayerID { get; set; }

        public string InternalLayerString
        {
            get { return _internalLayerString; }
            set { _internalLayerString = value ?? string.Empty; }
        }

        /// <summary>
        /// The layer's readable name, shown in the layer list and in its settings dialog.
        /// </summary>
        public string LayerBaseName
        {
            get
            {
                return _internalLayerString == MainLayerString
                    ? Resources.PrintLayersMainLayerName
                    : InkColorDomainFactory.GetUIStringForDomainComponent(_internalLayerString);
            }
        }

        /// <summary>
        /// The layer's order in the job: 0 is the main layer, layers printed before it have lower
        /// numbers.
        /// </summary>
        public int LayerOrder { get; set; }

        /// <summary>
        /// The position the layer list gives the layer when the order is written back.
        /// </summary>
        public int Order { get; set; }

        public bool PrintLayerActivate { get; set; }

        public uint Repetitions { get; set; }

        public string PrintModeName { get; set; }

        /// <summary>
        /// True when the job contains the layer; only then can its repetitions and settings be
        /// changed.
        /// </summary>
        internal bool IsInModel { get; private set; }

        /// <summary>
        /// Editor of the layer's print mode settings; its Tag holds the layer's printer binding.
        /// </summary>
        public PropertyEditor PrintLayerModesPropertyEditor
        {
            get { return _propertyEditor; }
        }

        public void EnableForModelContext(bool isInModel)
        {
            IsInModel = isInModel;
            _propertyEditor.Enabled = isInModel;
        }

        /// <summary>
        /// From now on edited settings are written to the job; a second call changes nothing.
        /// </summary>
        public void Login()
        {
            if (_loggedIn)
            {
                return;
            }
            _propertyEditor.OnPropertyValueChanged += PropertyEditor_OnPropertyValueChanged;
            _loggedIn = true;
        }

        private void PropertyEditor_OnPropertyValueChanged(object sender, EventArgs e)
        {
            PrinterCalisetBinding binding = _propertyEditor.Tag as PrinterCalisetBinding;
            if (binding != null)
            {
                PrintModeName = binding.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();
            }
            if (_model != null)
            {
                _model.Change(ID, _propertyEditor.Tag, false);
            }
        }
    }
}
