namespace ProofControl.EvaluationBase.CommonClasses
{
    /// <summary>
    /// CIE L*a*b* value of a patch; a component that was never set is null.
    /// </summary>
    public class Lab
    {
        public Lab()
        {
        }

        public Lab(double l, double a, double b)
        {
            L = l;
            A = a;
            B = b;
        }

        public double? L { get; set; }

        public double? A { get; set; }

        public double? B { get; set; }
    }
}
