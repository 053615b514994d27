/*
 * Holds the four ink values of a patch, set one by one after the parameterless constructor or all
 * together through the second constructor. Nothing checks them, so values outside 0 to 100 are
 * kept as given.
 */
namespace ProofControl.EvaluationBase.CommonClasses
{
    /// <summary>
    /// Ink coverage of a patch in percent.
    /// </summary>
    public class Cmyk
    {
        public Cmyk()
        {
        }

        public Cmyk(double cyan, double magenta, double yellow, double black)
        {
            Cyan = cyan;
            Magenta = magenta;
            Yellow = yellow;
            Black = black;
        }

        public double Cyan { get; set; }

        public double Magenta { get; set; }

        public double Yellow { get; set; }

        public double Black { get; set; }
    }
}
