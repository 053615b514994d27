/*
 * Keeps the print-mode choice of this printer family in step with the selected paper and derives
 * the resolution, calibration type, description and print direction from that mode. The modes come
 * from the model's per-paper table. GetCurrentPrintmode picks a paper's default or first mode and
 * remembers one mode per paper GUID in _currentPrintModePerPaper, which the PrintMode setter and
 * the paper-change handler can overwrite through SetCurrentPrintMode. The handler is attached to
 * the environment's Media in SetEnvironment, so the mode only follows paper changes once an
 * environment is set. When the current paper has no mode, the mode-dependent members trace an
 * error and fall back to 600 dpi, LinearizationOnly, an empty description or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using System.Reflection;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        public class PrintmodeConfigurationForCaliset: PrinterBase.PrintmodeConfigurationForCaliset
        {
            protected bool _bidirectional;

            #region implementations for PrinterBase
            public override void SetEnvironment(PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                // Moves the subscription from the old Media to the new one, so the handler never
                // stays attached twice or to a stale environment.
                if (base.Environment != null && this.Media != null)
                {
                    this.Media.PaperTypeChanged -= this.Media_PaperTypeChanged;
                }

                // Media is read through base.Environment, so before this call it is the old Media
                // and after it the new one. That is why the removal and the subscription sit on
                // either side of it.
                base.SetEnvironment(environment);

                if (base.Environment != null && this.Media != null)
                {
                    this.Media.PaperTypeChanged += this.Media_PaperTypeChanged;
                }
            }
            /// <summary>
            /// Nothing changes while no paper is selected, and _mode keeps its last value.
            /// </summary>
            private void Media_PaperTypeChanged(object source, EventArgs e)
            {
                if (Media.CurrentPaper != null)
                {
                    // Keeps the chosen mode when the new paper supports it. Otherwise it takes the
                    // paper's remembered or default mode, or -1 if the paper has none.
                    int newMode = this.SetCurrentPrintMode(Media.PaperType, this._mode);
                    // For example, with _mode 4 and a new paper offering modes 2 and 4, mode 4
                    // stays and is recorded for that paper. If the paper offers only 2 and 3, with
                    // default 3 and nothing remembered, _mode becomes 3.
                    if (newMode != _mode)
                    {
                        _mode = newMode;
                    }
                }
            }
            /// <summary>
            /// Besides the missing-paper case, this also returns true when the paper has no print
            /// mode at all, after tracing an error, so the printer-side calibration is skipped then
            /// too.
            /// </summary>
            public bool IsCurrentPrintmodeForPaperQuarorio(HPZ_PaperPrintMode paperPrintmode)
            {
                bool isCurrentModeQuarorio = true;
                if (paperPrintmode != null)
                {
                    HPZ_PrintMode printMode = this.GetCurrentPrintmode(paperPrintmode.PaperID);
                    if (printMode != null)
                    {
                        isCurrentModeQuarorio = printMode.IsQUARORIODriver;
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (StartAndWaitForEndOfAdvancedColorCalibration())");
                    }
                }
                return isCurrentModeQuarorio;
            }
            /// <summary>
            /// Returns origPrintMode when the current paper offers it, else the remembered or
            /// default mode for paperID, else -1. The search uses Media.CurrentPaper's list while
            /// the record is stored under paperID. The callers pass Media.PaperType or
            /// Media.CurrentPaper.PaperID.
            /// </summary>
            private int SetCurrentPrintMode(Guid paperID, int origPrintMode)
            {
                int newPrintMode = origPrintMode;
                HPZ_PrintMode matchingPrintMode = null;
                // Assumes CurrentPaper and its print-mode list are not null.
                matchingPrintMode = Media.CurrentPaper.HPZPrintModes.Find(x => x.ID == origPrintMode);
                if (matchingPrintMode != null)
                {
                    newPrintMode = matchingPrintMode.ID;
                    // Only this branch overwrites a remembered mode. The fallback below just reads
                    // or seeds the record.
                    if (this._currentPrintModePerPaper.ContainsKey(paperID))
                    {
                        this._currentPrintModePerPaper[paperID] = matchingPrintMode;
                    }
                    else
                    {
                        this._currentPrintModePerPaper.Add(paperID, matchingPrintMode);
                    }
                }
                else
                {
                    matchingPrintMode = this.GetCurrentPrintmode(paperID);
                    if (matchingPrintMode != null)
                    {
                        newPrintMode = matchingPrintMode.ID;
                    }
                    else
                    {
                        // -1 is the same value GetModes gives its placeholder entry when no paper
                        // is selected.
                        newPrintMode = -1;
                    }
                }
                return newPrintMode;
            }
            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.", SourceName = "GetModes", Priority = 8, ShortDescSource = "GetPrintModeDescription", ResourceType = typeof(Resources), DisplayNameSearchValue = "PrintMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter")] // 'Print Mode'; 'Printer Settings'; 'The print mode of the printer'
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override int PrintMode
            {
                get
                {
                    // Called for its side effect: SetDefaultMode may correct _mode to a valid
                    // entry before the value is returned.
                    GetModes(this, null);
                    return _mode;
                }
                // The raw value is stored even when the current paper does not offer it.
                // SetCurrentPrintMode's returned ID is ignored, so nothing is recorded for the
                // paper in that case.
                set
                {
                    _mode = value;
                    if (Media.CurrentPaper != null)
                    {
                        SetCurrentPrintMode(Media.CurrentPaper.PaperID, value);
                    }
                }
            }
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "HPPaperID")]
            public String HPPaperID
            {
                // Looks up the HP medium for the selected paper type and returns its ID, or an
                // empty string when none is known.
                get
                {
                    String hpId = String.Empty;
                    HPZ_Medium hpMedium = Media.GetHPZMedium(Media.PaperType);
                    if (hpMedium != null)
                    {
                        hpId = hpMedium.ID;
                    }

                    return hpId;
                }
                // Assignments are discarded, so loading settings cannot change the reported ID.
                set
                {
                }
            }
            public override ColorModes ColorMode
            {
                get
                {
                    return _color;
                }
                // Likewise ignores assignments and always returns the inherited _color.
                set
                {
                }
            }
            /// <summary>
            /// Lists the current paper's modes with their sort orders, or a single -1 placeholder
            /// when no paper is selected, then sorts the list and hands it to SetDefaultMode.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(Object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection modeList = new QUARORIOPropertyItemCollection();

                if (Media.CurrentPaper != null)
                {
                    // Sort order: driver modes (10) sort after printer-native modes (1).
                    const int VALUE_IS_BASE = 1;
                    const int VALUE_IS_FOR_QUARORIO = 10;
                    int order = VALUE_IS_BASE;
                    foreach (HPZ_PrintMode printMode in Media.CurrentPaper.HPZPrintModes)
                    {
                        if (printMode.IsQUARORIODriver)
                        {
                            order = VALUE_IS_FOR_QUARORIO;
                        }
                        else 
                        {
                            order = VALUE_IS_BASE;
                        }                        
                        modeList.Add(printMode.Description, printMode.ID, order);
                    }

                }
                else
                {
                    modeList.Add(Resources.PrintMode_PaperFirst, -1);//"Select paper first"
                }

                modeList.Sort();

                SetDefaultMode(modeList);

                return modeList;
            }
            public override QUARORIOPropertyItemCollection GetColors(Object target, PropertyInfo property)
            {
                // No colour choices are offered, matching the fixed ColorMode.
                return new QUARORIOPropertyItemCollection();
            }
            public override bool IsFormProofAvailable()
            {
                return false;
            }
            public override bool IsDotProofAvailable()
            {
                return true;
            }
            public int Resolution
            {
                get
                {
                    return _resolution;
                }
                set
                {
                    _resolution = value;
                }
            }
            /// <summary>
            /// Returns text only when GetResolution yields exactly one item, which happens when the
            /// current paper has a mode. Otherwise the result is empty. The call also updates the
            /// cached _resolution.
            /// </summary>
            public override String GetResolutionString()
            {
                QUARORIOPropertyItemCollection resList = GetResolution(null, null);
                if (resList != null && resList.Count == 1)
                {
                    return resList[0].DisplayName;
                }
                else
                {
                    return String.Empty;
                }
            }

            public override void SetResolution(ref QUARORIO.CP.Printer.Resolution resObj)
            {
                if (resObj == null)
                {
                    return;
                }

                // Defaults to 600 dpi. Otherwise it uses the lower of the mode's horizontal and
                // vertical resolutions, capped at 600. For example, 1200×600 gives 600, and
                // 300×600 gives 300.
                int res = 600;

                if (Media.CurrentPaper != null)
                {
                    // get max resolution from current mode for current paper when printit with the driver.
                    HPZ_PrintMode mode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
                    if (mode != null)
                    {
                        int vRes = mode.vRes;
                        res = mode.hRes;
                        if (res > vRes)
                        {
                            res = vRes;
                        }

                        if (res > 600)
                        {
                            res = 600;
                        }
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (SetResolution())");
                    }
                }
                // Unit and value are written even without a paper, giving 600 dpi.
                resObj.Unit = ResUnit.dpi;
                resObj.Res = res;
            }

            /// <summary>
            /// target and property are not read, which is why GetResolutionString can pass nulls.
            /// </summary>
            public QUARORIOPropertyItemCollection GetResolution(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection list = new QUARORIOPropertyItemCollection();

                if (Media.CurrentPaper != null)
                {
                    HPZ_PrintMode printmode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
                    if (printmode != null)
                    {
                        var newResItem = printmode.Resolution;
                        list.Add(newResItem);
                        // Also caches the value, so Resolution reflects the current print mode
                        // after this call.
                        _resolution = (int)newResItem.ItemValue;
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (GetResolution())");
                    }
                }
                return list;
            }

            /// <summary>
            /// Returns CaliType of printmode for the current paper
            /// </summary>
            /// <returns></returns>
            public override CaliType GetRequiredCalibrationType()
            {
                // Falls back to LinearizationOnly when no paper is selected or the paper has no
                // mode.
                if (Media.CurrentPaper != null)
                {
                    HPZ_PrintMode printmode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
                    if (printmode != null)
                    {
                        return printmode.CaliType;
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (GetRequiredCalibrationType())");
                    }
                }
                return CaliType.LinearizationOnly;
            }

            /// <summary>
            /// Returns the description of the current printode
            /// </summary>
            /// <returns></returns>
            public virtual String GetPrintModeDescription()
            {
                String desc = String.Empty;
                if (Media.CurrentPaper != null)
                {
                    HPZ_PrintMode printmode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
                    if (printmode != null)
                    {
                        desc = printmode.Description;
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (GetPrintModeDescription())");
                    }
                }
                return desc;
            }
            public override String RecommendedCaliSetPrefix()
            {
                return GetPrintModeDescription();
            }
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintDirectionIndex")]
            public virtual bool Bidirectional
            {
                get
                {
                    // Reflects the BiDir flag of the current mode, and is false without a paper or
                    // a mode.
                    if (Media.CurrentPaper != null)
                    {
                        HPZ_PrintMode printMode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
                        if (printMode != null)
                        {
                            return printMode.BiDir;
                        }
                        else
                        {
                            TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (Bidirectional)");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                // The stored value is not used; the getter always reports the print mode's own
                // direction.
                set
                {
                    _bidirectional = value;
                }
            }
            #endregion

            #region helper members
            #region added helper methods

            /// <summary>
            /// The paper's default mode is used first, then its first mode, and the result is
            /// remembered per paper. Papers without any mode return null and are not cached.
            /// </summary>
            protected HPZ_PrintMode GetCurrentPrintmode(Guid paperId)
            {
                HPZ_PrintMode retVal = null;

                // A remembered mode wins even if it is no longer the paper's default. Only
                // SetCurrentPrintMode replaces an existing record.
                if (!_currentPrintModePerPaper.TryGetValue(paperId, out retVal)) 
                {
                    HPZ_PaperPrintMode printerPaperKey;
                    // The first use of PaperPrintModeList also triggers the lazy load of the
                    // model's print-mode table.
                    if (Model.PaperPrintModeList.TryGetValue(paperId, out printerPaperKey))
                    {
                        retVal = printerPaperKey.DefaultPrintMode;
                        if (retVal == null && printerPaperKey.HPZPrintModes != null && printerPaperKey.HPZPrintModes.Count > 0)
                        {
                            retVal = printerPaperKey.HPZPrintModes[0];
                        }
                    }

                    if (retVal != null)
                    {
                        _currentPrintModePerPaper.Add(paperId, retVal);
                    }
                }

                return retVal;
            }

            protected HPZSeriesBase.PrinterModelCapabilities Model
            {
                get
                {
                    // Requires the environment's model to be an HPZSeriesBase model. Otherwise
                    // this returns null.
                    return this.Environment.Model as HPZSeriesBase.PrinterModelCapabilities;
                }
            }

            protected IMediaConfiguration Media
            {
                get
                {
                    // Null if the environment's Media does not implement IMediaConfiguration.
                    return base.Environment.Media as IMediaConfiguration;
                }
            }

            /// <summary>
            /// Stays -1 until GetResolution stores a mode's resolution.
            /// </summary>
            protected int _resolution = -1;
            /// <summary>
            /// Keyed by paper GUID and kept across paper changes. Switching back to a paper
            /// restores its last mode, unless the current mode is also offered by that paper.
            /// </summary>
            private Dictionary<Guid, HPZ_PrintMode> _currentPrintModePerPaper = new Dictionary<Guid, HPZ_PrintMode>();
            #endregion
            #endregion
        }
    }
}
