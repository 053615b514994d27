namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// How placed images are arranged for cutting.
    /// </summary>
    public enum CuttingOptimization
    {
        None,
        BestFitProductHFAP,
        BestProductGAWebCutter,
        FixedNumberPerRow,
        NoCuttingOptimization,
        Undefined,
        BothCut,
        VerticalCut,
        HorizontalCut,
        NONE
    }
}
