/*
 * Handler signature for changes of color conversion policy, receiving
 * ColorConversionPolicyEventArgs.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.ColorConversion
{
    public delegate void ColorConversionPolicyChanged(object sender, ColorConversionPolicyEventArgs e);
    
}
