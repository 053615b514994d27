namespace QUARORIO.Controls
{
    /// <summary>
    /// How a <see cref="MarginControl"/> limits the margins entered.
    /// </summary>
    public enum MarginConstrainStrategy
    {
        /// <summary>
        /// Any value is taken.
        /// </summary>
        None = 0,

        /// <summary>
        /// Every margin is kept within MinValue and MaxValue.
        /// </summary>
        MinMaxValue = 1
    }
}
