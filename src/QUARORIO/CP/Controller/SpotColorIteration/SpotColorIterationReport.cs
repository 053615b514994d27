/*
 * Takes a snapshot of the header values for a spot colour iteration report from the controller
 * when the report is constructed. These are: the time, printer type, standard, calibration set,
 * spot colour set, metric, number of finished iterations and chart type. SpotColors is not stored;
 * it reads the controller's current result items on every access. The parameterless constructor
 * leaves every string null and both flags false.
 */
namespace QUARORIO.CP.Controller.SpotColorIteration
{
    using QUARORIO.CP.Wizard.SpotColorIteration;
    using System;
    using System.Collections.Generic;
    using QUARORIO.CP.Controller.SpotColorIteration.Helper;

    public class SpotColorIterationReport
    {
        #region Fields

        private SpotColorIterationController _controller;

        private string _dateTime;
        private string _printerType;
        private string _proofStandard;
        private string _calibrationSet;
        private string _spotcolorSet;
        private string _iterationNo;
        private string _metric;
        private bool _isGradient;
        private bool _isFulltone;
        #endregion
        public SpotColorIterationReport()
        { }

        public SpotColorIterationReport(ISpotColorIterationController controller)
        {
            // If the controller is not a SpotColorIterationController, the cast yields null and
            // the next line throws a NullReferenceException.
            _controller = controller as SpotColorIterationController;
            // The "s" format gives a sortable local time in the yyyy-MM-ddTHH:mm:ss pattern.
            _dateTime = string.Format("{0:s}", DateTime.Now);
            _printerType = _controller.SelectedPrinter.Model.PrinterTypeName;
            _proofStandard = _controller.SelectedStandard.Name;
            _calibrationSet = _controller.SelectedCaliContainerBindingItem.Name;
            _spotcolorSet = _controller.SpotColorDetail.ParentSpotColor.Name;
            // Stores the enum's numeric value as text; an enum value of 2 becomes "2".
            _metric = ((int)_controller.SelectedDifferenceMethod).ToString();
            SetIterationNo();
            SetChartType();
        }

        #region Properties
        public string DateAndTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }

        public string PrinterType
        {
            get { return _printerType; }
            set { _printerType = value; }
        }

        public string ProofStandard
        {
            get { return _proofStandard; }
            set { _proofStandard = value; }
        }

        public string CalibrationSet
        {
            get { return _calibrationSet; }
            set { _calibrationSet = value; }
        }

        public string SpotcolorSet
        {
            get { return _spotcolorSet; }
            set { _spotcolorSet = value; }
        }

        public string IterationNo
        {
            get { return _iterationNo; }
            set { _iterationNo = value; }
        }

        public string Metric
        {
            get { return _metric; }
            set { _metric = value; }
        }

        public bool IsFullTone
        {
            get { return _isFulltone; }
            set { _isFulltone = value; }
        }

        public bool IsGradient
        {
            get { return _isGradient; }
            set { _isGradient = value; }
        }

        public List<SpotColorItem> SpotColors
        {
            get {
                // A new list is built on every read. Result items that are not SpotColorItem
                // instances become null entries because of the as cast.
                List<SpotColorItem> items = new List<SpotColorItem>();
                foreach (ISpotColorResultItem item in _controller.SpotColorResultItems) {
                    items.Add(item as SpotColorItem); 
                }
                return items;
            }
        }
        #endregion
        /// <summary>
        /// Counts finished iterations only. With three iteration items of which two are finished,
        /// IterationNo becomes "2".
        /// </summary>
        private void SetIterationNo()
        {
            int itNo = 0;
            for (int i=0; i < _controller.IterationItems.Count;i++)
            {
                if(_controller.IterationItems[i].IsFinish)
                    itNo++;

            }
            _iterationNo = itNo.ToString();

        }

        /// <summary>
        /// Only the first spot colour is ever examined: the loop either breaks or returns on its
        /// first pass. A full-tone item that is not a gradient sets IsFullTone. A gradient item
        /// sets IsGradient and clears IsFullTone. An empty list, or a first item of neither type,
        /// leaves both flags false.
        /// </summary>
        private void SetChartType()
        {
            foreach (SpotColorItem item in this.SpotColors)
            {
                if (item.IsFullTone)
                {
                    _isFulltone = true;
                    _isGradient = false;
                }
                if (!item.IsGradient)
                {
                    break;
                }
                _isFulltone = false;
                _isGradient = true;
                return;
            }
        }

    }
}
