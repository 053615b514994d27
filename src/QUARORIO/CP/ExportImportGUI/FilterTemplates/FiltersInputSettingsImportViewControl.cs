/*
 * Builds a disabled, read-only column of option groups in a fixed order and fills them from a
 * filter template. The four groups built from full lists (colour spaces, colour depths, file
 * formats and PDF properties) list every possible value and check the ones the filter accepts. The
 * other three groups list only the filter's own entries. Two instances filled this way, one for
 * the stored template and one for the imported one, are then compared group by group through
 * LeftControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls.OptionGroupBox;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.FilterTemplates
{
    /// <summary>
    /// Read-only view of a filter template: the colour spaces, colour depths, file formats and PDF
    /// properties it accepts, its ICC profile filters and the file name filters. With LeftControl
    /// set to the view of the stored template, HighLighDifferences marks what the import changes.
    /// </summary>
    public class FiltersInputSettingsImportViewControl : UserControl
    {
        /// <summary>
        /// Can be null. In that case the file format group lists only the filter's own format IDs,
        /// shown by their ID string.
        /// </summary>
        private readonly ICPSystem _cpSystem;

        private OptionGroupBoxCtrl _colourSpaceGroupBox;
        private OptionGroupBoxCtrl _colorDepthGroupBox;
        private OptionGroupBoxCtrl _fileFormatGroupBox;
        private OptionGroupBoxCtrl _pdfPropertyGroupBox;
        private OptionGroupBoxCtrl _iccProfileGroupBox;
        private OptionGroupBoxCtrl _ignoreFileNameGroupBox;
        private OptionGroupBoxCtrl _includeFileNameGroupBox;

        /// <summary>
        /// The file format names come from the running system's workflow manager.
        /// </summary>
        public FiltersInputSettingsImportViewControl()
            : this(QUARORIO.CP.Program._system)
        {
        }

        public FiltersInputSettingsImportViewControl(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            BackColor = Color.White;
            // AutoScaleMode None keeps this fixed Verdana size and the pixel sizes given here,
            // whatever the system's DPI or font.
            Font = new Font("Verdana", 8.25F);
            Name = "FiltersInputSettingsImportViewControl";
            Size = new Size(587, 447);

            // Every instance adds the seven groups in the same order, so the groups of two views
            // can be paired one to one.
            ViewControlRows rows = new ViewControlRows(this);
            _colourSpaceGroupBox = rows.AddControl(CreateGroupBox(Resources.ColorSpaceFilter));
            _colorDepthGroupBox = rows.AddControl(CreateGroupBox(Resources.ColorDepthFilter));
            _fileFormatGroupBox = rows.AddControl(CreateGroupBox(Resources.FileFormatFilter));
            _pdfPropertyGroupBox = rows.AddControl(CreateGroupBox(Resources.PdfPropertyFilter));
            _iccProfileGroupBox = rows.AddControl(CreateGroupBox(Resources.Profile_Filter_ICCProfile));
            _ignoreFileNameGroupBox = rows.AddControl(CreateGroupBox(Resources.IgnoreFileNameFilter));
            _includeFileNameGroupBox = rows.AddControl(CreateGroupBox(Resources.IncludeFileNameFilter));
        }

        /// <summary>
        /// The view of the stored template that HighLighDifferences compares with.
        /// </summary>
        public FiltersInputSettingsImportViewControl LeftControl { get; set; }

        public OptionGroupBoxCtrl ColourSpaceGroupBox { get { return _colourSpaceGroupBox; } }
        public OptionGroupBoxCtrl ColorDepthGroupBox { get { return _colorDepthGroupBox; } }
        public OptionGroupBoxCtrl FileFormatGroupBox { get { return _fileFormatGroupBox; } }
        public OptionGroupBoxCtrl PdfPropertyGroupBox { get { return _pdfPropertyGroupBox; } }
        public OptionGroupBoxCtrl IccProfileGroupBox { get { return _iccProfileGroupBox; } }
        public OptionGroupBoxCtrl IgnoreFileNameGroupBox { get { return _ignoreFileNameGroupBox; } }
        public OptionGroupBoxCtrl IncludeFileNameGroupBox { get { return _includeFileNameGroupBox; } }

        private static OptionGroupBoxCtrl CreateGroupBox(string header)
        {
            // Disabled so the user cannot change the check boxes. Every group gets a fixed height
            // of 150.
            return new OptionGroupBoxCtrl
            {
                HeaderText = header,
                Height = 150,
                Enabled = false
            };
        }

        /// <summary>
        /// Every colour space, colour depth, file format and PDF property is listed, checked when
        /// the filter accepts it, so two views list them in the same order. Profiles and name
        /// filters list only the filter's own entries.
        /// </summary>
        public void FillControlFromEntity(IFilterTemplate filter)
        {
            // Clearing first means that refilling does not add duplicates. A null filter leaves
            // every group empty.
            ClearAll();
            if (filter == null)
            {
                return;
            }

            foreach (WorkflowColorSpace colorSpace in Enum.GetValues(typeof(WorkflowColorSpace)))
            {
                // A null collection leaves every box unchecked. The enum value itself is kept with
                // each check box.
                _colourSpaceGroupBox.AddCheckBox(colorSpace.ToString(), filter.ColorSpaceFilterCollection != null && filter.ColorSpaceFilterCollection.Contains(colorSpace), colorSpace);
            }

            foreach (WorkflowColorDepth colorDepth in Enum.GetValues(typeof(WorkflowColorDepth)))
            {
                _colorDepthGroupBox.AddCheckBox(colorDepth.ToString(), filter.ColorDepthFilterCollection != null && filter.ColorDepthFilterCollection.Contains(colorDepth), colorDepth);
            }

            // Ordered by the format's Guid, not its name. A format ID known only to this filter
            // adds a row that the other view may not have.
            foreach (KeyValuePair<Guid, string> fileFormat in GetFileFormats(filter))
            {
                _fileFormatGroupBox.AddCheckBox(fileFormat.Value, filter.FileFormatFilterCollection != null && filter.FileFormatFilterCollection.Contains(fileFormat.Key), fileFormat.Key);
            }

            foreach (WorkflowPDFPropertyFilter pdfProperty in Enum.GetValues(typeof(WorkflowPDFPropertyFilter)))
            {
                _pdfPropertyGroupBox.AddCheckBox(pdfProperty.ToString(), filter.PDFPropertyFilterCollection != null && filter.PDFPropertyFilterCollection.Contains(pdfProperty), pdfProperty);
            }

            if (filter.ICCProfileCollection != null)
            {
                foreach (IICCProfileFilter profile in filter.ICCProfileCollection)
                {
                    _iccProfileGroupBox.AddCheckBox(profile.ICCProfileName, true, profile);
                }
            }

            AddNameFilters(_ignoreFileNameGroupBox, filter.NameIgnoreFilters);
            AddNameFilters(_includeFileNameGroupBox, filter.NameIncludeFilters);
        }

        /// <summary>
        /// A null list adds nothing. Each entry is shown checked, with its text, and the element
        /// itself is kept with it.
        /// </summary>
        private static void AddNameFilters(OptionGroupBoxCtrl groupBox, IList<IFileFilterElement> nameFilters)
        {
            if (nameFilters == null)
            {
                return;
            }

            foreach (IFileFilterElement nameFilter in nameFilters)
            {
                groupBox.AddCheckBox(nameFilter.FilterText, true, nameFilter);
            }
        }

        /// <summary>
        /// All image and native file formats the workflow manager knows, by name; a format of the
        /// filter that the system does not know is listed by its ID.
        /// </summary>
        private SortedDictionary<Guid, string> GetFileFormats(IFilterTemplate filter)
        {
            // SortedDictionary keeps the formats in Guid order, so two views with the same set of
            // formats list them in the same order.
            SortedDictionary<Guid, string> fileFormats = new SortedDictionary<Guid, string>();
            if (_cpSystem != null && _cpSystem.WorkflowManager != null)
            {
                foreach (KeyValuePair<Guid, IFileFormatFilter> kvp in _cpSystem.WorkflowManager.GetImageFileFormatFilters())
                {
                    fileFormats[kvp.Key] = kvp.Value.Name;
                }
                foreach (KeyValuePair<Guid, IFileFormatFilter> kvp in _cpSystem.WorkflowManager.GetNativeFileFormatFilters())
                {
                    // A native format whose ID is also an image format replaces the image format's
                    // name.
                    fileFormats[kvp.Key] = kvp.Value.Name;
                }
            }

            if (filter.FileFormatFilterCollection != null)
            {
                foreach (Guid id in filter.FileFormatFilterCollection)
                {
                    // Adds only IDs that the workflow manager did not list, and uses the ID's
                    // string form as the shown name.
                    if (!fileFormats.ContainsKey(id))
                    {
                        fileFormats[id] = id.ToString();
                    }
                }
            }
            return fileFormats;
        }

        private void ClearAll()
        {
            _colourSpaceGroupBox.ClearAllCheckBoxes();
            _colorDepthGroupBox.ClearAllCheckBoxes();
            _fileFormatGroupBox.ClearAllCheckBoxes();
            _pdfPropertyGroupBox.ClearAllCheckBoxes();
            _iccProfileGroupBox.ClearAllCheckBoxes();
            _ignoreFileNameGroupBox.ClearAllCheckBoxes();
            _includeFileNameGroupBox.ClearAllCheckBoxes();
        }

        /// <summary>
        /// Marks, in both views, the entries that differ between the stored and the imported
        /// template. Does nothing without LeftControl.
        /// </summary>
        public void HighLighDifferences(IFilterTemplate filterFromDb, IFilterTemplate filter, Color color)
        {
            // The two templates are only checked for null. The comparison reads the group boxes,
            // so both views must already be filled by FillControlFromEntity before this is called.
            if (LeftControl == null || filterFromDb == null || filter == null)
            {
                return;
            }

            // True is passed for the four groups built from full lists, which match row by row.
            // False is passed for the three groups that list only each filter's own entries.
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.ColourSpaceGroupBox, _colourSpaceGroupBox, color, true);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.ColorDepthGroupBox, _colorDepthGroupBox, color, true);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.FileFormatGroupBox, _fileFormatGroupBox, color, true);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.PdfPropertyGroupBox, _pdfPropertyGroupBox, color, true);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.IccProfileGroupBox, _iccProfileGroupBox, color, false);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.IgnoreFileNameGroupBox, _ignoreFileNameGroupBox, color, false);
            ViewEntityCommonFunctions.HighlightDifferentCells(LeftControl.IncludeFileNameGroupBox, _includeFileNameGroupBox, color, false);
        }
    }
}
