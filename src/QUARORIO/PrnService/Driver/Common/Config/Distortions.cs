/*
 * Writes the entries of an IDistortionList as an XML fragment rooted at a Distortion element, with
 * one Distort child per entry. The base form writes Position, Range and Factor, and returns null
 * when the list is empty. DistortionsImproved writes Position and Value and returns an empty root
 * element instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.PrnService.Driver.Api;
using System.Globalization;

namespace QUARORIO.PrnService.Driver.Common.Config
{
  public class Distortions: IDistortions, IXml
  {
    protected const string RootElementConstStr = "Distortion";
    protected IDistortionList _loader;

    public Distortions(IDistortionList loader)
    {
      _loader = loader;
    }

    public virtual string ToXml()
    {
      if (_loader.List.Count == 0)
        return null;

      XmlDocument doc = new XmlDocument();

      XmlElement root = doc.CreateElement(RootElementConstStr);

      foreach (double[] value in _loader.List)
      {
        // Stops at the first entry with fewer than two values, so no later entries are written.
        if(value.Length < 2)
          break;
        XmlNode distort = root.AppendChild(doc.CreateElement("Distort"));
        SetValue(distort.AppendChild(doc.CreateElement("Position")), value[0]);
        SetValue(distort.AppendChild(doc.CreateElement("Range")), value[1]);
        SetValue(distort.AppendChild(doc.CreateElement("Factor")), value[2]);
      }
      // The root is never appended to doc, and OuterXml yields the element markup alone, without
      // an XML declaration.
      return root.OuterXml;
    }

    protected void SetValue<T>(XmlNode element, T value)
    {
      // Invariant culture keeps the decimal separator a dot whatever the machine locale is.
      element.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture.NumberFormat);
    }
  }

  public class DistortionsImproved : Distortions
  {
    public DistortionsImproved(IDistortionList loader)
      : base(loader)
    {
    }

    /// <summary>
    /// This override has no empty check, so an empty list gives the bare root element.
    /// </summary>
    public override string ToXml()
    {
      XmlDocument doc = new XmlDocument();

      XmlElement root = doc.CreateElement(RootElementConstStr);

      foreach (double[] value in _loader.List)
      {
        if (value.Length < 2)
          break;
        XmlNode distort = root.AppendChild(doc.CreateElement("Distort"));
        SetValue(distort.AppendChild(doc.CreateElement("Position")), value[0]);
        SetValue(distort.AppendChild(doc.CreateElement("Value")), value[1]);
      }
      return root.OuterXml;
    }
  }

}
