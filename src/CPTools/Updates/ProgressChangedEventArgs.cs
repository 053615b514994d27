/*
 * Immutable progress report for a three-phase update: resolving requests, downloading files and
 * patching files. Each phase owns a fixed share of an overall 0–100 scale. TotalProgressPercent
 * maps the phase, the item index and the percent done on that item onto that scale, so a caller
 * gets one steadily rising number across all phases. The factory methods build the reports for the
 * very start and the very end.
 */
using System;

namespace CPTools.Updates
{
    public class ProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Various phases of the patching process that has to be tracked.
        /// </summary>
        public enum ProgressPhase
        {
            Resolution,
            Download,
            Patching
        }

        public readonly ProgressPhase Phase;

        /// <summary>
        /// How many items to handle.
        /// For ProgressPhase.Resolution it means how many file file requests have to be resolved.
        /// For ProgressPhase.Download it means how many files have to be downloaded from repository.
        /// For ProgressPhase.Patching it means how many files need to be changed on the user's disk.
        /// </summary>
        public readonly int TotalItemsInPhase;

        /// <summary>
        /// Zero-based index of the current item being processed.
        /// </summary>
        public readonly int CurrentItemInPhase;

        /// <summary>
        /// Percentage of the current item processed.
        /// </summary>
        public readonly int ItemProgressPercent;

        /// <summary>
        /// Total progress percentage shared between patching stages.
        /// This is an apartment of the whole.
        /// </summary>
        public int TotalProgressPercent
        {
            get { return GetTotalProgressPercent(); }
        }

        /// <summary>
        /// The shares add up to 100: Resolution covers 0–10, Download covers 10–80 and Patching
        /// covers 80–100.
        /// </summary>
        private const int ResolutionApartment = 10;
        private const int DownloadApartment = 70;
        private const int PatchingApartment = 20;

        /// <summary>
        /// Resolution with no items and 0 percent, so the total is 0.
        /// </summary>
        public static ProgressChangedEventArgs CreateNone()
        {
            return new ProgressChangedEventArgs(ProgressPhase.Resolution, 0, 0, 0);
        }

        /// <summary>
        /// The last item at 100 percent gives 80 + 20 = 100. With totalItems 0 the index is -1, but
        /// the zero-items branch still yields 100.
        /// </summary>
        public static ProgressChangedEventArgs CreateCompleted(int totalItems)
        {
            return new ProgressChangedEventArgs(ProgressPhase.Patching, totalItems, totalItems - 1, 100);
        }

        public ProgressChangedEventArgs(ProgressPhase phase, int totalItemsInPhase, int currentItemInPhase, int itemProgressPercent)
        {
            Phase = phase;
            TotalItemsInPhase = totalItemsInPhase;
            CurrentItemInPhase = currentItemInPhase;
            ItemProgressPercent = itemProgressPercent;
        }

        private int GetTotalProgressPercent()
        {
            double basePercent;
            double apartmentPercent;
            switch (Phase)
            {
                case ProgressPhase.Resolution:
                    basePercent = 0;
                    apartmentPercent = ResolutionApartment;
                    break;
                case ProgressPhase.Download:
                    basePercent = ResolutionApartment;
                    apartmentPercent = DownloadApartment;
                    break;
                case ProgressPhase.Patching:
                    basePercent = ResolutionApartment + DownloadApartment;
                    apartmentPercent = PatchingApartment;
                    break;
                // Reached only for a value outside the defined phases; such a report is scaled
                // over the whole 0–100 range.
                default:
                    basePercent = 0;
                    apartmentPercent = 100;
                    break;
            }

            // Turns the item percent into a fraction, so 50 becomes 0.5; a negative percent
            // becomes 0.
            double itemInPhaseProgress = Math.Max(0, Math.Min(100, ((double)ItemProgressPercent)/100.0));
            double basePhaseProgress = 0;

            // With no item count, only the current item's fraction moves progress within the
            // phase.
            if (0 >= TotalItemsInPhase)
            {
                basePhaseProgress = apartmentPercent*itemInPhaseProgress;
            }
            else
            {
                // Keeps the index between 0 and the last item, so an index out of range cannot
                // push progress outside the phase's share.
                int clampedCurrentItemInPhase = Math.Max(0, Math.Min(TotalItemsInPhase - 1, CurrentItemInPhase));
                // Example: Download with 4 items, index 1 and 50 percent gives 70 × (1.5 / 4) =
                // 26.25, so the total is round(10 + 26.25) = 36.
                basePhaseProgress = apartmentPercent*((itemInPhaseProgress + clampedCurrentItemInPhase)/TotalItemsInPhase);
            }

            // Math.Round uses banker's rounding by default, so a value of exactly x.5 rounds to
            // the even neighbour.
            return (int)Math.Round(basePercent + basePhaseProgress);
        }
    }
}
