using System.Collections.Generic;
using QUARORIO.CPTypes.Printer.Cutting;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.CP.Definitions;

namespace QUARORIO.CP.Cut
{
    /// <summary>
    /// Plain holder for the cutting options handed to cutting views; the fields are public and
    /// nothing sets defaults beyond the type defaults.
    /// </summary>
    public class CuttingChannelOptions
    {
        public CuttingChannelOptions()
        {           
        }

        /// <summary>
        /// Holds whether the cutting display options are enabled
        /// </summary>
        public bool EnableCuttingView;
        /// <summary>
        /// Holds whether the current printer supports cutting in the plugin
        /// </summary>
        public bool PrinterSupportsCutting;
        /// <summary>
        /// Holds the cutting specifications of the blades to be listed in the blade list
        /// </summary>
        public IList<BladeType> BladeCollection;
        /// <summary>
        /// Holds cutting descriptors generic implementation 
        /// </summary>
        public ICuttingSettingsSerializer CuttingDescriptor;
    }
}
