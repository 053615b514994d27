/*
 * Alternative gradation XML for channels laid out by ink and dot size. For each channel it writes
 * a Color element with the ink and dot size counts, the Axis2 weights, an optional CurveYield
 * block and a single Section at Axis2Position 0. That Section holds one Curve per ink and dot
 * size, each pairing the full X axis with one row of Y. Yield entries and Y rows are both read ink
 * by ink, so a channel needs NumberOfInks times NumberOfDotSizes of each. As in the base class,
 * only the root's inner XML is returned.
 */
using QUARORIO.PrnService.Driver.Api;
using System.Xml;

namespace QUARORIO.PrnService.Driver.Common.Config
{
    public class Gradations2D : Gradations
    {
        public Gradations2D(IGradationList channels) : base(channels) 
        {
            
        }
        
    	public override string ToXml()
    	{
        	XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.CreateElement("RasterGradation");
            doc.AppendChild(root);
    		
            for (int i = 0; i < _channels.Count; i++)
            {
                Common.Gradations.Channel channel = _channels[i];

        		XmlNode colorInfo = root.AppendChild(doc.CreateElement("Color"));
				
            	// Unlike the base class, both counts come from the channel itself and values are
            	// not wrapped in Items elements.
            	SetValue(colorInfo.AppendChild(doc.CreateElement("Number_Of_Inks")), channel.NumberOfInks);
	            SetValue(colorInfo.AppendChild(doc.CreateElement("Number_Of_Dot_Sizes")), channel.NumberOfDotSizes);            
	            /* Print axis 2 items */
	            XmlNode axis2 = colorInfo.AppendChild(doc.CreateElement("Axis2"));
	            
	            foreach (double weight in channel.Axis2Weights)
	            {
	            	SetValue(axis2.AppendChild(doc.CreateElement("Weight")), weight);
	            }
	            
	            /* Print yield items */
	            if (channel.Yield.Length > 0)
                {
                    // Reached only when Yield has entries; an empty Yield leaves the whole
                    // CurveYield block out.
                    XmlNode curveYieldEmitter = colorInfo.AppendChild(doc.CreateElement("CurveYield"));
                    
                    // The index runs ink by ink: with 2 inks and 3 dot sizes, ink 0 takes Yield[0]
                    // to Yield[2] and ink 1 takes Yield[3] to Yield[5].
                    int yieldIndex = 0;
                    for (int inkIndex = 0; inkIndex < channel.NumberOfInks; inkIndex++)
                    {
                        XmlNode ink = curveYieldEmitter.AppendChild(doc.CreateElement("Ink"));

                        for (int curveIndex = 0; curveIndex < channel.NumberOfDotSizes; curveIndex++)
                        {
                            XmlNode curve = ink.AppendChild(doc.CreateElement("Curve"));

							SetValue(curve.AppendChild(doc.CreateElement("Yield")), channel.Yield[yieldIndex]);

                            yieldIndex++;
                        }
                    }
                }
	            
	            /* 2 dimensional data is written as one section */
                int gradationLine = 0; 
                XmlNode section = colorInfo.AppendChild(doc.CreateElement("Section"));
                SetValue(section.AppendChild(doc.CreateElement("Axis2Position")), 0);
                
	            // gradationLine starts at 0 for each channel and advances once per curve across
	            // all inks, so with 3 dot sizes ink 1 reads Y rows 3 to 5.
	            for (int inkIndex = 0; inkIndex < channel.NumberOfInks; inkIndex++) 
	            {
	                XmlNode forInk = section.AppendChild(doc.CreateElement("Ink"));
					
					// Emitter_Channel_Index is written only when the channel has one.
					if(channel.EmitterChannelIndex.HasValue)
					    SetValue(forInk.AppendChild(doc.CreateElement("Emitter_Channel_Index")), channel.EmitterChannelIndex.Value);
					
	                for (int curveIndex = 0; curveIndex < channel.NumberOfDotSizes; curveIndex++) 
	                {
	                    // The Curve element is built detached and attached to the ink only once
	                    // Axis1 and Gradation are in it.
	                    XmlNode forCurve  = doc.CreateElement("Curve");
	                    
	                    /* Build axis1 */
	                    XmlNode axis1 = doc.CreateElement("Axis1");
	                    for (int j = 0; j < channel.X.Length; j++) 
	                    {
                            SetValue(axis1.AppendChild(doc.CreateElement("Value")), channel.X[j]);
	                    }
	                    /* Bind axis1 to curve element */
	                    forCurve.AppendChild(axis1);
	                    
	                    /* Build Gradation */
	                    XmlNode gradation = doc.CreateElement("Gradation");
	                    for (int j = 0; j < channel.X.Length; j++)
	                    {
                            SetValue(gradation.AppendChild(doc.CreateElement("Value")), channel.Y[gradationLine][j]);
	                    }
	                    
	                    /* Finish */
	                    forCurve.AppendChild(gradation);
	                    forInk.AppendChild(forCurve);
	                    
	                    gradationLine++;
	                } 
	            }
            }
            
            return doc.DocumentElement.InnerXml;
          }
        }
    }
