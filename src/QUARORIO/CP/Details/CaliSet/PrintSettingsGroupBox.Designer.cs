using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using QUARORIO.CPTypes;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Details.CaliSet
{
    public class PrintSettingsGroupBox : DetailsGroupBox
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        private Panel _panelMain;
        private Font _masterBindingFont = new Font("Verdana", 10, FontStyle.Bold, GraphicsUnit.Pixel);
        private Font _bindingFont = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);
        private const int PANEL_HEIGHT = 32;
        private ICPSystemPools _pools;
        private static Dictionary<Guid, string> _printerNames = new Dictionary<Guid, string>();
        private static Dictionary<Guid, string> _paperNames = new Dictionary<Guid, string>();

        public PrintSettingsGroupBox()
        {
            InitializeComponent();
        }

        public void Init(ICPSystemPools pools)
        {
            _pools = pools;
            _panelMain.Width = lblVersion.Width;
            _panelMain.Height = PrintSettingsGroupBox.PANEL_HEIGHT;
            _pools.PaperPool.PaperPoolChanged += new EventHandler<EntityChangedEventArgs>(PaperPool_PaperPoolChanged);
        }

        private void PaperPool_PaperPoolChanged(object sender, EntityChangedEventArgs e)
        {
            foreach (Guid id in e.Entities)
            {
                BindingHash.UpdateHashFromPool(_pools, id);
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void UpdateBindings(CaliContainer.Binding[] bindings)
        {
            this.SuspendLayout();
            _panelMain.Location = new Point(20, 10);
            if (this.Controls.Contains(_panelMain))
            {
                Controls.Remove(_panelMain);
            }
            for (int i = _panelMain.Controls.Count - 1; i >= 0; i--)
            {
                _panelMain.Controls[i].Dispose();
            }
            _panelMain.Controls.Clear();
            _panelMain.Height = PrintSettingsGroupBox.PANEL_HEIGHT;

            SortedDictionary<BindingHash, List<CaliContainer.Binding>> hashedBindings = new SortedDictionary<BindingHash, List<CaliContainer.Binding>>();

            foreach (CaliContainer.Binding binding in bindings)
            {
                BindingHash hash = new BindingHash(this._pools, binding.GetPrinterPaperTypeHash());
                if (!hashedBindings.ContainsKey(hash))
                {
                    hashedBindings.Add(hash, new List<CaliContainer.Binding>());
                }
                hashedBindings[hash].Add(binding);
            }
            bool open = this.Open;
            foreach (BindingHash hash in hashedBindings.Keys)
            {
                SetPrinterTypeLabel(hash.PrinterTypeName);
                SetPaperTypeLabel(hash.PaperTypeName);
                hashedBindings[hash].Sort(new CaliContainer.CompareBindingNames());

                foreach (CaliContainer.Binding binding in hashedBindings[hash])
                {
                    SetBindingLabel(binding);
                }
            }

            this.Open = open;

            this.Controls.Add(_panelMain);
            this.Height = _panelMain.Height + PrintSettingsGroupBox.PANEL_HEIGHT;
            this.FullHeight = this.Height;
            this.ResumeLayout(false);
        }

        private void SetBindingLabel(CaliContainer.Binding binding)
        {
            Label newLabel = new Label();
            newLabel.Tag = "removable";
            newLabel.Text = binding.Name.Replace("QUARORIO Driver - ", "");
            newLabel.Width = _panelMain.Width - 10;
            newLabel.Height = lblVersion.Height;
            newLabel.Font = lblVersion.Font;
            newLabel.Anchor = lblVersion.Anchor;
            newLabel.AutoEllipsis = lblVersion.AutoEllipsis;
            newLabel.Margin = lblVersion.Margin;
            newLabel.Left = 10;

            if (_panelMain.Controls.Count > 0)
            {
                newLabel.Top = _panelMain.Controls[_panelMain.Controls.Count - 1].Top;
            }
            newLabel.Top += newLabel.Height + newLabel.Margin.Bottom;
            newLabel.Font = binding.IsMaster ? _masterBindingFont : _bindingFont;
            _panelMain.Controls.Add(newLabel);
            _panelMain.Height += newLabel.Height + newLabel.Margin.Bottom;
        }

        private void SetPrinterTypeLabel(string printerTypeName)
        {
            Label newLabel = new Label();
            newLabel.Tag = "removable";
            newLabel.Text = string.Format("{0} {1}", Resources.GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesPrintType, printerTypeName);
            newLabel.Width = _panelMain.Width;
            newLabel.Height = lblVersion.Height;
            newLabel.Font = lblVersion.Font;
            newLabel.Anchor = lblVersion.Anchor;
            newLabel.AutoEllipsis = lblVersion.AutoEllipsis;
            newLabel.Margin = lblVersion.Margin;            

            if (_panelMain.Controls.Count > 0)
            {
                newLabel.Top = _panelMain.Controls[_panelMain.Controls.Count - 1].Top;
            }
            newLabel.Top += 21 + newLabel.Margin.Bottom;
            newLabel.Font = this._bindingFont;
            _panelMain.Controls.Add(newLabel);
            _panelMain.Height += newLabel.Height + newLabel.Margin.Bottom;
        }

        private void SetPaperTypeLabel(string mediaTypeName)
        {
            Label newLabel = new Label();
            newLabel.Tag = "removable";
            newLabel.Text = string.Format("{0} {1}", Resources.GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesMediaType, mediaTypeName);
            newLabel.Width = _panelMain.Width;
            newLabel.Height = lblVersion.Height;
            newLabel.Font = lblVersion.Font;
            newLabel.Anchor = lblVersion.Anchor;
            newLabel.AutoEllipsis = lblVersion.AutoEllipsis;
            newLabel.Margin = lblVersion.Margin;

            if (_panelMain.Controls.Count > 0)
            {
                newLabel.Top = _panelMain.Controls[_panelMain.Controls.Count - 1].Top;
            }
            newLabel.Top += newLabel.Height + newLabel.Margin.Bottom;
            newLabel.Font = this._bindingFont;
            _panelMain.Controls.Add(newLabel);
            _panelMain.Height += newLabel.Height + newLabel.Margin.Bottom;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintSettingsGroupBox));
            this._panelMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            //
            // _panelMain
            // 
            resources.ApplyResources(this._panelMain, "_panelMain");
            this._panelMain.Name = "_panelMain";
            //
            // PrintSettingsGroupBox
            // 
            this.Controls.Add(this._panelMain);
            this.FullHeight = 91;
            this.Name = "PrintSettingsGroupBox";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.lblVersion, 0);
            this.Controls.SetChildIndex(this._panelMain, 0);
            this.ResumeLayout(false);
        }

        private class BindingHash : IComparable
        {
            private string _paperTypeName = string.Empty;
            private string _printerTypeName = string.Empty;
            public string _compare = string.Empty;
            public PrinterPaperTypeHash Hash;

            public BindingHash(ICPSystemPools pools, PrinterPaperTypeHash hash)
            {
                Hash = hash;

                if (!_printerNames.ContainsKey(hash.PrinterTypeID))
                {
                    _printerNames.Add(hash.PrinterTypeID, pools.PrinterTypePool.GetPrinterTypeName(hash.PrinterTypeID));
                }

                if (!_paperNames.ContainsKey(hash.PaperTypeID))
                {
                    _paperNames.Add(hash.PaperTypeID, pools.PaperPool.GetPaperTypeName(hash.PaperTypeID));
                }
                _paperTypeName = _paperNames[hash.PaperTypeID];
                _printerTypeName = _printerNames[hash.PrinterTypeID];
                _compare = _printerTypeName + _paperTypeName;
            }

            public string PaperTypeName
            {
                get
                {
                    return _paperTypeName;
                }
            }

            public string PrinterTypeName
            {
                get
                {
                    return _printerTypeName;
                }
            }

            public int CompareTo(object obj)
            {
                BindingHash hash = obj as BindingHash;
                if (hash == null)
                {
                    return -1;
                }
                else
                {
                    return _compare.CompareTo(hash._compare);
                }
            }

            public static void UpdateHashFromPool(ICPSystemPools pools, Guid id)
            {
                if (_paperNames.ContainsKey(id))
                {
                    _paperNames[id] = pools.PaperPool.GetPaperTypeName(id);
                }
            }
        }
    }
}
