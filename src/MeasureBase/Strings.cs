/*
 * Empty type whose name anchors the resource lookup done by SpectroDeviceBase's resource manager.
 */
namespace MeasureBase
{
    public class Strings
    {
    }
}
