namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Illuminant of a measurement.
    /// </summary>
    public enum Light
    {
        D50,
        D65,
        A,
        F2,
        F11
    }
}
