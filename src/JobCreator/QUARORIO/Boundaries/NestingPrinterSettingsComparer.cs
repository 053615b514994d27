/*
 * Orders printer settings for load balancing according to a rule parsed from a string. The
 * constructor copies the given sorted list, parses the rule and splits a semicolon-separated list
 * of names. Compare then ranks two printers by their positions in the equal-usage list, the name
 * list or the copied sorted list, depending on the rule. Exceptions in either method are logged
 * rather than thrown, and a comparison that fails yields 0.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.Tools;
using QUARORIO.CPTypes.Workflow;

namespace JobCreator.QUARORIO.Boundaries
{
    public class NestingPrinterSettingsComparer : IComparer<NestingPrinterSettings>
    {
        private List<NestingPrinterSettings> _sortedListOfPrinterSettings;
        private List<Guid> _printerOrderByEqualUsage;
        private List<string> _printerNamesList;
        private LoadBalancingPrinterSortingRule _sortingRule;

        public NestingPrinterSettingsComparer(string sortingRuleString, string printerListByName, List<Guid> printerOrderByEqualUsage, List<NestingPrinterSettings> sortedListOfPrinterSettings)
        {
            try
            {
                // A copy is taken, so later changes to the caller's list do not alter the fallback
                // order.
                _sortedListOfPrinterSettings = new List<NestingPrinterSettings>(sortedListOfPrinterSettings);
                // Enum.Parse throws on a string that names no rule. The catch then logs it, and
                // the fields assigned after this step stay unset.
                _sortingRule = (LoadBalancingPrinterSortingRule)Enum.Parse(typeof(LoadBalancingPrinterSortingRule), sortingRuleString);
                _printerOrderByEqualUsage = printerOrderByEqualUsage;
                _printerNamesList = new List<string>();
                string[] printerNames = printerListByName.Split(';');
                foreach (string item in printerNames)
                {
                    // Whitespace around each name is removed, so "P1; P2" yields P1 and P2 and
                    // matches printer names exactly.
                    _printerNamesList.Add(item.TrimStart().TrimEnd());
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        public int Compare(NestingPrinterSettings a, NestingPrinterSettings b)
        {
            int result = 0;
            try
            {
                switch (_sortingRule)
                {
                    case LoadBalancingPrinterSortingRule.Random:
                        // Under Random, printers in the equal-usage list sort after all others and
                        // among themselves by list position. Printers outside that list keep the
                        // order of the sorted list.
                        if (_printerOrderByEqualUsage.Contains(a.PrinterId) && _printerOrderByEqualUsage.Contains(b.PrinterId))
                        {
                            // Example: with the list [X, Y], comparing Y with X gives 1 - 0 = 1,
                            // so Y sorts after X.
                            result = _printerOrderByEqualUsage.IndexOf(a.PrinterId) - _printerOrderByEqualUsage.IndexOf(b.PrinterId);
                        }
                        else if (_printerOrderByEqualUsage.Contains(a.PrinterId))
                        {
                            result = 1;
                        }
                        else if (_printerOrderByEqualUsage.Contains(b.PrinterId))
                        {
                            result = -1;
                        }
                        else
                        {
                    // FindIndex returns -1 for a printer absent from the sorted list, so such a
                    // printer sorts ahead of listed ones.
                    int tempIndexCurrentPrinterInSortedListA = _sortedListOfPrinterSettings.FindIndex(
                                p => p.PrinterId == a.PrinterId);
                    int tempIndexCurrentPrinterInSortedListB = _sortedListOfPrinterSettings.FindIndex(
                                p => p.PrinterId == b.PrinterId);
                    result = tempIndexCurrentPrinterInSortedListA.CompareTo(tempIndexCurrentPrinterInSortedListB);
                        }
                        break;
                    case LoadBalancingPrinterSortingRule.ByName:
                        // Under ByName the opposite holds: printers named in the list sort before
                        // all others, in the order written. For example, "B;A" puts B first.
                        if (_printerNamesList.Contains(a.PrinterName) && _printerNamesList.Contains(b.PrinterName))
                        {
                            result = _printerNamesList.IndexOf(a.PrinterName) - _printerNamesList.IndexOf(b.PrinterName);
                        }
                        else if (_printerNamesList.Contains(a.PrinterName))
                        {
                     result = -1;
                        }
                        else if (_printerNamesList.Contains(b.PrinterName))
                        {
                     result = 1;
                        }
                        else
                        {
                     int tempIndexCurrentPrinterInSortedListA = _sortedListOfPrinterSettings.FindIndex(
                             p => p.PrinterName == a.PrinterName);
                     int tempIndexCurrentPrinterInSortedListB = _sortedListOfPrinterSettings.FindIndex(
                                p => p.PrinterName == b.PrinterName);
                     result = tempIndexCurrentPrinterInSortedListA.CompareTo(tempIndexCurrentPrinterInSortedListB);
                        }
                        break;
                    // Any other rule uses only the position in the sorted list.
                    default:
                        int printerAIndex = _sortedListOfPrinterSettings.FindIndex(p => p.PrinterId == a.PrinterId);
                        int printerBIndex = _sortedListOfPrinterSettings.FindIndex(p => p.PrinterId == b.PrinterId);
                        result = printerAIndex.CompareTo(printerBIndex);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure, such as a list left null by a failed constructor, ends here and the
                // pair compares equal.
                Logging.LogException(ex);
            }
            return result;
        }
    }
}
