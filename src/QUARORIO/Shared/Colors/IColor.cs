using System.Collections.Generic;
using System.Drawing;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// Interface for all colors structs
    /// </summary>
    public interface IColor
    {
        /// <summary>
        /// Color name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Color in .Net Framework format
        /// </summary>
        Color Color { get; }

        /// <summary>
        /// Color space channel names
        /// </summary>
        IList<string> Channels { get; }

        /// <summary>
        /// Color space channel values
        /// </summary>
        double this[string chanel] { get; set; }

        /// <summary>
        /// Check if specified chanel was set
        /// </summary>
        /// <returns> true - if chanel was set
        ///           false - if not</returns>
        bool HasValue(string chanel);

        /// <summary>
        /// This method mustn't be used, only for Lab colors from Hot folder.
        /// </summary>
        void OverrideColorRGB(Color forcedColor);
    }
}
