/*
 * Enumerates named states with numeric values that rise in declaration order, from BEGIN at 0 to
 * ERROR at 100.
 */
using System.Xml.XPath;

namespace QUARORIO.Shared.Measurement.Controls
{
	internal enum SimMeasurementDataParserState {
		BEGIN              = 0   ,
		INSTRUMENTATION    = 10  ,
		MEASUREMENT_SOURCE = 20  ,
		NUMBER_OF_FIELDS   = 30  ,
		BEGIN_DATA_FORMAT  = 40  ,
		/// <summary>
		/// At 45, DATA_FORMAT falls between its neighbours 40 and 50, so numeric order still
		/// matches declaration order.
		/// </summary>
		DATA_FORMAT        = 45  ,
		END_DATA_FORMAT    = 50  ,
		NUMBER_OF_SETS     = 60  ,
		BEGIN_DATA         = 70  ,
		DATA               = 80  ,
		END_DATA           = 90  ,
		ERROR              = 100 
	}; 
}
