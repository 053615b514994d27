/*
 * Contracts for measurable charts. A chart holds a list of detailed pages plus a current-page
 * cursor moved by NextPage and Reset. Each page carries its layout geometry, patch counts,
 * identifiers and measurement XML, plus read-only derived values such as paths, channel number and
 * template.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Shared.Measurement
{
    public interface IChartBase
    {
        string Name { get; set; }
        bool Measured { get; }
    }

    public interface IChartPageBase
    {
        string Name { get; set; }
        string Template { get; set; }
        string ChartFileName { get; set; }
        bool Measured { get; set; }
    }

    /// <summary>
    /// ID is nullable, and HasValidId is exposed separately so callers can check it before use.
    /// </summary>
    public interface IDetailedChartPage : IChartPageBase
    {
        bool HasValidId { get; }
        //
        // Identifying information
        //
        int? ID { get; set; }
        string MeasureXml { get; set; }

        //
        // Page purpose and identifier
        //
        string Manufacturer { get; set; }
        /// <summary>
        /// Nullable, so a page can exist without a page number.
        /// </summary>
        int? PageNumber { get; set; }
        double PaperWidth { get; set; }
        double StartX { get; set; }
        double StartY { get; set; }
        double DeltaX { get; set; }
        double DeltaY { get; set; }
        double Spacing { get; set; }
        int PatchCount { get; set; } //Patches measured
        int PatchesPerRow { get; set; } //Patches per row
        bool Hexagonal { get; set; }
        bool IsWedge { get; set; }
        System.Guid WedgeID { get; set; }
        System.Guid DatabaseID { get; set; }

        /// <summary>
        /// Read-only values supplied by the implementation rather than set by callers.
        /// </summary>
        string AbsoluteChartFileName { get; }
        string FilePath { get; }
        int ChannelNumber { get; }
        ChartType ChartType { get; }
        string TargetType { get; }
        ChartTemplate ChartTemplate { get; }
        /// <summary>
        /// A double threshold paired with a list of PointPair areas.
        /// </summary>
        double NoPaperTintThreshold { get;  }
        List<ChartDataXMLEntry.PointPair> NoPaperTintAreas { get; }
    }

    /// <summary>
    /// Pages is settable as a whole list. CurrentPageNum and CurrentPage follow a cursor that
    /// NextPage advances and Reset moves.
    /// </summary>
    public interface IMeasureableChart : IChartBase
    {
        List<IDetailedChartPage> Pages { get; set; }
        int PageNumber { get; }

        void Reset();

        int CurrentPageNum { get; }
        IDetailedChartPage CurrentPage { get; }

        void NextPage();
        ChartType ChartType { get; }
        int ChannelNumber { get; }
        ChartTemplate ChartTemplate { get;}
        /// <summary>
        /// Two separate flags derived from the chart, one for gradient charts and one for full-tone
        /// charts.
        /// </summary>
        bool IsGradientType { get; }
        bool IsFullToneType { get; }
    }
}
