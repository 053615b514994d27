/*
 * Supplies IComparer implementations for sorting calibration containers and their bindings. The
 * container and binding name comparers put nulls first and entries whose container
 * IsQUARORIOCaliContainer after the rest, then compare names ignoring case. Binding comparers that
 * need paper or printer names look them up in the system pools given at construction. The
 * remaining container comparers sort by a name substring or by installation date.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.CaliContainers
{
    public partial class CaliContainer
    {
        public class CompareNames : IComparer<CaliContainer>
        {
            #region IComparer<CaliContainer> Members

            /// <summary>
            /// Nulls come first, then containers with IsQUARORIOCaliContainer false before those
            /// with it true, then names ignoring case.
            /// </summary>
            public int Compare(CaliContainer x, CaliContainer y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                int ret = 0;
                if (x.IsQUARORIOCaliContainer && !y.IsQUARORIOCaliContainer)
                {
                    ret = 1; // big boy is at the end
                }
                else if (!x.IsQUARORIOCaliContainer && y.IsQUARORIOCaliContainer)
                {
                    ret = -1;
                }
                if (ret != 0)
                {
                    return ret;
                }

                // The third argument makes the comparison ignore case, so "Photo" and "photo"
                // compare as equal.
                ret = string.Compare(x.Name, y.Name, true);
                return ret;
            }

            #endregion
        }

        public class CompareBindingNames : IComparer<Binding>
        {
            #region IComparer<CaliContainer.Binding> Members

            /// <summary>
            /// The ranking reads each binding's ParentCaliContainer, so every non-null binding
            /// passed in must be attached to a container. Ties fall back to the binding's own Name,
            /// ignoring case.
            /// </summary>
            public int Compare(CaliContainer.Binding x, CaliContainer.Binding y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                int ret = 0;
                if (x.ParentCaliContainer.IsQUARORIOCaliContainer && !y.ParentCaliContainer.IsQUARORIOCaliContainer)
                {
                    ret = 1; // big boy is at the end
                }
                else if (!x.ParentCaliContainer.IsQUARORIOCaliContainer && y.ParentCaliContainer.IsQUARORIOCaliContainer)
                {
                    ret = -1;
                }
                if (ret != 0)
                {
                    return ret;
                }

                ret = string.Compare(x.Name, y.Name, true);
                return ret;
            }

            #endregion
        }

        public class CompareBindingPapers : IComparer<Binding>
        {
            /// <summary>
            /// Snapshot of the paper pool taken in the constructor; paper types added to the pool
            /// later are not seen by this comparer.
            /// </summary>
            private QUARORIO.CPTypes.PaperSettings.PaperTypeClass[] papersArrHlp;

            public CompareBindingPapers(ICPSystemPools systemPools)
            {
                papersArrHlp = systemPools.PaperPool.GetPaperTypesArray();
            }

            #region IComparer<CaliContainer.Binding> Members

            public int Compare(Binding x, Binding y)
            {
                string xp = string.Empty;
                string yp = string.Empty;
                // One linear scan resolves both papers. A paper ID missing from the array keeps an
                // empty name and so sorts before every named paper; if an ID appears twice, the
                // later entry's name wins.
                for (int i = 0; i < papersArrHlp.GetLength(0); i++)
                {
                    if (papersArrHlp[i].ID == x.PaperType)
                    {
                        xp = papersArrHlp[i].Name;
                    }
                    if (papersArrHlp[i].ID == y.PaperType)
                    {
                        yp = papersArrHlp[i].Name;
                    }
                }
                return string.Compare(xp, yp, true);
            }

            #endregion
        }

        public class ComparePrintersPapers : IComparer<Binding>
        {
            private ICPSystemPools _systemPools;

            public ComparePrintersPapers(ICPSystemPools systemPools)
            {
                _systemPools = systemPools;
            }

            #region IComparer<CaliContainer.Binding> Members

            public int Compare(Binding x, Binding y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                // Printer type names decide first, ignoring case; equal names fall through to
                // paper names.
                string xp = _systemPools.PrinterTypePool.GetPrinterTypeName(x.PrinterType);
                string yp = _systemPools.PrinterTypePool.GetPrinterTypeName(y.PrinterType);
                int ret = string.Compare(xp, yp, true);
                if (ret != 0)
                {
                    return ret;
                }

                // A new CompareBindingPapers is built for each tie, so the paper array is fetched
                // from the pool again on every such comparison.
                CompareBindingPapers comparer = new CompareBindingPapers(_systemPools);
                return comparer.Compare(x, y);
            }

            #endregion
        }

        public class CalibrationComparerQuarorioNameFirst : IComparer<CaliContainer>
        {
            #region IComparer<CalibrationData> Members

            public int Compare(CaliContainer x, CaliContainer y)
            {
                // Names containing "quarorio" in any case sort before all others. Within each
                // group CompareTo is case-sensitive, unlike the comparers above that ignore case.
                if (x.Name.ToLower().Contains("quarorio") && y.Name.ToLower().Contains("quarorio"))
                {
                    return x.Name.CompareTo(y.Name);
                }
                if (x.Name.ToLower().Contains("quarorio") && !y.Name.ToLower().Contains("quarorio"))
                {
                    return -1;
                }
                if (!x.Name.ToLower().Contains("quarorio") && y.Name.ToLower().Contains("quarorio"))
                {
                    return 1;
                }
                return x.Name.CompareTo(y.Name);
            }

            #endregion
        }

        public class CalibrationComparerInstallationDate : IComparer<CaliContainer>
        {
            #region IComparer<CalibrationData> Members

            public int Compare(CaliContainer x, CaliContainer y)
            {
                // The arguments are swapped so that later installation dates sort first.
                return y.InstallationDate.CompareTo(x.InstallationDate);
            }

            #endregion
        }
    }
}
