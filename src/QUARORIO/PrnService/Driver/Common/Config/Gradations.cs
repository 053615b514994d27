/*
 * Turns a list of gradation channels into XML for the raster engine. Each channel becomes one
 * Color element holding the Y row count, the X axis values, each row of Y values and the list-wide
 * dot size count. Only the content of the RasterGradation root is returned, so the result is a run
 * of Color elements that XmlComposer can place under its own root.
 */
using System;
using System.Xml;
using System.Globalization;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Common.Config
{
        public class Gradations : IGradations, IXml
        {
                /// <summary>
                /// Y of each channel is read as a jagged array whose rows each hold at least
                /// X.Length values.
                /// </summary>
                protected IGradationList _channels;
						
                #region IGradations Members

                public Gradations(IGradationList channels)
                { 
                    _channels = channels;
                }

                public virtual string ToXml()
                {
                        XmlDocument doc = new XmlDocument();
                        XmlElement root = (XmlElement)doc.CreateElement("RasterGradation");
                        doc.AppendChild(root);
         
                        for (int i = 0; i < _channels.Count; i++)
                        {
                            Common.Gradations.Channel channel = _channels[i];

                            // Number of Y rows; it is written as Spawn and sets how many X-Axis
                            // and Gradation elements follow.
                            int gradationRowCount = channel.Y.GetLength(0); 

                            XmlNode colorInfo = root.AppendChild(doc.CreateElement("Color"));
                            
                            SetValue(colorInfo.AppendChild(doc.CreateElement("Spawn")), gradationRowCount);
                            
                            // The same X values are written once per row, so with X = {0, 50, 100}
                            // and two Y rows the Color element holds two identical X-Axis elements
                            // of three Items each.
                            for (int j = 0; j < gradationRowCount; j++)
                            {
                                XmlNode xAxisInfo = colorInfo.AppendChild(doc.CreateElement("X-Axis"));
                                
                                for (int k = 0; k < channel.X.Length; k++)
                                {
                                    SetValue(xAxisInfo.AppendChild(doc.CreateElement("Items")).AppendChild(doc.CreateElement("Value")), channel.X[k]);
                                }
                                
                            }
                            
                            for (int j = 0; j < gradationRowCount; j++)
                            {
                                XmlNode gradationInfo = colorInfo.AppendChild(doc.CreateElement("Gradation"));
                                
                                for (int k = 0; k < channel.X.Length; k++)
                                {
                                    SetValue(gradationInfo.AppendChild(doc.CreateElement("Items")).AppendChild(doc.CreateElement("Value")), channel.Y[j][k]);
                                }
                                
                            }
							
                            // DotSizes belongs to the whole list, so every Color element gets the
                            // same count.
                            SetValue(colorInfo.AppendChild(doc.CreateElement("Raster_Channel_Info")).AppendChild(doc.CreateElement("Number_Of_Dot_Sizes")), _channels.DotSizes);
                        }
                        
                        return doc.DocumentElement.InnerXml;
                }
                #endregion

                /// <summary>
                /// InvariantCulture keeps a decimal point whatever the machine locale, so 0.5 is
                /// written as "0.5" rather than "0,5".
                /// </summary>
                protected void SetValue<T>(System.Xml.XmlNode element, T value) 
                {
                        element.InnerText = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
        }
}
