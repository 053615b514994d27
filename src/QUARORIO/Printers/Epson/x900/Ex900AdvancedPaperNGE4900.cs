using System;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Epson.x900
{
    public class Ex900AdvancedPaperNGE4900 : Ex900AdvancedPaperNG
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Ex900AdvancedPaperNGE4900" /> class.
        /// </summary>
        /// <param name="paperType">Type of the paper.</param>
        public Ex900AdvancedPaperNGE4900(Guid paperType)
            : base(paperType)
        {
            // This model defaults air drying to 10 instead of the base class's 5.
            _airDryingTime = 10;
        }

        /// <summary>
        /// Copy constructor used by the AdvancedPaperNG cloning functionality.
        /// </summary>
        public Ex900AdvancedPaperNGE4900(Guid paperType, Ex900AdvancedPaperNGE4900 iOriginal)
            : base(paperType, iOriginal)
        {
            // A clone keeps the original's air drying time, which CopyData has already taken;
            // without an original the default is 10.
            if (iOriginal == null)
            {
                _airDryingTime = 10;
            }
        }

        /// <summary>
        ///     Upgrades from legacy settings.
        /// </summary>
        public override void UpgradeFromLegacySettings()
        {
            if (_upgradeFromLegacySettingsDone)
            {
                return;
            }

            // A stored 5 is taken as the old default and raised to 10. Any other value is kept.
            if (_airDryingTime == 5)
            {
                _airDryingTime = 10;
            }

            _upgradeFromLegacySettingsDone = true;
        }
    }
}
