namespace QUARORIO.CP.Channels.Model
{
    /// <summary>
    /// One entry of a channel's gradation combobox. Key is a fixed name ("ChooseGradationFile",
    /// "Linear") or the full path of a gradation file; Text is what the combobox shows.
    /// </summary>
    public class GradationComboItemModel
    {
        public GradationComboItemModel(string key, string text)
        {
            Key = key;
            Text = text;
        }

        public string Key { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
