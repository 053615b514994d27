/*
 * Describes one channel table row: a channel with enable and invert flags, its print order as text
 * and as a number, display names, its color definition and gradation channel, images, change
 * flags, and the item lists for its color and gradation combo boxes.
 */
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.SpotColors;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Output;
using QUARORIO.CPTypes;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Interfaces
{
    internal interface IChannelTableItem
	{
		bool Enable { get; set; }
		bool Invert { get; set; }
        string PrintOrder { get; } 
        int PrintOrderInt { get; }
        string ChannelDisplayName { get; }
		string ColorDisplayName { get; }
		IColorDefinitionAdmin ColorDef { get; set; }
		IChannel Channel { get; }
		IChannel Gradation { get; set; }
		Image CalibratedImage { get; }
		Image AlternateColorImage { get; }
		bool IsColorChanged { get; set; }
		bool IsChannelChanged { get; set; }
		IChannel RelatedProfileOrDBChannel { get; set; }
        IList<ColorComboItemModel> ColorComboBoxItems { get; }
        IList<GradationComboItemModel> GradationComboBoxItems { get; }
        bool SortPossibilities { get; set; }
		/// <summary>
		/// Write-only, so callers can set the calibration state here but cannot read it back.
		/// </summary>
		bool? IsCalibrated { set; }
        bool DisplayGradation { get; }
        bool ShowGradationCombo { get; }
        bool DisplayEnable { get; }
    }
}
