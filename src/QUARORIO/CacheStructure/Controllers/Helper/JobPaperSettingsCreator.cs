/*
 * Fills a caller-supplied paper-settings object from a printer's type settings, its current job
 * settings and the media's margin offsets, then converts the lengths to a requested unit.
 * GetJobPaperSettings writes values in the printer's own unit and reports that unit's Guid.
 * ConvertToDefaultUnit then maps the Guid back to a LengthUnit through the unit list and, if it
 * differs from the default, converts the lengths and swaps the Guid. On both error paths the
 * settings object is still untouched.
 */
using System;
using Structure = QUARORIO.CacheStructure;
using Caching = QUARORIO.Caching;
using BasicTypes = QUARORIO.BasicTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    public static class JobPaperSettingsCreator
    {
        /// <summary>
        /// The settings object must be non-null, since only its properties are written and the
        /// reference itself is never replaced. unitID ends as Guid.Empty on errors, as the printer
        /// unit's Guid otherwise, or as the default unit's Guid after conversion.
        /// </summary>
        public static IQuarorioResult GetJobPaperSettings(IPaperPool paperPool,
                                                PrinterBase printer,
                                                Guid paperSizeID,
                                                Dictionary<LengthUnit, Guid> unitList,
                                                LengthUnit defaultUnit,
                                                 ref IJobPaperSettings paperSettings,
                                                out Guid unitID)
        {
            // Assigned first so the out parameter is set even on the early error returns.
            unitID = Guid.Empty;
            if (printer == null || unitList == null)
            {
                // A null printer or unit list yields an error result built from a
                // NullReferenceException instead of throwing.
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            PaperSizeSettings paperSize = paperPool.GetPaperSizeSettings(paperSizeID);
            // An unknown paper size id yields an error result.
            if (paperSize == null) { return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException()); }
            unitID = printer.PrinterTypeSettings.Unit;

            paperSettings.FixedLength = false;
            // Only rolls get a fixed length, the roll default height. For sheets, the incoming
            // FixedLengthSize is left as passed but is still converted below.
            if (paperSize.Roll) { paperSettings.FixedLengthSize = printer.PrinterTypeSettings.RollMargins.RollDefaultHeight; }
            paperSettings.HorizontalBorderless = printer.CurrentJobSettings.HorizontalBorderless;
            paperSettings.VerticalBorderless = printer.CurrentJobSettings.VerticalBorderless;

            // Borderless margins are set only when the printer type defines them; otherwise the
            // passed values remain. Each side adds the media offset for that side, so a base of 3
            // with an offset of 1 gives 4.
            if (printer.PrinterTypeSettings.HorizontalBorderlessMargins != null)
            {
                paperSettings.BorderlessLeftMargin = printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginLeft +  printer.Media.DynamicalMarginOffset.OffsetLeft;
                paperSettings.BorderlessRightMargin = printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginRight +  printer.Media.DynamicalMarginOffset.OffsetRight;
            }
            if (printer.PrinterTypeSettings.VerticalBorderlessMargins != null)
            {
                paperSettings.BorderlessTopMargin = printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginTop +  printer.Media.DynamicalMarginOffset.OffsetTop;
                paperSettings.BorderlessBottomMargin = printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginBottom +  printer.Media.DynamicalMarginOffset.OffsetBottom;
            }

            // Rolls are set to landscape and sheets to portrait. In both cases the page and
            // printer margins get identical values: the base margin plus that side's media offset.
            if (paperSize.Roll)
            {
                paperSettings.PaperOrientation = PaperOrientation.Landscape;
                paperSettings.LeftMargin = printer.PrinterTypeSettings.RollMargins.RollMarginLeft +  printer.Media.DynamicalMarginOffset.OffsetLeft;
                paperSettings.RightMargin = printer.PrinterTypeSettings.RollMargins.RollMarginRight +  printer.Media.DynamicalMarginOffset.OffsetRight;
                paperSettings.TopMargin = printer.PrinterTypeSettings.RollMargins.RollMarginTop +  printer.Media.DynamicalMarginOffset.OffsetTop;
                paperSettings.BottomMargin = printer.PrinterTypeSettings.RollMargins.RollMarginBottom +  printer.Media.DynamicalMarginOffset.OffsetBottom;
                paperSettings.PrinterLeftMargin = printer.PrinterTypeSettings.RollMargins.RollMarginLeft +  printer.Media.DynamicalMarginOffset.OffsetLeft;
                paperSettings.PrinterRightMargin = printer.PrinterTypeSettings.RollMargins.RollMarginRight +  printer.Media.DynamicalMarginOffset.OffsetRight;
                paperSettings.PrinterTopMargin = printer.PrinterTypeSettings.RollMargins.RollMarginTop +  printer.Media.DynamicalMarginOffset.OffsetTop;
                paperSettings.PrinterBottomMargin = printer.PrinterTypeSettings.RollMargins.RollMarginBottom +  printer.Media.DynamicalMarginOffset.OffsetBottom;
            }
            else
            {
                paperSettings.PaperOrientation = PaperOrientation.Portrait;
                paperSettings.LeftMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft +  printer.Media.DynamicalMarginOffset.OffsetLeft;
                paperSettings.RightMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginRight +  printer.Media.DynamicalMarginOffset.OffsetRight;
                paperSettings.TopMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginTop +  printer.Media.DynamicalMarginOffset.OffsetTop;
                paperSettings.BottomMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom +  printer.Media.DynamicalMarginOffset.OffsetBottom;
                paperSettings.PrinterLeftMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft +  printer.Media.DynamicalMarginOffset.OffsetLeft;
                paperSettings.PrinterRightMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginRight +  printer.Media.DynamicalMarginOffset.OffsetRight;
                paperSettings.PrinterTopMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginTop +  printer.Media.DynamicalMarginOffset.OffsetTop;
                paperSettings.PrinterBottomMargin = printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom +  printer.Media.DynamicalMarginOffset.OffsetBottom;
            }

            // Runs last so that every value written above is converted together.
            ConvertToDefaultUnit(defaultUnit, unitList, ref paperSettings, ref unitID);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Finds the LengthUnit whose Guid equals unitID; without a match, unit stays Undefined.
        /// When unit differs from defaultUnit, the twelve margins and the fixed length are
        /// converted. For example, with {A: g1, B: g2}, unitID g1 and default B, all thirteen
        /// values go from A to B and unitID becomes g2. With default A, nothing changes.
        /// </summary>
        private static void ConvertToDefaultUnit(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, ref IJobPaperSettings paperSettings, ref Guid unitID)
        {
            LengthUnit unit = LengthUnit.Undefined;
            foreach (var keyValuePair in unitList)
            {
                if (keyValuePair.Value == unitID)
                {
                    unit = keyValuePair.Key;
                    break;
                }
            }

            if (defaultUnit != unit)
            {
                paperSettings.BorderlessBottomMargin = UnitConverter.Convert(paperSettings.BorderlessBottomMargin, unit, defaultUnit);
                paperSettings.BorderlessLeftMargin = UnitConverter.Convert(paperSettings.BorderlessLeftMargin, unit, defaultUnit);
                paperSettings.BorderlessRightMargin = UnitConverter.Convert(paperSettings.BorderlessRightMargin, unit, defaultUnit);
                paperSettings.BorderlessTopMargin = UnitConverter.Convert(paperSettings.BorderlessTopMargin, unit, defaultUnit);
                paperSettings.BottomMargin = UnitConverter.Convert(paperSettings.BottomMargin, unit, defaultUnit);
                paperSettings.LeftMargin = UnitConverter.Convert(paperSettings.LeftMargin, unit, defaultUnit);
                paperSettings.RightMargin = UnitConverter.Convert(paperSettings.RightMargin, unit, defaultUnit);
                paperSettings.TopMargin = UnitConverter.Convert(paperSettings.TopMargin, unit, defaultUnit);
                paperSettings.PrinterBottomMargin = UnitConverter.Convert(paperSettings.PrinterBottomMargin, unit, defaultUnit);
                paperSettings.PrinterLeftMargin = UnitConverter.Convert(paperSettings.PrinterLeftMargin, unit, defaultUnit);
                paperSettings.PrinterRightMargin = UnitConverter.Convert(paperSettings.PrinterRightMargin, unit, defaultUnit);
                paperSettings.PrinterTopMargin = UnitConverter.Convert(paperSettings.PrinterTopMargin, unit, defaultUnit);
                paperSettings.FixedLengthSize = UnitConverter.Convert(paperSettings.FixedLengthSize, unit, defaultUnit);

                // The dictionary indexer throws KeyNotFoundException if defaultUnit has no entry,
                // and by then the values have already been converted.
                unitID = unitList[defaultUnit];
            }
        }
    }
}
