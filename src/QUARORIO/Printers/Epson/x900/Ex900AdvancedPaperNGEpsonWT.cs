/*
 * Converts the inherited legacy drying values to the unified drying settings once, after
 * deserialization through the base class hook. It also lets the fan-during-printing option depend
 * on active drying alone, without the custom media check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Epson.x900
{
    /// <summary>
    ///     Class used for Calibration with fan and active drying
    /// </summary>
    public class Ex900AdvancedPaperNGEpsonWT : Ex900AdvancedPaperNG
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Ex900AdvancedPaperNGEpsonWT" /> class.
        /// </summary>
        /// <param name="paperType">Type of the paper.</param>
        public Ex900AdvancedPaperNGEpsonWT(Guid paperType)
            : base(paperType)
        {
        }

        /// <summary>
        /// Copy constructor used by the AdvancedPaperNG cloning functionality.
        /// </summary>
        public Ex900AdvancedPaperNGEpsonWT(Guid paperType, Ex900AdvancedPaperNGEpsonWT iOriginal)
            : base(paperType, iOriginal)
        {
           
        }
        #endregion

        #region Override methods
        public override void UpgradeFromLegacySettings()
        {
            if (_upgradeFromLegacySettingsDone)
            {
                return;
            }

            // Active drying is on if either legacy drying flag was set. The fan always starts off
            // after conversion.
            _activeDryingEnabled = ArtificialDrying || ArtificialDryingWedge;
            _fanEnabled = false;

            // When the legacy values match this exact combination, the unified defaults are kept.
            // Only the active drying flag and the fan flag from above are taken over.
            if (DryingVolumeArtificial == 70 &&
                DryingVolumeArtificialWedge == 80 &&
                DryingTimeArtificialWedge == 30 &&
                DryingTimeNaturalWedge == 5)
            {
                _upgradeFromLegacySettingsDone = true;
                return;
            }

            // If only the non-wedge setting was active, its power and air time are used and active
            // drying time keeps its current value. If only the wedge setting was active, all three
            // come from the wedge values. If both or neither were active, the larger of each pair
            // is used, so powers 60 and 70 give 70, and the time comes from the wedge.
            if (ArtificialDrying && !ArtificialDryingWedge)
            {
                _activeDryingPower = DryingVolumeArtificial;
                _airDryingTime = DryingTimeNatural;
            }
            else if (!ArtificialDrying && ArtificialDryingWedge)
            {
                _activeDryingPower = DryingVolumeArtificialWedge;
                _airDryingTime = DryingTimeNaturalWedge;
                _activeDryingTime = (int)DryingTimeArtificialWedge;
            }
            else
            {
                _activeDryingPower = Math.Max(DryingVolumeArtificial, DryingVolumeArtificialWedge);
                _airDryingTime = Math.Max(DryingTimeNatural, DryingTimeNaturalWedge);
                _activeDryingTime = (int)DryingTimeArtificialWedge;
            }

            // The flag is set on every path that converts, so a later load skips straight out at
            // the first check.
            _upgradeFromLegacySettingsDone = true;
        }
       
        #endregion

        public override bool IsFanDuringPrintingEnabled()
        {
            return _activeDryingEnabled;
        }
    }
}
