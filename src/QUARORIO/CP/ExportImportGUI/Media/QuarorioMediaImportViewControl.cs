using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;

using QUARORIO.CP.SystemSettings;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ExportImportGUI.Media
{
    public partial class QuarorioMediaImportViewControl : UserControl
    {
        /// <summary>
        /// The palette header colour overrides the designer value, so it must be set after
        /// InitializeComponent.
        /// </summary>
        public QuarorioMediaImportViewControl()
        {
            InitializeComponent();
           
            //apply custom colors to the gmgtabcontrol
            _quarorioTabControlMain.HeaderColor = ProductPalette.Current.GetColor(ProductColors.TabControlHeader);
        }

        private void Init()
        {
            //apply custom colors to the gmgtabcontrol
            _quarorioTabControlMain.BorderColor = ProductPalette.Current.GetColor(ProductColors.PanelBorder);
            _quarorioTabControlMain.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.PanelDisabledColor);
        }

        /// <summary>
        /// Initializes the controll with the data of the specified Media item
        /// </summary>
        /// <param name="existingPaper"> The media Item. Null if the media is an imported media and is not in the system already</param>
        /// <param name="exportImportMedia">the exportImportMedia if exisitingPaper is null 
        /// (an exported media was selected to be imported in the software)</param>
        public void Init(ICPSystem cpSystem, PaperTypeClass existingPaper, IExportImportMedia exportImportMedia)
        {
            //set the media name
            if (existingPaper != null)
            {
                // existingPaper takes precedence over exportImportMedia. When existingPaper is
                // null, exportImportMedia and its Media must be non-null or this throws.
                _textBoxMediaName.Text = existingPaper.Name;
            }
            else
            {
                _textBoxMediaName.Text = exportImportMedia.Media.Name;
            }

            //add the sizes to the media
            List<PaperSizeSettings> lMediaSize = null;

            if (existingPaper != null)
            {
                lMediaSize = new List<PaperSizeSettings>(existingPaper.Sizes.Values);
            }
            else
            {
                lMediaSize = new List<PaperSizeSettings>(exportImportMedia.Media.Sizes.Values);
            }

            // Sorted with the same comparer on both sides, so the existing and imported lists show
            // sizes in the same order.
            lMediaSize.Sort(new CPTypes.CommonComparer.PaperSizeSettingsComparer());

            foreach (PaperSizeSettings size in lMediaSize)
            {
                ListViewItem lSizeItem = new ListViewItem(size.Name);
                // Every listed size belongs to the medium, so all are shown checked in the
                // read-only list.
                lSizeItem.Checked = true;
                // Items are appended without clearing, so calling Init a second time lists every
                // entry twice.
                _listMediaSizes.Items.Add(lSizeItem);
            }

            //add the printers that suport the media
            GUIControlingElement[] lPrinters = new GUIControlingElement[0];

            // Existing printers come from the pool filtered by paper ID. Imported ones come from
            // the AdvancesPaperBase keys, and a null or empty map gives no printers.
            if (existingPaper != null)
            {
                lPrinters = cpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(existingPaper.ID);
            }
            else if (exportImportMedia.AdvancesPaperBase != null
                     && exportImportMedia.AdvancesPaperBase.Count > 0)
            {
                lPrinters = new GUIControlingElement[exportImportMedia.AdvancesPaperBase.Count];

                int lIndex = 0;
                foreach (KeyValuePair<Guid, IAdvancedPaper> kvp in exportImportMedia.AdvancesPaperBase) 
                {
                    GUIControlingElement lElement = new GUIControlingElement();
                    lElement.id = kvp.Key;
                    lPrinters[lIndex] = lElement;
                    lIndex ++;
                }
            }
            for (int i = 0; i < lPrinters.GetLength(0); i++)
            {
                Guid lPrinterId = lPrinters[i].id;
                // Names for both sides are looked up by ID in this system's printer pool.
                string lPrinterName = cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(lPrinterId);
                ListViewItem lPrinter = new ListViewItem(lPrinterName);
                lPrinter.Checked = true;
                _listPrinters.Items.Add(lPrinter);
            }
        }

        public void HighLightMediaNameField(Color highLightColor)
        {
            _textBoxMediaName.BackColor = highLightColor;
        }

        public void HighLightMediaSizesField(Color highLightColor)
        {
            _listMediaSizes.BackColor = highLightColor;
        }

        public void HighLightPrintersField(Color highLightColor)
        {
            _listPrinters.BackColor = highLightColor;
        }

        /// <summary>
        /// Runs on every layout pass, so each single column follows its list width minus 23 px,
        /// e.g. a 200 px list gets a 177 px column.
        /// </summary>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            //On resize, resize the columns as well
            _columnSizeName.Width = _listMediaSizes.Width - 23;
            _columnPrinterName.Width = _listPrinters.Width - 23;
        }
    }
}
