/*
 * Declares a sink that publishes an IotMessage.
 */
namespace QUARORIO.CP.Amazon
{
    public interface IIotPublisher
    {
        void Publish(IotMessage message);
    }
}
