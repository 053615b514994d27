/*
 * UV intensity steps from 50 to 100 percent, where each value equals its percentage, so casting it
 * to int gives the number shown in the label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    public enum MiUvIntensity
    {
        /// <summary>
        /// Within each ten the steps go +3, +3, +4 (50, 53, 56, 60, and so on up to 100), which
        /// gives 16 members.
        /// </summary>
        [QUARORIOLabel("50%")]
        UV50 = 50,
        [QUARORIOLabel("53%")]
        UV53 = 53,
        [QUARORIOLabel("56%")]
        UV56 = 56,
        [QUARORIOLabel("60%")]
        UV60 = 60,
        [QUARORIOLabel("63%")]
        UV63 = 63,
        [QUARORIOLabel("66%")]
        UV66 = 66,
        [QUARORIOLabel("70%")]
        UV70 = 70,
        [QUARORIOLabel("73%")]
        UV73 = 73,
        [QUARORIOLabel("76%")]
        UV76 = 76,
        [QUARORIOLabel("80%")]
        UV80 = 80,
        [QUARORIOLabel("83%")]
        UV83 = 83,
        [QUARORIOLabel("86%")]
        UV86 = 86,
        [QUARORIOLabel("90%")]
        UV90 = 90,
        [QUARORIOLabel("93%")]
        UV93 = 93,
        [QUARORIOLabel("96%")]
        UV96 = 96,
        [QUARORIOLabel("100%")]
        UV100 = 100
    }
}
