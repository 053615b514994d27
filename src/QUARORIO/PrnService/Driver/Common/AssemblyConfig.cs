using System.Reflection;
using QUARORIO.BasicTools;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Configuration switches read from the assembly configuration.
    /// </summary>
    internal class AssemblyConfig : BasicTools.AssemblyConfig
    {
        #region Private Classes
        /// <summary>
        /// The Singleton instance
        /// </summary>
        public static readonly AssemblyConfig Instance = new AssemblyConfig();
        #endregion
        #region Inherited Methods
        /// <summary>
        /// Reads from <see cref="AssemblyConfiguration"/>.
        /// </summary>
        /// <see cref="AssemblyConfiguration"/>
        private AssemblyConfig() : base(Assembly.GetExecutingAssembly()){}

        #endregion
        /// <summary>
        /// All switches default to false when the key is missing from the assembly configuration.
        /// </summary>
        public bool NewCanonDotProofx300 {
            get { return GetValue("NewCanonDotProofX300", false); }
        }

        public bool OldCanonDotProofx400 {
            get { return GetValue("OldCanonDotProofX400", false); }
        }
        /// <summary>
        /// Activates new characteristics for Epson.DotProof.SCPx500
        /// </summary>
        public bool NewEpsonDotProofScpx500 {
            // Key spelling must match the configuration entry exactly; a mismatch silently gives
            // false.
            get { return GetValue("NewEpsonDotProofScpx500", false); }
        } 
    }
}
