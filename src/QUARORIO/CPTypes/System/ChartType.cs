namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// chart_none = 0 is what an unset field reads as. Later members count upward in order, so
    /// SpotColor is 8 and PaperFeedAdjust is 11, and inserting a member shifts them.
    /// </summary>
    public enum ChartType

    {
        chart_none = 0,
        chart_wedge,        //old colorproof IPS
        chart_basic,        //old colorproof IPS
        chart_3,
        chart_4,
        chart_x,
        chart_rgb_lin,      //new grayscale chart Actually a color chart RGB linear used for P2P
        chart_og_lin,       //Charge IPS
        SpotColor,          //Spotcolors
        SpotColorWedge,     //Spotcolors
        chart_ogv_lin,      // OG VISTA       
        PaperFeedAdjust,     //Paper Feed Adjustment chart - no mapping in pool
        CustomStrip4PrinterMeasureDevice,
        ChartStrip4PrinterMeasureDevice,
        SpotColorCalibration,
        DynamicStrip,
        SingleSpotColor,
        DensityVerificationStrip,
        Wedge,
        IndexEx,
        Strip,
        ICCStrip,
        SpotColorChart,
        SpotColorMeasurementPage,
        Spot,
        MeasureAndDisplay,
        MeasureOnly,
        CalibrationMeasureOnly,
        CalibrationContinueJob,
        Undefined,
        CalibrationChart,
        CalibrationLinearizationChart,
        CalibrationVerificationChart,
        CustomStripSpot,
        PreProofFullPrimariesChart,
        PreProofLegacyGradientChart,
        PreProofLegacyGradientChart20Percent,
        Target,
    };
}
