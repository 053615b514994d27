namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Backing under the sheet while it is measured.
    /// </summary>
    public enum Backing
    {
        NA,
        White,
        Black,
        PaperSimulation,
        MeasurementType
    }
}
