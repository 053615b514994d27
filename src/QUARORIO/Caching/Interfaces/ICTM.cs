using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Caching interface for an CTM
    /// </summary>
    public interface ICTM
    {
        #region camelCases

        /// <summary>
        /// stretch in x direction
        /// </summary>
        double a0 { get; }

        /// <summary>
        /// rotation in x direction
        /// </summary>
        double a1 { get; }

        /// <summary>
        /// rotation in y direction
        /// </summary>
        double a2 { get; }

        /// <summary>
        /// stretch in y direction
        /// </summary>
        double a3 { get; }

        /// <summary>
        /// translation in x direction
        /// </summary>
        double a4 { get; }
        
        /// <summary>
        /// translation in y direction
        /// </summary>
        double a5 { get; }

        #endregion

        /// <summary>
        /// Type of scaling effect the CTM has
        /// </summary>
        ScaleOption ScaleType { get; }

        /// <summary>
        /// Multiplys this CTM with another CTM. In this case the paramter CTM is 
        /// on the left side after this calculation
        /// </summary>
        /// <param name="leftCTM">left CTM to multiply</param>
        /// <returns>A new instance of an CTM</returns>
        ICTM Multiply(ICTM leftCTM);
    }
}
