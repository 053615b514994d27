using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace MeasureBase
{
	/// <summary>
	/// Zuständig für das Einlesen der Spektralphotometervorlage.
	/// </summary>
	public class QUARORIOTemplateReaderBase
	{
		/// <summary>
		/// contains all rows found while parsing the template-file (Y-values)
		/// </summary>
		private SortedList		_rowList	= new SortedList();
		/// <summary>
		/// contains all columns ids found while parsing the template-file (column ids)
		/// </summary>
		private SortedList		_colList	= new SortedList();
		/// <summary>
		/// contains all color-patches found while parsing the template-file
		/// </summary>
		private ArrayList 		_patchList	= new ArrayList();

		/// <summary>
		/// contains template-file-properties such as refpointTopLeft
		/// </summary>
		private Hashtable 		_chartProperties	
			= new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());

		/// <summary>
		/// clientside point-format provider
		/// </summary>
		private NumberFormatInfo _formatProvider;
		
		/// <summary>
		/// for localized messages
		/// </summary>
		private ResourceManager	 _resMgrTplReaderBase;
		
		protected bool _isInit;

		/// <summary>
		/// current line number for logging
		/// </summary>
		private int _lineNo;

		/// <summary>
		/// name of template-file
		/// </summary>
		private string _templateFileName;
        

		/// <summary>
		/// initializes internal values such as a string formatter
		/// </summary>
		public QUARORIOTemplateReaderBase()
		{

			_resMgrTplReaderBase = new ResourceManager(typeof(QUARORIOTemplateReaderBase));

			// A fixed "." decimal separator parses "1254.61" the same way under any user culture.
			_formatProvider	= new NumberFormatInfo();
			_formatProvider.NumberDecimalSeparator	= ".";
			_formatProvider.NumberGroupSeparator = ",";
		}

		/// <summary>
		/// Returns all values yielded by a given key (i.e. key "RefPointTopLeft" might yield {"113","234"})
		/// </summary>
		/// <returns>a list of values corresponding to the key</returns>
		public IList GetTokenArray( string key )
		{
			return GetTokens( key );
		}

		/// <summary>
		/// Returns the yielded values for a given key - representing the first value only.
		/// </summary>
		/// <returns>the first value of the values corresponding to a given key</returns>
		public string GetStringProperty( string key )
		{
			// A missing key gives an empty string, and only the first value is returned.
			IList values = GetTokens( key );
			if( values == null )
				return string.Empty;
			return values[ 0 ] as string;
		}

		/// <summary>
		/// Returns the first value for a given key converted to type Int32
		/// </summary>
		/// <returns>the first value of the values corresponding to a given key as Int32</returns>
		public int GetInt32Property( string key )
		{
			IList values = GetTokens( key );
			if( values == null )
				return 0;
			// A missing key gives 0, while a malformed value throws FormatException.
			return Convert.ToInt32( values[ 0 ], _formatProvider );
		}

		/// <summary>
		/// Returns the first value for a given key converted to type Double
		/// </summary>
		/// <returns>the first value of the values corresponding to a given key as Double</returns>
		public double GetDoubleProperty( string key )
		{
			IList values = GetTokens( key );
			if( values == null )
				return 0.0;
			return Convert.ToDouble( values[ 0 ], _formatProvider );
		}

		/// <summary>
		/// Parses the spectrometer template-file and reads all key/value pairs such as "refpointTopLeft:"
		/// and corresponding values as well as colorpatches matching the following syntax:
		/// field: 70 71 1254.61 756.6 1.38 1.39
		/// Lines starting with % should be commented lines and will be ignored by the parser
		/// </summary>
		/// <param name="templateFileName">fully qualified path and name of the .ref file</param>
		/// <returns>true if the file could be read and parsed successfully</returns>
		public bool Parse( string templateFileName )
		{
			_templateFileName = templateFileName;

			// Parse never clears earlier results, so a reused reader needs ResetProperties first,
			// as HasPart does.
			if ( !File.Exists( templateFileName ) )
				return false;

			_lineNo = 0;

			string line;
			
			using( StreamReader reader = new StreamReader( templateFileName ) )
			{
				while( ( line = reader.ReadLine() ) != null )
				{
					_lineNo++;

					// Trimming lets indented lines still match the "%" and "field:" prefixes.
					line = line.Trim();

					if( line.Length == 0 )
						continue;
				
					// ignore comment lines
					if ( IsToken( line, "%" ) )
					{
						// A derived reader can reject a comment line and abort the whole parse.
						if ( !ParseComment( line ) )
							return false;
						else
							continue;
					}

					// handle patch-lines
					if ( IsToken( line, "field:" ) )
					{
						// display line number if something is wrong
						if ( !ParseField( line ) )
							return false;
						else
							continue;
					}

					// read all other properties
					IList tokens = Tokinize( line );

					// A key with no values is never stored, so it reads as absent later.
					if( tokens == null || tokens.Count < 2 )
						continue;

					// copy the key itself
					string key = tokens[ 0 ] as string; 
					
					if( key == null )
						continue;
					
					// add the value to the hashtable
					tokens.RemoveAt( 0 );

					// The first occurrence of a key wins, even if a later duplicate carries
					// different values.
					try
					{
						_chartProperties.Add( key, tokens );
					}
					catch( ArgumentException )
					{
						// the template-file might contain key/value-pairs
						// twice, like this:
						// refpointTopLeft:	135.2	292.9
						// refpointTopLeft:	135.2	292.9
						// we simply ignore this to avoid exceptions
					}
				}
			}
			return true;
		}
		public void ResetProperties()
		{
			_templateFileName = string.Empty;
			_chartProperties.Clear();
			_rowList.Clear();
			_colList.Clear();
			_patchList.Clear();
		}

		/// <summary>
		/// Compares a given string with a line from the instance's template-file. 
		/// </summary>
		/// <param name="line">the line read from the spot file (but commented lines are skipped in Parse())</param>
		/// <param name="token">a token string, can be one of KeyField, KeyString, KeyChartSize among others</param>
		/// <returns></returns>
		protected virtual bool IsToken( string line, string token )
		{
			// The colon in "field:" keeps "fieldSize:" lines from being taken as patch lines.
			line = line.ToLower();
			token = token.ToLower();
			return line.StartsWith( token );
		}
				
		/// <summary>
		/// Compares a given string with a line from the instance's template-file. A comment line is not
		/// relevant to user calculations and therefore ignored.
		/// </summary>
		/// <param name="line">the line read from the spot file  (but commented lines are skipped in Parse())</param>
		/// <returns></returns>
		protected virtual bool ParseComment( string line )
		{
			return true;
		}

		/// <summary>
		/// Parse a line representing a color patch.
		/// </summary>
		/// <param name="line">a complete line from the .ref-file (i.e. "field: 70 71 1254.61 756.6 1.38 1.39")</param>
		/// <returns></returns>
		protected virtual bool ParseField( string line )
		{
			IList l = Tokinize( line );
			// A patch line needs exactly 7 tokens: keyword, column, row, X, Y, deltaX, deltaY. On
			// a bad line, Yes skips the line and goes on, and No aborts.
			if( l.Count != 7 )
				return DisplayBadLineWarning( line );

			// A non-numeric value throws FormatException out of Parse.
			double Col		= Convert.ToDouble( l[ 1 ], _formatProvider );
			double Row		= Convert.ToDouble( l[ 2 ], _formatProvider );
			double X		= Convert.ToDouble( l[ 3 ], _formatProvider );
			double Y		= Convert.ToDouble( l[ 4 ], _formatProvider );
			double deltaX	= Convert.ToDouble( l[ 5 ], _formatProvider );
			double deltaY	= Convert.ToDouble( l[ 6 ], _formatProvider );
			
			//store in a list of color patches
			_patchList.Add(new Patch(X, Y, deltaX, deltaY, Col, Row));
			
			// all column-ids are checked against the list and added if unknown
			if( !_colList.Contains( Col ) )
				_colList.Add( Col, null );

			// all row-ids are checked against the list and added if unknown
			if( !_rowList.Contains( Row ) )
				_rowList.Add( Row, null );
			
			return true;
		}

		/// <summary>
		/// helper for obtaining values represented by keys set in the internal hashtable. 
		/// </summary>
		/// <returns>a list of values for the given key, if any available, null if not.</returns>
		IList GetTokens( string key )
		{
			// Returns null for a missing key or an empty value list, and every getter treats null
			// as absent.
			if( !_chartProperties.ContainsKey( key ) )
				return null;
			
			IList values = _chartProperties[ key ] as IList;
			ICollection coll = _chartProperties[ key ] as ICollection;

			if( values == null || coll == null || coll.Count < 1)
				return null;
		
			return values;
		}

		/// <summary>
		/// splits a line at whitespace
		/// </summary>
		/// <param name="line">a line read from the chart template-file</param>
		/// <returns>a list of values represented by the line</returns>
		IList Tokinize( string line )
		{
			ArrayList tokens = new ArrayList();

			// Split() with no arguments splits on any whitespace, including tabs. Empty pieces
			// from repeated separators are dropped below.
			String[] tokinized = line.Split();

			foreach( string token in tokinized )
			{
				string trimmed = token.Trim();
				if( trimmed != String.Empty )
					tokens.Add( trimmed );
			}
			return tokens;
		}

		/// <summary>
		/// Obtain first token from a given line.
		/// </summary>
		/// <param name="key">the key/value pair connected to a given key will be split and obtained</param>
		/// <returns>the first value or default 0</returns>
		double GetRefX( string key )
		{
			IList tokens = GetTokenArray( key );
			if( tokens == null )
				return 0.0;
			try
			{
				return Convert.ToDouble( tokens[ 0 ], _formatProvider );
			}
			catch( System.ArgumentOutOfRangeException )
			{
				return 0.0;
			}

		}
		/// <summary>
		/// Obtain second token from a given line.
		/// </summary>
		/// <param name="key">the key/value pair connected to a given key will be split and obtained</param>
		/// <returns>the second value or default 0</returns>		
		double GetRefY( string key )
		{
			IList tokens = GetTokenArray( key );
			if( tokens == null )
				return 0.0;
			try
			{
				return Convert.ToDouble( tokens[ 1 ], _formatProvider );
			}
			catch (System.ArgumentOutOfRangeException )
			{
				return 0.0;
			}

		}

		/// <summary>
		/// Common helper for displaying an warning
		/// </summary>
		/// <param name="line">a complete line from the file to display</param>
		protected bool DisplayBadLineWarning( string line)
		{
			// The message names the line number and the text of the line. The result is true only
			// for Yes.
			string msg		= string.Format( 
				_resMgrTplReaderBase.GetString("QUARORIOTemplateReader.TplLineError")
				,_lineNo, line);
			string caption	= _resMgrTplReaderBase.GetString("QUARORIOTemplateReader.Caption");

			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			MessageBoxIcon symbol = MessageBoxIcon.Question;
			DialogResult res=MessageBox.Show( msg, caption, buttons, symbol );

                        return res == DialogResult.Yes;
		}
		////////////////////////////////////
		///////////// Properties ///////////
		////////////////////////////////////
		public int NoOfRows 
		{ 
			get
			{
				// This is the count of distinct row ids, not of patch lines.
				return _rowList.Count;
			}
		}
		public int NoOfColumns
		{ 
			get
			{
				return _colList.Count;
			}
		}

		public SortedList RowList { get { return _rowList; } }
		public SortedList ColList { get { return _colList; } }
		public ArrayList PatchList { get { return _patchList; } }

		public double RefTopLeftX
		{
			get
			{
				// The lookup ignores case, so this literal finds the same entry as
				// KeyRefpointTopLeft.
				return GetRefX("refpointTopLeft:");
			}
		}
		public double RefTopLeftY
		{
			get
			{
				// If this value is missing or 0, it is derived from the bar distances. For
				// example, 10 + 6/2 + 4 = 17.
				double dTopLeftToUpperBarEdge = GetRefY(QUARORIOTemplateKeys.KeyRefpointTopLeft);
				if( dTopLeftToUpperBarEdge != 0 )
					return dTopLeftToUpperBarEdge;

				// calculate from other values provided by the FOGRA/ECI templates
				double dUpperBarSize		 = GetRefX(QUARORIOTemplateKeys.KeyDistancePaperEdgeToBar);
				double dBarSizeY			 = GetRefX(QUARORIOTemplateKeys.KeyBarSizeY);
				double dDistanceBarToFirstRow= GetRefX(QUARORIOTemplateKeys.KeyDistBarToFirstLine);

				if ( dUpperBarSize > 0 && dBarSizeY != 0 && dDistanceBarToFirstRow != 0 )
					return dUpperBarSize + dBarSizeY/2 + dDistanceBarToFirstRow;

				return 0;
			}
		}
		public double RefTopRightX
		{
			get
			{
				return GetRefX("refpointTopRight:");
			}
		}
		public double RefTopRightY
		{
			get
			{
				return GetRefY("refpointTopRight:");
			}
		}
		public double RefBottomLeftX
		{
			get
			{
				return GetRefX("refpointBottomLeft:");
			}
		}
		public double RefBottomLeftY
		{
			get
			{
				return GetRefY("refpointBottomLeft:");
			}
		}
		public double RefBottomRightX
		{
			get
			{
				return GetRefX("refpointBottomRight:");
			}
		}
		public double RefBottomRightY
		{
			get
			{
				return GetRefY("refpointBottomRight:");
			}
		}
		public double PatchSizeX
		{
			get
			{
				return GetRefX("fieldSize:");
			}
		}
		public double PatchSizeY
		{
			get
			{
				return GetRefY("fieldSize:");
			}
		}
		public double PatchGap
		{
			get
			{
				return GetRefX("patchGap:");
			}
		}
		public double Width
		{
			get
			{
				// For example, 10 columns of size 6 with gap 0.5 give 65. Height includes no gap.
				return NoOfColumns * (PatchSizeX+PatchGap);
			}
		}
		public double Height
		{
			get
			{
				return  NoOfRows * PatchSizeY;
			}
		}

		public int MultipleParts
		{
			get
			{
				// A missing key means a single-part chart.
				if (GetTokens(QUARORIOTemplateKeys.KeyMultipleParts) == null)
					return 1;
				return GetInt32Property(QUARORIOTemplateKeys.KeyMultipleParts);
			}
		}

		public int PartNo
		{
			get
			{
				if (GetTokens(QUARORIOTemplateKeys.KeyPartNo) == null)
					return 1;
				return GetInt32Property(QUARORIOTemplateKeys.KeyPartNo);
			}
		}

		public string NextPart
		{
			get
			{
				try
				{
					// Resolved relative to the template's directory. Null if the key or the
					// directory is missing, or if path handling throws.
					string fileName = GetStringProperty(QUARORIOTemplateKeys.KeyNextPartFileName);
					string directory = Path.GetDirectoryName(_templateFileName);
					if(string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(directory))
						return null;
					return Path.Combine(directory,fileName);
				}
				catch
				{
					return null;
				}
			}
		}

		public string PrevPart
		{
			get
			{
				try
				{
					string fileName = GetStringProperty(QUARORIOTemplateKeys.KeyPrevPartFileName);
					string directory = Path.GetDirectoryName(_templateFileName);
					if(string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(directory))
						return null;
					return Path.Combine(directory,fileName);
				}
				catch
				{
					return null;
				}
			}
		}
	}
}
