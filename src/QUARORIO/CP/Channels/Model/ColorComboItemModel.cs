using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <summary>
    /// One entry of a channel's colour combobox. Key identifies the entry (a fixed name such as
    /// "ChooseSpotColor", or the raw channel name of a profile channel), Text is what the combobox
    /// shows, and Channel is the channel the entry stands for.
    /// </summary>
    public class ColorComboItemModel
    {
        public ColorComboItemModel(string key, string text, IChannel channel)
        {
            Key = key;
            Text = text;
            Channel = channel;
        }

        public string Key { get; private set; }

        public string Text { get; private set; }

        public IChannel Channel { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
