namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Backing under the sheet while it is measured. The standard and the spot colour evaluation
    /// name the same backings differently, hence the aliases.
    /// </summary>
    public enum Backing
    {
        NA,
        /// <summary>Spot colour name of NA: any backing is accepted.</summary>
        Unused = NA,
        White,
        /// <summary>Spot colour name of White.</summary>
        PaperWhite = White,
        Black,
        PaperSimulation,
        MeasurementType
    }
}
