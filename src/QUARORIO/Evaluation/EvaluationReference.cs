namespace QUARORIO.Evaluation
{
    /// <summary>
    /// Refernce for paper in SpotColorDataset_Evaluation
    /// </summary>
    public enum EvaluationReference
    {
        /// <summary>
        /// Paper reference taken from the values in the XML.
        /// </summary>
        AgainstXml,
        AgainstProfile      // Referenced against printer profile paper white point
    }
}
