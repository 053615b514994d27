/*
 * States of the Epson measurement data parser. The values run in steps of ten from BEGIN at 0 to
 * ERROR at 100.
 */
namespace QUARORIO.PrnService.Driver.Epson.Measurement
{
    enum EpMeasurementDataParserState
    {
        BEGIN = 0,
        INSTRUMENTATION = 10,
        MEASUREMENT_SOURCE = 20,
        NUMBER_OF_FIELDS = 30,
        BEGIN_DATA_FORMAT = 40,
        END_DATA_FORMAT = 50,
        NUMBER_OF_SETS = 60,
        BEGIN_DATA = 70,
        DATA = 80,
        END_DATA = 90,
        ERROR = 100
    }
}
