namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Group of information a label field belongs to.
    /// </summary>
    public enum LabelGroupType
    {
        CalibrationInformation,
        SimulationInformation,
        Printer,
        Labels
    }
}
