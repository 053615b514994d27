namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Standard observer of a measurement.
    /// </summary>
    public enum Angle
    {
        degree2,
        degree10,
        degree45
    }
}
