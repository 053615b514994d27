/*
 * Builds a scrolling read-only page of where a workflow prints. The constructor lays out rows top
 * to bottom through ViewControlRows: a header, a three-column printer list filled by
 * FillPrinterList, the nesting template name, and then the remote proofing group. Names come from
 * the system pools. A media the paper pool lacks can come from customMedia, and a remote site the
 * pool lacks is shown by its ID. The Highlight methods only recolour controls kept in fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.LoadBalancing
{
    /// <summary>
    /// Read-only view of a workflow's load balancing and nesting: one row per printer of the
    /// system (in pool order, so two views line up row by row) with whether the workflow prints on
    /// it and on which media, the nesting template, and the remote proofing settings.
    /// </summary>
    public class WFLoadBalancingNestingViewControl : UserControl
    {
        private readonly TextBox _nestingTemplate;
        private readonly QuarorioListView _printerList;
        private readonly CheckBox _exportJobForRemoteProofing;
        private readonly CheckBox _printOnLocalPrinterBeforeExporting;
        private readonly TextBox _remoteSite;

        /// <param name="customMedia">Media brought by the import; used for a printer whose media
        /// the system does not have. May be null.</param>
        public WFLoadBalancingNestingViewControl(IWorkflow workflow, ICPSystem cpSystem, PaperTypeClass customMedia)
        {
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Name = "WFLoadBalancingNestingViewControl";
            Size = new Size(650, 550);

            ViewControlRows rows = new ViewControlRows(this);
            rows.AddHeader(Resources.LoadBalancingAndNesting);

            // ReadOnlyMode is on; the columns are a narrow unlabelled one of 38 pixels, then
            // Printer and Paper.
            _printerList = new QuarorioListView { Height = 200, ReadOnlyMode = true };
            _printerList.AddColumn(string.Empty, 38);
            _printerList.AddColumn(Resources.Printer, 127);
            _printerList.AddColumn(Resources.Paper, 224);
            rows.AddControl(_printerList);
            FillPrinterList(workflow, cpSystem, customMedia);

            // An empty Guid means no template and gives an empty field; any other ID is named by
            // the nesting template pool.
            _nestingTemplate = rows.AddValue(Resources.Nesting,
                workflow.NestingTemplate == Guid.Empty ? string.Empty : cpSystem.SystemPools.NestingTemplatePool.GetNestingTemplateName(workflow.NestingTemplate));
            rows.AddSpace();

            rows.AddHeader(Resources.RemoteProofingSites);
            _exportJobForRemoteProofing = rows.AddCheckBox(Resources.RemoteProofingSites, workflow.ExportJobForRemoteProofing);
            // The two sub-options are disabled unless export for remote proofing is on, so they
            // read as not in use while still showing their values.
            _printOnLocalPrinterBeforeExporting = rows.AddCheckBox(Resources.Printer, workflow.PrintOnLocalPrinterBeforeExporting, 1);
            _remoteSite = rows.AddValue(Resources.RemoteSite, GetRemoteSiteName(workflow.RemoteSiteId, cpSystem), 1);
            _printOnLocalPrinterBeforeExporting.Enabled = workflow.ExportJobForRemoteProofing;
            _remoteSite.Enabled = workflow.ExportJobForRemoteProofing;
        }

        /// <summary>
        /// One WFLoadBalancingItem per printer of the system.
        /// </summary>
        public QuarorioListView PrinterList
        {
            get { return _printerList; }
        }

        private void FillPrinterList(IWorkflow workflow, ICPSystem cpSystem, PaperTypeClass customMedia)
        {
            // Every printer of the system gets a row, whether the workflow uses it or not, in the
            // order GetAllPrinters returns them.
            foreach (PrinterBase printer in cpSystem.SystemPools.PrinterPool.GetAllPrinters())
            {
                WFLoadBalancingItem item = new WFLoadBalancingItem { PrinterName = printer.PrinterName };

                IWFPrinterProperties printerProperties;
                // No printer settings, or none for this printer's ID, leave the row unchecked with
                // no media.
                if (workflow.WFPrinterSettings != null && workflow.WFPrinterSettings.TryGetValue(printer.PrinterID, out printerProperties))
                {
                    // InUse maps to Checked or Unchecked; the indeterminate state is never used.
                    item.PrinterChecked = printerProperties.InUse ? CheckState.Checked : CheckState.Unchecked;

                    PaperTypeClass media = cpSystem.SystemPools.PaperPool.GetPaperType(printerProperties.MediaID);
                    // The import's media is used only when the paper pool has no media with that
                    // ID and customMedia's ID matches.
                    if (media == null && customMedia != null && customMedia.ID == printerProperties.MediaID)
                    {
                        media = customMedia;
                    }
                    // A media that neither source knows leaves the paper unselected.
                    if (media != null)
                    {
                        item.SelectMedia(media);
                    }
                }
                else
                {
                    item.PrinterChecked = CheckState.Unchecked;
                }

                _printerList.AddItem(item);
            }
        }

        private static string GetRemoteSiteName(Guid remoteSiteId, ICPSystem cpSystem)
        {
            // An empty ID means no remote site and gives an empty field.
            if (remoteSiteId == Guid.Empty)
            {
                return string.Empty;
            }

            var remoteSite = cpSystem.SystemPools.RemoteSitePool.GetRemoteSite(remoteSiteId);
            // A site the pool does not return is shown by its ID string.
            return remoteSite != null ? remoteSite.Name : remoteSiteId.ToString();
        }

        public void HighlightNestingTemplateCombo(Color color)
        {
            _nestingTemplate.BackColor = color;
        }

        public void HighlightComboBoxExportJobForRemoteProofing(Color color)
        {
            _exportJobForRemoteProofing.BackColor = color;
        }

        public void HighlightComboBoxPrintOnLocalPrinterBeforeExporting(Color color)
        {
            _printOnLocalPrinterBeforeExporting.BackColor = color;
        }

        public void HighlightSelectRemoteSiteComboBox(Color color)
        {
            _remoteSite.BackColor = color;
        }
    }
}
