/*
 * Checks that every page of each calibration-wizard chart has its test-chart image and its
 * measurement template on disk, and reports each missing file as an auto-download item. DoCheck
 * runs on the base class's worker thread and raises progress once per chart. A chart with any
 * missing file counts as one inconsistency. GetNumberOfItems supplies the chart count that
 * progress percentages are measured against.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using CPTools.Controller.Consistency;

using BasicTools.Logging;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class CaliWizardChartCheck : ConsistencyCheckBase, IConsistencyCheck
	{
		public CaliWizardChartCheck(IConsistencyCheckEnvironment env) : base(env)
		{
		}

        /// <summary>
        /// Read by the base class before DoCheck starts, so it must equal the number of charts the
        /// loop walks, or progress will not end at 100%.
        /// </summary>
        internal override int GetNumberOfItems()
        {
            return Environment.CaliWizardCharts.Charts.Length;
        }
        
		protected override void DoCheck()
		{
            foreach(ChartDefinition item in Environment.CaliWizardCharts.Charts)
			{
				int errorCount = 0;
                
                // Incremented before reporting, so the first of four charts reports 25%.
                ItemCount++;
				base.OnProgressChangedWithItemCount();
				foreach (ChartPage page in item.Pages)
				{
                    // testchart itself
                    string imageFilePathName = String.Empty;
                    // A relative path such as Testcharts plus the page's TiffImage is resolved to
                    // an absolute system path by the environment's path translator.
                    this.Environment.GetCompletePath(Path.Combine("Testcharts",page.TiffImage), ref imageFilePathName);
                    if (!File.Exists(imageFilePathName))
                    {
                        errorCount++;

                        string shortMsg = CheckConsistencyMessagesTools.GetShortMessage("{0} {1}", Localized.Resources.Properties.Resources.FileNotFound, imageFilePathName);

                        List<string> detail = new List<string>();
                        detail.Add(string.Format("{0} {1}", Localized.Resources.Properties.Resources.FileNotFound, imageFilePathName));

                        ConsistencyInfoItem linfo = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, detail, imageFilePathName);
                        AddItem(linfo);
                        
                    }

                    // measurement template
                    string templateFilePathName = String.Empty;
                    this.Environment.GetCompletePath(Path.Combine("Templates", page.Template), ref templateFilePathName);
                    if(!File.Exists(templateFilePathName))
                    {
                        errorCount++;

                        string shortMsg = CheckConsistencyMessagesTools.GetShortMessage("{0} {1}", Localized.Resources.Properties.Resources.FileNotFound, templateFilePathName);

                        List<string> detail = new List<string>();
                        detail.Add(string.Format("{0} {1}", Localized.Resources.Properties.Resources.FileNotFound, templateFilePathName));

                        ConsistencyInfoItem linfo = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, detail, templateFilePathName);
                        AddItem(linfo);
                        
                    }

				}

				// A chart with several missing files still adds only one to Inconsistencies, while
				// each missing file gets its own item.
				if (errorCount > 0)
				{
					Inconsistencies++;
					OnInconsistentChanged();
				}

				// Termination is only seen between charts, so a StopCheck lets the current chart
				// finish its pages.
				if (IsTerminated)
					break;
			}

		}
	}
}
