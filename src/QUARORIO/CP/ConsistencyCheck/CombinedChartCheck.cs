/*
 * Presents a ChartCheck and a CaliWizardChartCheck as one IConsistencyCheck. It starts both and
 * re-raises their events with itself as sender. Whenever either child reports, progress and
 * inconsistency events are rebuilt from both children's current figures. DBEntriesSet is raised
 * only once both children have reported their item counts since the last StartCheck, and it
 * carries the sum. CheckFinished is forwarded on each child's finish, so subscribers receive it
 * once per child. Its flag is true only when neither child is working or terminated.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// Helper class. Validates CPOS Charts and Calibration wizard Charts
    /// </summary>
    public class CombinedChartCheck : IConsistencyCheck
    {
        private QUARORIO.CP.ConsistencyCheck.ChartCheck chartCheck;
        private QUARORIO.CP.ConsistencyCheck.CaliWizardChartCheck caliChartCheck;
        /// <summary>
        /// Record which child has raised DBEntriesSet since the last StartCheck. Both must be true
        /// before the combined count is sent.
        /// </summary>
        private bool chartCheckCountCompleted = false;
        private bool caliChartCheckCountCompleted = false;

        public CombinedChartCheck(IConsistencyCheckEnvironment env)
        {
            chartCheck = new ChartCheck(env);
            caliChartCheck = new CaliWizardChartCheck(env);

            //Subscribe and forward both  childs
            chartCheck.ProgressChanged += new System.EventHandler<ProgressChangedEventArgs>(chartCheck_ProgressChanged);
            chartCheck.InconsistentChanged += new System.EventHandler<InconsistentChangedEventArgs>(chartCheck_InconsistentChanged);
            chartCheck.CheckFinished += new System.EventHandler<CheckFinishedEventArgs>(chartCheck_CheckFinished);
            chartCheck.DBEntriesSet += new System.EventHandler<DBEntriesSetEventArgs>(chartCheck_DBEntriesSet);
            caliChartCheck.ProgressChanged += new System.EventHandler<ProgressChangedEventArgs>(caliChartCheck_ProgressChanged);
            caliChartCheck.InconsistentChanged += new System.EventHandler<InconsistentChangedEventArgs>(caliChartCheck_InconsistentChanged);
            caliChartCheck.CheckFinished += new System.EventHandler<CheckFinishedEventArgs>(caliChartCheck_CheckFinished);
            caliChartCheck.DBEntriesSet += new System.EventHandler<DBEntriesSetEventArgs>(caliChartCheck_DBEntriesSet);
        }

        #region handlers

        private void caliChartCheck_DBEntriesSet(object sender, DBEntriesSetEventArgs e)
        {
            // For example, if the chart child reports first, its handler sees this flag false and
            // sends nothing. When this handler then runs, it sends one combined count.
            caliChartCheckCountCompleted = true;
            if (DBEntriesSet != null && chartCheckCountCompleted)
            {
                DBEntriesSet(this, new DBEntriesSetEventArgs(chartCheck.ItemNumber + caliChartCheck.ItemNumber));
            }
        }

        private void caliChartCheck_CheckFinished(object sender, CheckFinishedEventArgs e)
        {
            if (CheckFinished != null)
            {
                // If the other child is still working when this one finishes, the forwarded flag
                // is false. A stopped child keeps it false as well.
                CheckFinished(this, new CheckFinishedEventArgs(!chartCheck.IsWorking && !chartCheck.IsTerminated && !caliChartCheck.IsWorking && !caliChartCheck.IsTerminated));
            }
        }

        private void caliChartCheck_InconsistentChanged(object sender, InconsistentChangedEventArgs e)
        {
            if (InconsistentChanged != null)
            {
                // A fresh list is built on every change: chart items first, then
                // calibration-wizard items, alongside the summed inconsistency count.
                List<ConsistencyInfoItem> infoItems = new List<ConsistencyInfoItem>();
                infoItems.AddRange(chartCheck.InfoItems);
                infoItems.AddRange(caliChartCheck.InfoItems);
                InconsistentChanged(this, new InconsistentChangedEventArgs(chartCheck.Inconsistencies + caliChartCheck.Inconsistencies, infoItems));
            }
        }

        private void caliChartCheck_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                int consistencyNumber = chartCheck.ItemNumber + caliChartCheck.ItemNumber;
                // Progress uses summed counts. For example, 3 of 4 chart items done plus 1 of 6
                // wizard items done passes 4 and 10 to CalculateProgressPercent.
                int newProgressPercent = ConsistencyCheckTools.CalculateProgressPercent(chartCheck.ItemCount + caliChartCheck.ItemCount, consistencyNumber);
                ProgressChanged(this, new ProgressChangedEventArgs(newProgressPercent));
            }
        }

        private void chartCheck_CheckFinished(object sender, CheckFinishedEventArgs e)
        {
            if (CheckFinished != null)
            {
                CheckFinished(this, new CheckFinishedEventArgs(!chartCheck.IsWorking && !chartCheck.IsTerminated && !caliChartCheck.IsWorking && !caliChartCheck.IsTerminated));
            }
        }

        /// <summary>
        /// Same merging as the wizard handler, so both children trigger an identical combined
        /// event.
        /// </summary>
        private void chartCheck_InconsistentChanged(object sender, InconsistentChangedEventArgs e)
        {
            if (InconsistentChanged != null)
            {
                List<ConsistencyInfoItem> infoItems = new List<ConsistencyInfoItem>();
                infoItems.AddRange(chartCheck.InfoItems);
                infoItems.AddRange(caliChartCheck.InfoItems);
                InconsistentChanged(this, new InconsistentChangedEventArgs(chartCheck.Inconsistencies + caliChartCheck.Inconsistencies, infoItems));
            }
        }

        /// <summary>
        /// Same combined progress as the wizard handler.
        /// </summary>
        private void chartCheck_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ProgressChanged!=null)
            {
                int consistencyNumber = chartCheck.ItemNumber + caliChartCheck.ItemNumber;
                int newProgressPercent = ConsistencyCheckTools.CalculateProgressPercent(chartCheck.ItemCount + caliChartCheck.ItemCount, consistencyNumber);
                ProgressChanged(this, new ProgressChangedEventArgs(newProgressPercent));
            }
        }

        private void chartCheck_DBEntriesSet(object sender, DBEntriesSetEventArgs e)
        {
            chartCheckCountCompleted = true;
            if (DBEntriesSet != null && caliChartCheckCountCompleted)
            {
                DBEntriesSet(this, new DBEntriesSetEventArgs(chartCheck.ItemNumber + caliChartCheck.ItemNumber));
            }
        }

        #endregion

        public void StartCheck()
        {
            // The flags are cleared before either child starts, so a count from a previous run
            // cannot release DBEntriesSet early.
            chartCheckCountCompleted = false;
            caliChartCheckCountCompleted = false;
            // The chart check is started before the calibration-wizard check.
            chartCheck.StartCheck();
            caliChartCheck.StartCheck();
        }

        public void StopCheck()
        {
            // Stops both children. Their CheckFinished events are still forwarded by the handlers.
            chartCheck.StopCheck();
            caliChartCheck.StopCheck();
        }

        /// <summary>
        /// Combines both childs IsWorking state
        /// </summary>
        public bool IsWorking
        {
            get { return chartCheck.IsWorking || caliChartCheck.IsWorking; }
        }

        /// <summary>
        /// These are raised only from the child handlers. The null checks there skip building
        /// arguments when nobody subscribes.
        /// </summary>
        public event System.EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event System.EventHandler<InconsistentChangedEventArgs> InconsistentChanged;
        public event System.EventHandler<CheckFinishedEventArgs> CheckFinished;
        public event System.EventHandler<DBEntriesSetEventArgs> DBEntriesSet;
    }
}
