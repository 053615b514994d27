/*
 * Holds the keyword strings that begin lines in template files. The template reader takes the
 * first whitespace-separated token of a line as the key and looks keys up case-insensitively.
 */
using System.Resources;
using System.Windows.Forms;

namespace MeasureBase
{
	/// <summary>
	/// Contains all keyword-strings used in template-files.
	/// </summary>
	public class QUARORIOTemplateKeys
	{
		/// <summary>
		/// A key ending in a colon matches a token written with the colon, as in "refpointTopLeft:
		/// 135.2 292.9". Its values are the remaining tokens.
		/// </summary>
		public const string KeyRefpointTopLeft =		"refpointTopLeft:"		;
		public const string KeyRefpointTopRight	=		"refpointTopRight:"		;
		public const string KeyRefpointBottomLeft =		"refpointBottomLeft:"	;
		public const string KeyRefpointBottomRight =	"refpointBottomRight:"	;
		public const string KeyPatchSize =				"patchSize:"			;
		public const string KeyFieldSize =				"fieldSize:"			;
		/// <summary>
		/// These keys link the files of a multi-part template. MultipleParts and PartNo default to
		/// 1 when absent, and file names are resolved against the template's directory.
		/// </summary>
		public const string KeyMultipleParts =			"MultipleParts:"		;
		public const string KeyPartNo =					"PartNo:"				;
		public const string KeyNextPartFileName  =		"NextPartFileName:"		;
		public const string KeyPrevPartFileName  =		"PrevPartFileName:"		;
		public const string KeyPatchGap = 				"patchGap:"				;
		public const string KeyTemplateID = 			"TemplateID:"			;
		public const string KeyVersion = 				"version:"				;
		public const string KeyString =					"strip:"				;
		/// <summary>
		/// These five keys have no colon, so they match only a first token written without one.
		/// </summary>
		public const string KeyChartSize =				"chartSize"				;
		public const string KeyUpperBarSize =			"UpperBarSize"			;
		public const string KeyLowerBarSize	=			"LowerBarSize"			;
		public const string KeyDataOffset =				"DataOffset"			;
		public const string KeyCSVName =				"CSVname"				;
		public const string KeyMargins =				"Margins:"				;
		public const string KeyGridPosition	=			"GridPosition:"			;
		public const string KeyAlignment =				"Alignment:"			;
		public const string KeyBarSizeX =				"BarSizeX:"				;
		public const string KeyBarSizeY =				"BarSizeY:"				;
		public const string KeyDistBarToFirstLine =		"DistBarToFirstLine:"	;
		public const string KeyMarkersDistance =		"MarkersDistance:"		;
		public const string KeyMarkerPatchDistance =	"MarkerPatchDistance:"	;
		public const string KeyDistancePaperEdgeToBar =	"DistancePaperEdgeToBar:";
	}
}
