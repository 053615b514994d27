using System;
using System.Xml;
using System.Drawing;
using Size = System.Drawing.Size;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Preview
{
   /// 
   /// <summary>
   /// Class for creation of filter in preview render hierarchy.
   /// </summary>
   /// 
   public class FilterItem
   {
      private int _index;
      private string _name;
      private string _addNode;
      private string _xml;

      ///
      /// <summary>
      /// FilterItem constructor.
      /// </summary>
      /// <param name="index">Unique filter ID.</param>
      /// <param name="name">Filter Name.</param>
      ///
      public FilterItem(int index, string name)
      {
         _index = index;
         _name = name;
         _xml = String.Empty;
         _addNode = String.Empty;

         MakeXml();
      }
      
      ///
      /// <summary>
      /// Read only property for filter ID.
      /// </summary>
      ///
      public int Index
      {
         get { return _index; }
      }

      ///
      /// <summary>
      /// Get or Set property for filter Name.
      /// </summary>
      ///
      public string Name
      {
         get { return _name; }
         set 
         { 
            _name = value; 
            MakeXml(); 
         }
      }

      ///
      /// <summary>
      /// Get or Set property for filter AddNode (XML for Limit box).
      /// </summary>
      ///
      public string AddNode
      {
         get { return _addNode; }
         set 
         {
            _addNode = value;
            MakeXml();
         }
      }

      ///
      /// <summary>
      /// Read only property for filter XML string.
      /// </summary>
      ///
      public string Xml
      {
         get { return _xml; }
      }

      /// <summary>
      /// Rebuilds the cached XML from scratch. It runs whenever the name or AddNode changes, so Xml
      /// always matches the current values.
      /// </summary>
      private void MakeXml()
      {
         QUARORIO.Tools.XML.XmlTextWriterString xtws = new QUARORIO.Tools.XML.XmlTextWriterString();
         xtws.WriteStartDocument();
         
         xtws.WriteStartElement("PreviewFilter");
         
         xtws.WriteStartElement("FilterType");
         xtws.WriteElementString("FilterName", _name);
         xtws.WriteElementString("FilterIndex", _index.ToString());
         xtws.WriteEndElement();
         
         xtws.WriteStartElement("FilterAddNode");
         // AddNode is written raw, without escaping. It must already be well-formed XML, or the
         // result will not be.
         if (!String.IsNullOrEmpty(_addNode)) xtws.WriteRaw(_addNode);
         xtws.WriteEndElement();

         xtws.WriteEndElement();
         
         xtws.WriteEndDocument();
         xtws.Close();

         _xml = xtws.GetXml();
      }
   }
}
