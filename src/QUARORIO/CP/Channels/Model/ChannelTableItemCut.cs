/*
 * Table row for a cutting channel. The enable flag and the color label come from the channel's
 * color definition read as an ICutColorDefinition, not from the channel itself. The gradation
 * field is hidden. The constructor casts the definition, so the channel must carry a cut color
 * definition before a row is built.
 */
using System.Collections.Generic;
using QUARORIO.CP.Cut;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CPTools.Controls.Properties;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemCut : ChannelTableItemBase
    {        
        private CuttingChannelOptions _cuttingChannelOptions;
        private bool _cutEnabled;

        public ChannelTableItemCut( IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo, CuttingChannelOptions cuttingChannelOptions)
            : base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {
            _alternateColorImage = Resources.icon_16x16px_CuttingChannel;
            _cuttingChannelOptions = cuttingChannelOptions;
            // The starting enable state is cached here. Later reads of Enable use this copy rather
            // than the definition.
            _cutEnabled = ((ICutColorDefinition)_channel.ColorDefinition).CutEnabled;
        }

        #region Getters and Setters

        /// <summary>
        /// Gets the display name for the color of the channel.
        /// </summary>
        /// <value>The display name.</value>
        public override string ColorDisplayName
        {
            get
            {
                string cutDesc = ((ICutColorDefinition)_channel.ColorDefinition).CutDescription;
                // The stored cut description is parsed by the cutting options' descriptor, and the
                // label shown is the name of the blade it selects.
                return Blades.GetStringForBlade(_cuttingChannelOptions.CuttingDescriptor.CreateSettings(cutDesc).CurrentBlade);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IChannelTableItem"/> is enabled or disabled.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public override bool Enable
        {
            // Writes the cut flag, not the channel's Enabled flag, so the channel's EnabledChanged
            // is never touched by this row.
            set
            {
                ((ICutColorDefinition)_channel.ColorDefinition).CutEnabled = value;
                _cutEnabled = value;
                // Marks the row dirty with the same flag the base class sets for its changes.
                _isChannelChanged = true;
            }
            get
            {
                // Returns the cached value, so a change made directly on the definition elsewhere
                // is not seen here.
                return _cutEnabled;
            }
        }

        #endregion Getters and Setters

        #region Methods

        /// <summary>
        /// A cut channel has no gradation curve to show.
        /// </summary>
        public override bool DisplayGradation
        {
            get 
            {
                return false;
            }
        }       

        #endregion Methods
    }
}
