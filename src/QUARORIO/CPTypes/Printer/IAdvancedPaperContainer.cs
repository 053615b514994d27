namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Holds the advanced paper settings of a printer model (a product variant created per printer class).
    /// </summary>
    public interface IAdvancedPaperContainer
    {
    }
}
