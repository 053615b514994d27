/*
 * Pairs a display label with a cluster-size fit value (first class) or a sampling method value
 * (second class), so one selected item gives both its text and its value.
 */
using QUARORIO.Nesting;
namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    class FitToClusterMethodComboItem
    {
        private string _name = string.Empty;
        private FitToClusterSize _fitMethod;
        public string Name { get => _name; set => _name = value; }
        public FitToClusterSize FitMethod { get => _fitMethod; set => _fitMethod = value; }
        public FitToClusterMethodComboItem(string strName, FitToClusterSize fitMethod)
        {
            _name = strName;
            _fitMethod = fitMethod;
        }

        /// <summary>
        /// Any text formatting of the item, such as a list control's display, shows this label
        /// instead of the type name; a null strName makes this return null.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }

    class FitToClusterSamplingMethodComboItem
    {
        private string _name = string.Empty;
        private FitToClusterSizeSampleMethod _fitSamplingMethod;
        public string Name { get => _name; set => _name = value; }
        public FitToClusterSizeSampleMethod FitSamplingMethod { get => _fitSamplingMethod; set => _fitSamplingMethod = value; }
        public FitToClusterSamplingMethodComboItem(string strName, FitToClusterSizeSampleMethod fitSamplingMethod)
        {
            _name = strName;
            _fitSamplingMethod = fitSamplingMethod;
        }

        /// <summary>
        /// Same as above; setting Name later changes the shown text.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }

}
