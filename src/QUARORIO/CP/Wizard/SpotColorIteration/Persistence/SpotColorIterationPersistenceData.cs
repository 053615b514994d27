/*
 * Holds one wizard page's settings as string pairs, in the form the persistence class saves and
 * restores. The list overload writes selected items under contiguous keys. For example, A
 * (selected), B (not selected), C (selected) gives Spot0=A, Spot1=C and SpotcolorSelectionCount=2.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Persistence
{
    public class SpotColorIterationPersistenceData
    {
        public const string _spotStr = "Spot{0}";

        private Dictionary<string, string> _iterationWizardPersistenceData;

        public Dictionary<string, string> IterationWizardPersistenceData
        {
            get { return _iterationWizardPersistenceData; }
        }

        public SpotColorIterationPersistenceData()
        {
            _iterationWizardPersistenceData = new Dictionary<string, string>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each key may be added
        /// only once per object.
        /// </summary>
        public void AddIterationWizardPersistenceData(string key, string value)
        {
            if (_iterationWizardPersistenceData != null)
            {
                _iterationWizardPersistenceData.Add(key, value);
            }
        }

        public void AddIterationWizardPersistenceData(List<ISpotColorItem> list)
        {
            int count = 0;
            foreach (ISpotColorItem item in list)
            {
                if (item.IsSelected)
                {
                    _iterationWizardPersistenceData.Add(string.Format(_spotStr, count), item.ColorName);
                    count++;
                }
            }
            // The count always equals the number of SpotN keys written, which is what the restore
            // loop relies on.
            _iterationWizardPersistenceData.Add("SpotcolorSelectionCount", count.ToString());
        }
    }
}
