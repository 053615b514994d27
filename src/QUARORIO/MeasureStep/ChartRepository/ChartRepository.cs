/*
 * Loads a rule tree and chart definitions, then resolves a filter to a chart built from template
 * and test-chart files. A repository is built either from XML, which XmlSerializer turns into a
 * RepositoryRoot that is then normalized, or from a RepositoryRoot used as given. GetChart walks
 * the rules to the first match and looks up the named ChartDefinition in the root's index. It then
 * turns each page into a template path and a test-chart path under the application data path.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep.ChartRepository
{
    public class ChartRepository
    {
        internal RepositoryRoot _root;
        public static ChartRepository Create(TextReader stream, string appDataPath)
        {
            ChartRepository result = new ChartRepository(appDataPath);
            result.LoadFromXml(stream);
            return result;
        }

        /// <summary>
        /// Unlike the XML overload, this one does not call Normalize, so the root is used exactly
        /// as passed.
        /// </summary>
        public static ChartRepository Create(RepositoryRoot root, string appDataPath)
        {
            return new ChartRepository(root, appDataPath);
        }



        private string _appDataPath = string.Empty;

        private ChartRepository(string appDataPath)
        {
            _appDataPath = appDataPath;
        }

        private ChartRepository(RepositoryRoot root, string appDataPath)
        {
            _root = root;
            _appDataPath = appDataPath;
        }

        public QUARORIOChart GetChart(ChartFilter filter)
        {
            // Returns null when no rule chain yields a chart reference; otherwise the reference's
            // Name selects the definition from the root's index.
            ChartReference cr = FindChart(_root.Rules, filter);
            if (cr != null)
            {
                ChartDefinition def = _root._indexedCharts[cr.Name];
                return CreateChart(def, filter.fileFormat, _appDataPath);
            }

            return null;
        }

        #region Private Methods

        private void LoadFromXml(TextReader stream)
        {
            LoadFromXmlWithoutNormalize(stream);
            _root.Normalize(_root);
        }

        /// <summary>
        /// Depth-first. The first rule, in order, whose restrictions match is taken and its child
        /// rules are searched recursively; a matching child's chart wins over the rule's own
        /// UseChart. Later sibling rules are never tried once one matches, even when the result is
        /// null. Every element of rules must be a RuleDefinition, or the foreach cast throws.
        /// </summary>
        private ChartReference FindChart(IEnumerable<RuleDefinitionCore> rules, ChartFilter filter)
        {
            ChartReference result = null;

            if (rules != null)
            {
                foreach (RuleDefinition rule in rules)
                {
                    if (Matches(rule, filter))
                    {
                        result = FindChart(rule.Rules, filter);
                        if (result != null) break;
                        result = rule.UseChart;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null restriction array means no restriction. A non-null one must contain the filter's
        /// value, so an empty array rejects every filter; for example, RestrictionDevice {A, B}
        /// with filter.device C returns false.
        /// </summary>
        private bool Matches(RuleDefinitionCore rule, ChartFilter filter)
        {
            if (rule.RestrictionChartGroup != null)
            {
                if (Array.IndexOf(rule.RestrictionChartGroup, filter.chartGroup) == -1) return false;
            }

            if (rule.RestrictionChartType != null)
            {
                if (Array.IndexOf(rule.RestrictionChartType, filter.type) == -1) return false;
            }

            if (rule.RestrictionDevice != null)
            {
                if (Array.IndexOf(rule.RestrictionDevice, filter.device) == -1) return false;
            }

            return true;
        }


        private QUARORIOChart CreateChart(ChartDefinition def, AvailFileFormat fmt, string appDataPath)
        {
            // appDataPath is joined by plain concatenation, so it must end with a backslash;
            // "Data" would give "DataTemplates\".
            string templatePath = appDataPath + @"Templates\";
            List<string> templatePages = new List<string>();

            foreach (ChartPage p in def.Pages)
            {
                templatePages.Add(templatePath + p.Template);
            }

            // Each page adds one template path and one test-chart path in page order, so both
            // lists passed to Init have the same length and order.
            string testchartPath = appDataPath + @"Testcharts\";
            List<string> testchartPages = new List<string>();

            foreach (ChartPage p in def.Pages)
            {
                testchartPages.Add(testchartPath + p.TiffImage);
            }

            QUARORIO.Shared.Measurement.QUARORIOChart chart = new QUARORIO.Shared.Measurement.QUARORIOChart();
            chart.Init(templatePages, testchartPages);
            return chart;
        }

        private void LoadFromXmlWithoutNormalize(TextReader stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RepositoryRoot));
            _root = (RepositoryRoot)serializer.Deserialize(stream);
        }

        private void SaveToXml(TextWriter stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RepositoryRoot));
            serializer.Serialize(stream, _root);
        }
        #endregion
    }
}
