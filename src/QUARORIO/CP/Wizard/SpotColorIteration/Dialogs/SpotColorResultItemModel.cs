/*
 * Turns an ISpotColorResultItem into a display model whose values are fixed at construction. The
 * constructor reads every field from the source item once, converting the gamut enum into
 * localized text. The public properties only expose those stored fields, since none has a setter.
 * Names, patches and the current, target and Delta E figures pass through unchanged.
 */
using Resources = QUARORIO.CPTypes.Properties.Resources;
using QUARORIO.CPInterop;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Dialogs
{
    public class SpotColorResultItemModel
    {
        private string _colorName;
        private string _isInGamut;
        private string _patches;
        private double _currentDeltaL;
        private double _currentDeltaA;
        private double _currentDeltaB;
        private double _targetDeltaL;
        private double _targetDeltaA;
        private double _targetDeltaB;
        private double _averageDeltaE;
        private double _maximumDeltaE;
        private double _deltaE;

        public string ColorName
        {
            get { return _colorName; }
        }

        public string IsInGamut
        {
            get { return _isInGamut; }
        }

        public string Patches
        {
            get { return _patches; }
        }

        public double CurrentDeltaL
        {
            get { return _currentDeltaL; }
        }

        public double CurrentDeltaA
        {
            get { return _currentDeltaA; }
        }

        public double CurrentDeltaB
        {
            get { return _currentDeltaB; }
        }

        public double TargetDeltaL
        {
            get { return _targetDeltaL; }
        }

        public double TargetDeltaA
        {
            get { return _targetDeltaA; }
        }

        public double TargetDeltaB
        {
            get { return _targetDeltaB; }
        }

        public double AverageDeltaE
        {
            get { return _averageDeltaE; }
        }

        public double MaximumDeltaE
        {
            get { return _maximumDeltaE; }
        }

        public double DeltaE
        {
            get { return _deltaE; }
        }

        /// <summary>
        /// resultItem must not be null, because its first property read throws a
        /// NullReferenceException before any field is set. The constructor makes one pass over the
        /// source, so each property of resultItem is read exactly once.
        /// </summary>
        public SpotColorResultItemModel(ISpotColorResultItem resultItem)
        {
            _colorName = resultItem.ColorName;
            // Yes, No and Boundary each map to their own localized resource string, so the
            // displayed wording follows the resource set that is active when the model is built.
            switch (resultItem.IsInGamut)
            {
                case InGamut.Yes:
                    _isInGamut = Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Yes;
                    break;
                case InGamut.No:
                    _isInGamut = Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_No;
                    break;
                case InGamut.Boundary:
                    _isInGamut = Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Boundary;
                    break;
                // Any other InGamut value, including a value cast from an undefined integer, gives
                // empty text instead of throwing.
                default:
                    _isInGamut = string.Empty;
                    break;
            }
            
            // These values are stored in this object's own fields, so changes made to resultItem
            // after construction do not show up here.
            _patches = resultItem.Patches;
            _currentDeltaL = resultItem.CurrentDeltaL;
            _currentDeltaA = resultItem.CurrentDeltaA;
            _currentDeltaB = resultItem.CurrentDeltaB;
            _targetDeltaL = resultItem.TargetDeltaL;
            _targetDeltaA = resultItem.TargetDeltaA;
            _targetDeltaB = resultItem.TargetDeltaB;
            _averageDeltaE = resultItem.AverageDeltaE;
            _maximumDeltaE = resultItem.MaximumDeltaE;
            _deltaE = resultItem.DeltaE;
        }
    }
}
