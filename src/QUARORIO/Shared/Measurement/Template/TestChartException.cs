using System;

namespace QUARORIO.Shared.Measurement.Template
{
    /// <summary>
    /// Thrown when a test chart image can't be made from a template.
    /// </summary>
    public class TestChartException : Exception
    {
        public TestChartException(string message)
            : base(message)
        {
        }
    }
}
