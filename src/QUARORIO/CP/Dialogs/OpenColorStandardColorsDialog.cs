/*
 * Lists the colours of the open color project that a standard detail points to, each with a swatch
 * and, if asked, its L, a and b values. The constructor builds the list, label and button, then
 * FillColors connects through the service using the detail's MXN properties. It fetches the
 * project's colour models by ID and adds one row per model, with a 16x16 swatch stored in the
 * shared image list. A failed connection or fetch shows its message in the top label instead. A
 * missing service, detail or properties leaves an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Shows the colours of the open color project behind a multicolour proof standard detail:
    /// it connects to the project's open color database, reads the project's colour models and
    /// lists them with a colour swatch (and their Lab values when showLabValues is set). A failed
    /// connection is shown in place of the list.
    /// </summary>
    public class OpenColorStandardColorsDialog : Form
    {
        private readonly ListView _colorsListView;
        private readonly ImageList _swatches;
        private readonly Label _messageLabel;
        private readonly Button _closeButton;

        public OpenColorStandardColorsDialog(IOpenColorService openColorService, StandardDetail standardDetail, bool showLabValues)
        {
            // The image list must exist before the list view so it can be set as SmallImageList;
            // each row's image index points into it.
            _swatches = new ImageList { ImageSize = new Size(16, 16) };
            _colorsListView = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                SmallImageList = _swatches,
                Dock = DockStyle.Fill,
                Name = "_colorsListView"
            };
            _colorsListView.Columns.Add("Color", 200);
            // The Lab columns exist only when requested, and FillColors adds sub-items under the
            // same flag, so cells and columns stay in step.
            if (showLabValues)
            {
                _colorsListView.Columns.Add("L", 60, HorizontalAlignment.Right);
                _colorsListView.Columns.Add("a", 60, HorizontalAlignment.Right);
                _colorsListView.Columns.Add("b", 60, HorizontalAlignment.Right);
            }
            // The label stays hidden until ShowMessage gets a non-empty text; docked at the top,
            // it pushes the list down instead of covering it.
            _messageLabel = new Label { Dock = DockStyle.Top, Height = 40, Visible = false, Name = "_messageLabel" };
            _closeButton = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom, Name = "_closeButton" };

            // The Fill list is added first, so docking gives the later-added label and button
            // their edges before the list takes the remaining space.
            Controls.Add(_colorsListView);
            Controls.Add(_messageLabel);
            Controls.Add(_closeButton);
            CancelButton = _closeButton;
            ClientSize = new Size(400, 360);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OpenColorStandardColorsDialog";
            // A null detail leaves an empty title, and FillColors then returns at once.
            Text = standardDetail != null ? standardDetail.ParentName : string.Empty;

            // The list is filled in the constructor, so the connection and query run while the
            // dialog is created, before it is shown.
            FillColors(openColorService, standardDetail, showLabValues);
        }

        private void FillColors(IOpenColorService openColorService, StandardDetail standardDetail, bool showLabValues)
        {
            // Any missing input leaves the list empty and shows no message.
            if (openColorService == null || standardDetail == null || standardDetail.MXNProperties == null)
            {
                return;
            }

            string errorMessage;
            // Connect reports failure by returning null, with the reason in errorMessage.
            IOpenColorConnection connection = openColorService.Connect(standardDetail.MXNProperties.DatabaseConnection, out errorMessage);
            if (connection == null)
            {
                // If the reason is null or empty, the label stays hidden and the user sees only an
                // empty list.
                ShowMessage(errorMessage);
                return;
            }

            List<McpColorModel> colors;
            // Errors from the query are logged and shown in the label instead of escaping the
            // constructor.
            try
            {
                colors = connection.GetColorModelsFromProjectID(standardDetail.MXNProperties.OpenColorProjectId);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                ShowMessage(ex.Message);
                return;
            }

            if (colors == null)
            {
                return;
            }

            foreach (McpColorModel color in colors)
            {
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(swatch))
                using (Brush brush = new SolidBrush(color.ColorValue))
                {
                    g.FillRectangle(brush, 0, 0, 16, 16);
                    // The outline ends at 15 because DrawRectangle includes its right and bottom
                    // edges, so 0..15 frames the 16x16 bitmap exactly.
                    g.DrawRectangle(Pens.Gray, 0, 0, 15, 15);
                }
                _swatches.Images.Add(swatch);

                // This is the index of the swatch just added, e.g. 0 for the first colour and 1
                // for the second, which ties each row to its own image.
                ListViewItem item = new ListViewItem(color.ColorName, _swatches.Images.Count - 1);
                // Models without Lab values get no sub-items, so their L, a and b cells stay
                // blank.
                if (showLabValues && color.Lab != null)
                {
                    // Values are formatted to two decimals in the user's culture, e.g. 52.3 shows
                    // as 52.30, or as 52,30 where the comma is the decimal separator.
                    item.SubItems.Add(color.Lab.L.ToString("0.00", CultureInfo.CurrentCulture));
                    item.SubItems.Add(color.Lab.a.ToString("0.00", CultureInfo.CurrentCulture));
                    item.SubItems.Add(color.Lab.b.ToString("0.00", CultureInfo.CurrentCulture));
                }
                _colorsListView.Items.Add(item);
            }
        }

        private void ShowMessage(string message)
        {
            _messageLabel.Text = message;
            _messageLabel.Visible = !string.IsNullOrEmpty(message);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The image list is not in the Controls collection, so the base disposal of child
                // controls does not reach it.
                _swatches.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
