namespace QUARORIO.PrnService.Driver.Common
{
    using Api = QUARORIO.PrnShared.Api;

    /// <summary>
    /// Output stream of a printer connected by USB: the print data goes to the given USB device.
    /// </summary>
    public class UsbStreamFrontend : Api.ExclusiveStreamFrontend
    {
        private readonly UsbDeviceFrontEnd _device;

        public UsbStreamFrontend(UsbDeviceFrontEnd device)
        {
            _device = device;
        }
    }
}
