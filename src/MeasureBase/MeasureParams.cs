using System;
using System.IO;
using System.Xml;


namespace MeasureBase
{
	/// <summary>
	/// Parameterklasse.
	/// Kapselt die Aufrufparameter der OEM-Messung, d.h. auch Einstellungen
	/// für den Messkopf (X-Rite DTP41, Monitormessung), wie Beleuchtung, Blickwinkel und UV-Filter. 
	/// Vorsicht! Messköpfe erlauben i.d.R. im Spektralmodus nur das Kombination aus Angle und Light von:
	/// ParamA(Angle=2, Light=A); ParamB(Angle=10, Light=A)ParamC(Angle=10, Light=C); ParamD(Angle=10, Light=D65)
	/// </summary>
	public abstract class MeasureParams
	{
		/// <summary>
		/// Defaults apply until LoadXML or LoadPEParams sets them.
		/// </summary>
		public string sLight = "D50";
		public string sAngle = "2";
		public string sFilter = "none";
		public string sBacking = "white";
		public string sTemplate = "";
		public string sCaption = "";

		/// <summary>
		/// Liefert den Commando-String für die X-RITE Messköpfe.
		/// </summary>
		/// <returns>Commando-String im X-RITE-Messkopf-Command-Syntax.</returns>
		public abstract string GetCFCommand();

		public MeasureParams()
		{
		}
		/// <summary>
		/// XML-Serialisierung der Scanparameter-Klasse.
		/// </summary>
		/// <returns>Serialisiertes XML der Code-Parameter.</returns>
		public virtual string GetXML()
		{
			// A StringWriter makes the declaration state utf-16.
			StringWriter  strOut = new StringWriter ();
			XmlTextWriter myDoc  = new XmlTextWriter( strOut );

			// Erzeuge Root-Element
			myDoc.WriteStartDocument();
			myDoc.WriteStartElement( "SpectroMeasurementParams" );

			// Erzeuge die weiteren Elemente...
			myDoc.WriteElementString( "Light",  sLight );
			myDoc.WriteElementString( "Angle",  sAngle );
			myDoc.WriteElementString( "Filter", sFilter );
			myDoc.WriteElementString( "Backing",sBacking);
			myDoc.WriteElementString( "Template",sTemplate);
			myDoc.WriteElementString( "Caption",sCaption);


			// Close flushes the writer, and strOut is read only after that.
			myDoc.WriteEndElement();
			myDoc.WriteEndDocument();
			// Vermeide InvalidOperationEx: Schließe die XML-Datei...
			myDoc.Close();

			return strOut.ToString();
		}

		/// <summary>
		/// Importiert XML in die Objektproperties, also das Gegenteil von GetXML().
		/// </summary>
		/// <param name="sParamsXML">XML-representation der Parameter</param>
		/// <returns>true, wenn der XML-String gelesen werden konnte</returns>
		public virtual bool LoadXML( string sParamsXML )
		{
			StringReader strIn = new StringReader( sParamsXML );
			XmlTextReader myDoc = new XmlTextReader( strIn );
			// DTDs are rejected and no external resources are resolved.
			myDoc.DtdProcessing = DtdProcessing.Prohibit;
			myDoc.XmlResolver = null;
			// Elements must come in exactly the order GetXML writes them. A missing or reordered
			// element throws XmlException, so failures never return false.
			myDoc.ReadStartElement( "SpectroMeasurementParams" );
			sLight =  myDoc.ReadElementString( "Light" );
			sAngle =  myDoc.ReadElementString( "Angle" );
			sFilter = myDoc.ReadElementString( "Filter" );
			sBacking = myDoc.ReadElementString( "Backing" );
			sTemplate = myDoc.ReadElementString( "Template" );
			sCaption = myDoc.ReadElementString( "Caption" );

			// Vermeide InvalidOperationEx: Schließe die XML-Datei...
			myDoc.Close();
			return true;
		}
		/// <summary>
		/// Funktion setzt das Parameterobjekt anhand der SpectroPlugin-Params.
		/// </summary>
		/// <param name="nLight">Ausgewählte Lichtart-Nummer</param>
		/// <param name="nAngle">Ausgewählter Beobachter-Nummer</param>
		/// <param name="nFilter">Ausgewähltem UV-Filter-Nummer</param>
		/// <param name="sTemplate">Selektierte Patchvorlage</param>
		/// <param name="sCaption">Beschriftung der Messung</param>
		/// <returns></returns>
		public virtual bool LoadPEParams( ushort nLight, ushort nAngle, ushort nFilter, string sTemplate, string sCaption)
		{
			// These fields are set before the switches, so an invalid index throws only after this
			// object has already been partly updated.
			this.sTemplate = sTemplate;
			this.sCaption = sCaption;
			this.sBacking = "white";
			// Standard-Parameter für das Plugin
			switch( nLight )
			{
				// Indices 0 to 3 map to D65, D50, A and C, and anything else throws.
				case 0: this.sLight = "D65"; break;
				case 1: this.sLight = "D50"; break;
				case 2: this.sLight = "A"; break;
				case 3: this.sLight = "C"; break;
				default: throw new ArgumentException();
			}
			switch( nAngle )
			{
				case 0: this.sAngle = "2"; break;
				case 1: this.sAngle = "10"; break;
				default: throw new ArgumentException();
			}
			switch( nFilter )
			{
				case 0: this.sFilter = "none"; break;
				case 1: this.sFilter = "UVCut"; break;
				default: throw new ArgumentException();
			}
			return true;
		}
	}
}
