/*
 * Plain mutable holder of four values: a CaliType, a printer manufacturer name, a paper width and
 * the IsPreLin flag. Nothing is validated. A new instance has the default CaliType, a null
 * manufacturer, a width of 0 and false.
 */
using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.AutoCaliCharts
{
    public class AutoCaliChartData
    {
        #region Fields (4)

        CaliType _caliType;
        string _printerManufacturer;
        double _paperWidth;
        bool _isPreLin;

        #endregion

        #region Constructors (1)

        public AutoCaliChartData()
        {
        }
        #endregion

        #region Properties (4)

        public CaliType CaliType
        {
            get { return _caliType; }
            set { _caliType = value; }
        }

        public string PrinterManufacturer
        {
            get { return _printerManufacturer; }
            set { _printerManufacturer = value; }
        }

        public double PaperWidth
        {
            get { return _paperWidth; }
            set { _paperWidth = value; }
        }

        public bool IsPreLin
        {
            get { return _isPreLin; }
            set { _isPreLin = value; }
        }

        #endregion
    }
}
