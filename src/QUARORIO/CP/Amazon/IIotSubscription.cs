/*
 * Declares a subscription that gives a topic for each thing name and handles each message.
 */
namespace QUARORIO.CP.Amazon
{
    public interface IIotSubscription
    {
        string GetTopic(string iotThingName);
        void ProcessMessage(IotMessage message);
    }
}
