/*
 * Reads a colour profile given as an XML string, pairs each fulcrum's CMYK ink values with its
 * measured L, a and b, then loads a template XML file and writes those Lab values into each patch
 * whose C, M, Y and K match a fulcrum exactly. The edited template is passed as text, with the
 * output location, to Module1.UpdateChecksumAndSaveManaged, and that call's result is returned.
 * ProcessingException carries messages from managed errors or from an unmanaged exception pointer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime;
using System.Runtime.InteropServices;

using QUARORIO.Snippets;

namespace PCstandard
{
	public class ProcessingException: ApplicationException
	{
		public ProcessingException(string message, Exception innerManaged)
			: base(message, innerManaged)
		{
		}

		/// <summary>
		/// The suffix is appended after the text built from the unmanaged exception.
		/// </summary>
		public unsafe ProcessingException(UnmanagedException* inner, string suffix)
			: base(new string(Module1.wc(inner)) + suffix)
		{ GC.KeepAlive(this); }

		public unsafe ProcessingException(UnmanagedException* inner)
			: base(new string(Module1.wc(inner)))
		{ GC.KeepAlive(this); }

		public ProcessingException(string message)
			: base(message)
		{
		}

		public ProcessingException()
		{
		}
	}

	public class PCstandardCreatorManaged: IDisposable
	{
		public PCstandardCreatorManaged()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool CreateMXCPcStandard(string inputProfile, string inputTemplate, string outputLocation)
		{
			return false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public bool CreateXmlPcStandard(string inputProfile, string inputTemplate, string outputLocation)
		{
			XmlDocument input = new XmlDocument();
			// With no resolver, external resources referenced by the profile are not fetched.
			input.XmlResolver = null;
			input.LoadXml(inputProfile);	

			XmlElement profileEl = input.DocumentElement;

			/////Create a hash set of inks and their values

			string xPathFulcrum = "//ProfileInfo/ICC/ICCInputColors/Color/Fulcrums/Fulcrum";

			//use the ICCInputColors node which has a list of all CMYK colors
			XmlNodeList fulcrumList = profileEl.SelectNodes(xPathFulcrum);

			// Array keys compare by reference, so Add never rejects a repeated CMYK and content
			// lookups cannot use hashing; the template loop scans the keys instead.
			Dictionary<Double[], Double[]> simpleHash = new Dictionary<Double[], Double[]>();

			foreach (XmlNode fulcrumN in fulcrumList)
			{
				// Inks not listed stay 0, so a fulcrum naming only Cyan at 50 gives {50,0,0,0};
				// other spot colour names are ignored.
				Double[] cmyk = new Double[4];

				foreach (XmlNode valN in fulcrumN.SelectNodes("ColorValues/ColorVal"))
				{
					if (valN.SelectSingleNode("SpotcolorName").InnerText == "Cyan")
					{
						cmyk[0] = XmlConvert.ToDouble(valN.SelectSingleNode("value").InnerText);
						continue;
					}
					if (valN.SelectSingleNode("SpotcolorName").InnerText == "Magenta")
					{
						cmyk[1] = XmlConvert.ToDouble(valN.SelectSingleNode("value").InnerText);
						continue;
					}
					if (valN.SelectSingleNode("SpotcolorName").InnerText == "Yellow")
					{
						cmyk[2] = XmlConvert.ToDouble(valN.SelectSingleNode("value").InnerText);
						continue;
					}
					if (valN.SelectSingleNode("SpotcolorName").InnerText == "Black")
					{
						cmyk[3] = XmlConvert.ToDouble(valN.SelectSingleNode("value").InnerText);
						continue;
					}
				}

				Double[] lab = new Double[3];
				// A missing L, a or b node throws NullReferenceException, and a malformed number
				// throws FormatException.
				lab[0] = XmlConvert.ToDouble(fulcrumN.SelectSingleNode("L").InnerText);
				lab[1] = XmlConvert.ToDouble(fulcrumN.SelectSingleNode("a").InnerText);
				lab[2] = XmlConvert.ToDouble(fulcrumN.SelectSingleNode("b").InnerText);

				simpleHash.Add(cmyk, lab);
			}

			/////Iterate through the output template and replace Lab values

			XmlDocument output = new XmlDocument();
			output.XmlResolver = null;
			// Unlike the profile, the template is read from a path or URI, not from a string.
			output.Load(inputTemplate);

			XmlElement templateRoot = output.DocumentElement;

			string xPathPatch = "//Standard/Patch";

			
			foreach (XmlNode patchN in templateRoot.SelectNodes(xPathPatch))
			{
				Double[] cmykT = new Double[4];
				cmykT[0] = XmlConvert.ToDouble(patchN.SelectSingleNode("Ink/C").InnerText);
				cmykT[1] = XmlConvert.ToDouble(patchN.SelectSingleNode("Ink/M").InnerText);
				cmykT[2] = XmlConvert.ToDouble(patchN.SelectSingleNode("Ink/Y").InnerText);
				cmykT[3] = XmlConvert.ToDouble(patchN.SelectSingleNode("Ink/K").InnerText);

				foreach (Double[] cmyk in simpleHash.Keys)
				{
					// Matching uses exact double equality. The first matching key wins, and a
					// patch with no match keeps its existing Lab text.
					if (cmyk[0] == cmykT[0] && cmyk[1] == cmykT[1] && cmyk[2] == cmykT[2] && cmyk[3] == cmykT[3])
					{
						patchN.SelectSingleNode("L").InnerText = XmlConvert.ToString(simpleHash[cmyk][0]);
						patchN.SelectSingleNode("a").InnerText = XmlConvert.ToString(simpleHash[cmyk][1]);
						patchN.SelectSingleNode("b").InnerText = XmlConvert.ToString(simpleHash[cmyk][2]);
						
						break;
					}
				}
			}

			// The whole edited document is serialised with OuterXml before it is handed off.
			Boolean returnvar = Module1.UpdateChecksumAndSaveManaged(output.OuterXml, outputLocation, 0);
			GC.KeepAlive(this);
			return returnvar;
		}

		private void Release()
		{ }

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Clean-up ready for garbage-collection, and give back non-memory resources, of managed objects.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalisation after Dispose(true) stops a finaliser from running a second
			// cleanup.
			GC.SuppressFinalize(this);
		}
	}
}
