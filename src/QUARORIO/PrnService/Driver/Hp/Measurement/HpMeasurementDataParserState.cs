/*
 * HP measurement parser states. Unlike the Epson enum, it has no MEASUREMENT_SOURCE state and
 * places NUMBER_OF_SETS before NUMBER_OF_FIELDS.
 */
namespace QUARORIO.PrnService.Driver.Hp.Measurement
{
    enum HpMeasurementDataParserState
    {
        BEGIN = 0,
        INSTRUMENTATION = 10,
        NUMBER_OF_SETS = 20,
        NUMBER_OF_FIELDS = 30,
        BEGIN_DATA_FORMAT = 40,
        END_DATA_FORMAT = 50,
        BEGIN_DATA = 70,
        DATA = 80,
        END_DATA = 90,
        ERROR = 100
    }
}
