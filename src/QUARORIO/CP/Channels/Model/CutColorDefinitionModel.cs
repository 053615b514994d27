using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <summary>
    /// Colour definition model of a cut channel: the plain model plus the cut description (the
    /// cutting settings) and whether the cut is enabled. ChannelModel sets both after the copy.
    /// </summary>
    internal class CutColorDefinitionModel : ColorDefinitionModel, ICutColorDefinition
    {
        private string _cutDescription;
        private bool _cutEnabled = true;

        public CutColorDefinitionModel(IColorDefinitionAdmin colorDefinition)
            : base(colorDefinition)
        {
        }

        public string CutDescription
        {
            get { return _cutDescription; }
            set { _cutDescription = value; }
        }

        public bool CutEnabled
        {
            get { return _cutEnabled; }
            set { _cutEnabled = value; }
        }
    }
}
