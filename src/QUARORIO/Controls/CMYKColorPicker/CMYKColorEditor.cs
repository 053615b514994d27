using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QUARORIO.Shared.Colors;

namespace QUARORIO.Controls.CMYKColorPicker
{
    /// <summary>
    /// Drop-down editor of a CMYK colour: EditValue drops a palette of swatches (the process
    /// colours, their two-colour mixes, each in four tints, and white) down from the picker
    /// through the editor service. A click on a swatch chooses its colour and closes the drop-down;
    /// the chosen colour is returned, or the given one when the drop-down was left without a
    /// choice.
    /// </summary>
    public class CMYKColorEditor : UITypeEditor, IDisposable
    {
        /// <summary>
        /// The palette shown in the drop-down; SelectedColor is the colour chosen last.
        /// </summary>
        public class EditorPanel : UserControl
        {
            private static readonly double[][] BaseColors =
            {
                new double[] { 100, 0, 0, 0 },
                new double[] { 0, 100, 0, 0 },
                new double[] { 0, 0, 100, 0 },
                new double[] { 0, 0, 0, 100 },
                new double[] { 0, 100, 100, 0 },
                new double[] { 100, 0, 100, 0 },
                new double[] { 100, 100, 0, 0 }
            };
            private static readonly double[] Tints = { 100, 75, 50, 25 };
            private const int SwatchSize = 22;

            private IWindowsFormsEditorService _editorService;
            private BraraNexCMYK _selectedColor = new BraraNexCMYK(0, 0, 0, 100);

            public EditorPanel()
            {
                SuspendLayout();
                for (int row = 0; row < BaseColors.Length; row++)
                {
                    for (int column = 0; column < Tints.Length; column++)
                    {
                        double tint = Tints[column] / 100;
                        AddSwatch(new BraraNexCMYK(BaseColors[row][0] * tint, BaseColors[row][1] * tint, BaseColors[row][2] * tint, BaseColors[row][3] * tint),
                            column, row);
                    }
                }
                AddSwatch(new BraraNexCMYK(0, 0, 0, 0), 0, BaseColors.Length);
                Size = new Size(Tints.Length * SwatchSize, (BaseColors.Length + 1) * SwatchSize);
                ResumeLayout(false);
            }

            public BraraNexCMYK SelectedColor
            {
                get { return _selectedColor; }
                set
                {
                    _selectedColor = value;
                    foreach (Control control in Controls)
                    {
                        ColorPanel swatch = control as ColorPanel;
                        if (swatch != null)
                        {
                            swatch.IsSelected = swatch.Color.Equals(value);
                        }
                    }
                }
            }

            internal IWindowsFormsEditorService EditorService
            {
                set { _editorService = value; }
            }

            private void AddSwatch(BraraNexCMYK color, int column, int row)
            {
                ColorPanel swatch = new ColorPanel();
                swatch.Color = color;
                swatch.Bounds = new Rectangle(column * SwatchSize, row * SwatchSize, SwatchSize, SwatchSize);
                swatch.OnMouseClickEvent += Swatch_OnMouseClickEvent;
                Controls.Add(swatch);
            }

            /// <summary>
            /// The swatch raises its click asynchronously, so the choice is passed to the UI
            /// thread before the drop-down is closed.
            /// </summary>
            private void Swatch_OnMouseClickEvent(object sender, EventArgs e)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<EventArgs>(Swatch_OnMouseClickEvent), sender, e);
                    return;
                }
                SelectedColor = ((ColorPanel)sender).Color;
                if (_editorService != null)
                {
                    _editorService.CloseDropDown();
                }
            }
        }

        private readonly EditorPanel _editorControl = new EditorPanel();

        public EditorPanel EditorControl
        {
            get { return _editorControl; }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider != null
                ? (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService))
                : null;
            if (editorService == null)
            {
                return value;
            }
            BraraNexCMYK color = value as BraraNexCMYK;
            if (color != null)
            {
                _editorControl.SelectedColor = color;
            }
            _editorControl.EditorService = editorService;
            editorService.DropDownControl(_editorControl);
            _editorControl.EditorService = null;
            return _editorControl.SelectedColor;
        }

        public void Dispose()
        {
            _editorControl.Dispose();
        }
    }
}
