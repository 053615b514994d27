
/*
 * Handler signature for strip events, receiving StripEventArgs from the sender.
 */
namespace QUARORIO.CP.ImageAddOns.Strip
{
    public delegate void StripEventHandler(object sender, StripEventArgs e);
}
