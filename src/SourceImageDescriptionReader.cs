/*
 * Builds a SourceImageDescription from an image-information XML string. The public factory methods
 * create an empty description, optionally with a file name, and pass it by ref to a reader
 * instance that fills it in a fixed order: process definition, an optional XMP block that can
 * replace the description object, raw CxF data, spot-color alternate and CxF Lab definitions, then
 * the file-type GUID from the common node. That GUID, the sub file type and the
 * dontRipPhotoshopEPS flag decide which parameters are read next: page size and PDF output
 * parameters, or pixel, resolution and dimension parameters. Both paths end by turning colorInfo
 * nodes into per-channel FileInfo entries, and the page-size path can also reorder the CMYK
 * channels. A false result or an exception that escapes yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using BasicTools.Logging;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using File = System.IO.File;

/// <summary>
/// The reader keeps no fields, so each load works through a fresh instance and all results live in
/// the SourceImageDescription passed by ref.
/// </summary>
public class SourceImageDescriptionReader
{
    #region Public methods
    /// <summary>
    /// Loads the save XML.
    /// </summary>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="dontRipPhotoshopEPS">if set to <c>true</c> [dont rip photoshop EPS].</param>
    /// <returns>SourceImageDescription instance.</returns>
    public static SourceImageDescription CreateImageSourceDescription(string loadXML, bool dontRipPhotoshopEPS)
    {
        // No FileName is assigned here. The pixel-parameter path fills it from the XML, while the
        // special-parameter path works on whatever FileName the new object holds.
        SourceImageDescription imageDescription = new SourceImageDescription();

        // The result is this object or its XMP replacement. It is null when the XML is empty,
        // lacks a common node, or loading throws.
        return CreateImageSourceDescriptionFromXml(ref imageDescription, loadXML, dontRipPhotoshopEPS);
    }

    /// <summary>
    /// Loads the save XML.
    /// </summary>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="filename">The filename.</param>
    /// <param name="dontRipPhotoshopEPS">if set to <c>true</c> [dont rip photoshop EPS].</param>
    /// <returns>SourceImageDescription instance.</returns>
    public static SourceImageDescription CreateImageSourceDescription(string loadXML, string filename, bool dontRipPhotoshopEPS)
    {
        SourceImageDescription imageDescription = new SourceImageDescription();
        // The name must be set before loading. GetSpecialParams checks this path on disk for
        // timestamps and then cuts it down to the bare file name, while GetAdditionalParams
        // overwrites it from fileParams/filename.
        imageDescription.FileName = filename;

        return CreateImageSourceDescriptionFromXml(ref imageDescription, loadXML, dontRipPhotoshopEPS);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Creates the image source description from XML.
    /// </summary>
    /// <param name="imgPropsFromFile">The image source description</param>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="dontRipPhotoshopEPS">
    /// if set to <c>true</c> [dont rip photoshop EPS].
    /// </param>
    /// <returns>
    /// SourceImageDescription instance if result loads from the XML
    /// otherwise null
    /// </returns>
    private static SourceImageDescription CreateImageSourceDescriptionFromXml(
        ref SourceImageDescription imgPropsFromFile, string loadXML, bool dontRipPhotoshopEPS)
    {
        // This check sits outside the try block, so an empty string yields null here while a null
        // string throws to the caller.
        if (loadXML.Length <= 0)
            return null;

        try
        {
            SourceImageDescriptionReader reader = new SourceImageDescriptionReader();
            // The ref argument matters because LoadXmp may swap in an XMP-based description, and
            // that swapped object is what gets returned. A false result from LoadFromXML falls
            // through to null.
            if (reader.LoadFromXML(ref imgPropsFromFile, loadXML, dontRipPhotoshopEPS))
                return imgPropsFromFile;
        }
        catch (Exception ex)
        {
            Logging.Log(ex);
        }

        return null;
    }

    /// <summary>
    /// Loads the cxf color definitions.
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    private void LoadCxFColorDefinitions(SourceImageDescription imgPropsFromFile, XmlDocument doc)
    {
        // The //colorInfo query matches colorInfo elements at any depth, not only those under the
        // root or the page.
        foreach (XmlNode colorInfo in doc.DocumentElement.SelectNodes(@"//colorInfo"))
        {
            // An entry needs a spotcolorName and all three L, a and b children. If two colorInfo
            // nodes share a name, only the first one reached becomes a definition.
            if (IsSpotColor(colorInfo) && IsLabCxFColorDefinitionAvailable(colorInfo) &&
                !IsColorAlreadyDefinedFromCxF(imgPropsFromFile, colorInfo))
            {
                ColorDefinition colorDefinition = AddCxFLabColorDefinition(colorInfo);
                imgPropsFromFile.CxFColorDefinitions.Add(colorDefinition);
            }
        }
    }

    /// <summary>
    /// Loads the alternate.
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    private void LoadAlternateColorspaces(SourceImageDescription imgPropsFromFile, XmlDocument doc)
    {
        // Uses the same document-wide query as LoadCxFColorDefinitions, but the results go to
        // AlternateColorspace.
        foreach (XmlNode colorInfo in doc.DocumentElement.SelectNodes(@"//colorInfo"))
        {
            if (IsSpotColor(colorInfo))
            {
                // When a colorInfo carries both CMYK and Lab alternates, the CMYK entry is added
                // first. The Lab check below then finds the name already present and skips it, so
                // each name ends up with at most one alternate and CMYK wins.
                if (IsCmykAlternateColorspaceAvailable(colorInfo) &&
                    !IsColorAlreadyDefinedInAlternateColorspace(imgPropsFromFile, colorInfo))
                {
                    ColorDefinition colorDefinition = AddAlternateColorSpaceCmykColorDefinition(colorInfo);
                    imgPropsFromFile.AlternateColorspace.Add(colorDefinition);
                }
                if (IsLabAlternateColorspaceAvailable(colorInfo) &&
                    !IsColorAlreadyDefinedInAlternateColorspace(imgPropsFromFile, colorInfo))
                {
                    ColorDefinition colorDefinition = AddAlternateColorSpaceLabColorDefinition(colorInfo);
                    imgPropsFromFile.AlternateColorspace.Add(colorDefinition);
                }
            }
        }
    }

    /// <summary>
    /// Determines whether [is color already defined in alternate colorspace] [the specified img props from file].
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    /// <param name="colorInfo">Color info contaiing color name.</param>
    /// <returns>true if already defined in alt colorspace, otherwise false.</returns>
    private static bool IsColorAlreadyDefinedInAlternateColorspace(SourceImageDescription imgPropsFromFile, XmlNode colorInfo)
    {
        // Callers only reach this after IsSpotColor, so spotcolorName is present. Names are
        // compared with ordinal, case-sensitive string equality.
        var colorName = colorInfo.SelectSingleNode("spotcolorName").InnerText;
        // True as soon as any stored alternate has the same ColorName. For example, with "Orange"
        // already stored, a second "Orange" node counts as a duplicate but "orange" does not.
        return imgPropsFromFile.AlternateColorspace.Where(c => c.ColorName == colorName).ToList().Count != 0;
    }

    /// <summary>
    /// Determines whether [is color already defined from cx f] [the specified img props from file].
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    /// <param name="colorInfo">Color info contaiing color name.</param>
    /// <returns>true if already defined from cxf, otherwise false.</returns>
    private static bool IsColorAlreadyDefinedFromCxF(SourceImageDescription imgPropsFromFile, XmlNode colorInfo)
    {
        var colorName = colorInfo.SelectSingleNode("spotcolorName").InnerText;
        // Same rule as the alternate-colorspace check, applied to CxFColorDefinitions.
        return imgPropsFromFile.CxFColorDefinitions.Where(c => c.ColorName == colorName).ToList().Count != 0;
    }

    /// <summary>
    /// Determines whether [is spot color] [the specified color info].
    /// </summary>
    /// <param name="colorInfo">Color info.</param>
    /// <returns>true if spot color, otherwise false.</returns>
    private bool IsSpotColor(XmlNode colorInfo)
    {
        // Only the presence of the element counts, so an empty spotcolorName still marks the node
        // as a spot color.
        return colorInfo.SelectSingleNode("spotcolorName") != null;
    }

    /// <summary>
    /// Determines whether [is C_M_Y_K alternate colorspace available] [the specified color info].
    /// </summary>
    /// <param name="colorInfo">Color info.</param>
    /// <returns>
    /// true if C M Y K alternate colorspace available, otherwise false.
    /// </returns>
    private static bool IsCmykAlternateColorspaceAvailable(XmlNode colorInfo)
    {
        // Only the existence of all four c, m, y and k children is tested. Their text is parsed
        // later, where unreadable values become 0.
        return 
            colorInfo.SelectSingleNode("alternateColorspace/c") != null &&
            colorInfo.SelectSingleNode("alternateColorspace/m") != null &&
            colorInfo.SelectSingleNode("alternateColorspace/y") != null &&
            colorInfo.SelectSingleNode("alternateColorspace/k") != null;
    }

    /// <summary>
    /// Determines whether [is lab cx f color definition available] [the specified color info].
    /// </summary>
    /// <param name="colorInfo">Color info.</param>
    /// <returns>true if lab cxf color definition available, otherwise false.</returns>
    private static bool IsLabCxFColorDefinitionAvailable(XmlNode colorInfo)
    {
        // Only L, a and b are required here; the filter child read later by
        // AddCxFLabColorDefinition is not part of this test.
        return
            colorInfo.SelectSingleNode("cxfColorDefinition/L") != null &&
            colorInfo.SelectSingleNode("cxfColorDefinition/a") != null &&
            colorInfo.SelectSingleNode("cxfColorDefinition/b") != null;
    }

    /// <summary>
    /// Determines whether [is lab alternate colorspace available] [the specified color info].
    /// </summary>
    /// <param name="colorInfo">Color info.</param>
    /// <returns>true if lab alternate colorspace available, otherwise false.</returns>
    private static bool IsLabAlternateColorspaceAvailable(XmlNode colorInfo)
    {
        // Uppercase L and lowercase a and b are matched exactly, because XPath names are
        // case-sensitive.
        return
            colorInfo.SelectSingleNode("alternateColorspace/L") != null &&
            colorInfo.SelectSingleNode("alternateColorspace/a") != null &&
            colorInfo.SelectSingleNode("alternateColorspace/b") != null;
    }

    /// <summary>
    /// Adds the alternate color space CMYK color definition.
    /// </summary>
    /// <param name="spotColorNode">The spot color node.</param>
    /// <returns>new ColorDefinition with alternate color space</returns>
    private static ColorDefinition AddAlternateColorSpaceCmykColorDefinition(XmlNode spotColorNode)
    {
        // All five nodes are known to exist from the availability check, so these InnerText reads
        // do not hit null.
        var spotColorName = spotColorNode.SelectSingleNode("spotcolorName").InnerText;
        var c = spotColorNode.SelectSingleNode("alternateColorspace/c").InnerText;
        var m = spotColorNode.SelectSingleNode("alternateColorspace/m").InnerText;
        var y = spotColorNode.SelectSingleNode("alternateColorspace/y").InnerText;
        var k = spotColorNode.SelectSingleNode("alternateColorspace/k").InnerText;

        double cValue;
        // The TryParse result is ignored, so text that fails to parse leaves 0. With
        // NumberStyles.Any and the invariant culture, "42.5" gives 42.5, and "1,5" gives 15
        // because the comma is read as a thousands separator.
        double.TryParse(c,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out cValue);

        double mValue;
        double.TryParse(m,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out mValue);

        double yValue;
        double.TryParse(y,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out yValue);
        
        double kValue;
        double.TryParse(k,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out kValue);

        // The definition is a SPOT_CMYK spot color whose ColorVal list holds the four values in C,
        // M, Y, K order.
        ColorDefinition colorDefinition = new ColorDefinition();
        colorDefinition.ColorName = spotColorName;
        colorDefinition.ColorType = ColorDefinition.colorType.SPOT_COLOR;
        colorDefinition.SpotColorDbType = SpotDbType.SPOT_CMYK;
        colorDefinition.ChannelColor = ChannelType.SPOT;
        colorDefinition.ColorVal = new List<ColorVal>();
        colorDefinition.ColorVal.Add(new ColorVal(ChannelType.CYAN, cValue));
        colorDefinition.ColorVal.Add(new ColorVal(ChannelType.MAGENTA, mValue));
        colorDefinition.ColorVal.Add(new ColorVal(ChannelType.YELLOW, yValue));
        colorDefinition.ColorVal.Add(new ColorVal(ChannelType.BLACK, kValue));

        return colorDefinition;
    }

    /// <summary>
    /// Adds the CxF lab color definition.
    /// </summary>
    /// <param name="spotColorNode">The spot color node.</param>
    /// <returns>new ColorDefinition with the CxF lab values</returns>
    private static ColorDefinition AddCxFLabColorDefinition(XmlNode spotColorNode)
    {
        // spotcolorName, L, a and b were checked to exist before this runs.
        string spotColorName = spotColorNode.SelectSingleNode("spotcolorName").InnerText;
        string lValue = spotColorNode.SelectSingleNode("cxfColorDefinition/L").InnerText;
        string aValue = spotColorNode.SelectSingleNode("cxfColorDefinition/a").InnerText;
        string bValue = spotColorNode.SelectSingleNode("cxfColorDefinition/b").InnerText;
        // The filter child was not part of the availability check. When it is missing,
        // SelectSingleNode gives null and the InnerText access throws, so the whole load ends in a
        // logged exception with a null result.
        var previewFilter = spotColorNode.SelectSingleNode("cxfColorDefinition/filter").InnerText;

        double lValueDbl;
        // Same parsing rule as the CMYK values: unreadable text silently becomes 0.
        double.TryParse(lValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out lValueDbl);

        double aValueDbl;
        double.TryParse(aValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out aValueDbl);

        double bValueDbl;
        double.TryParse(bValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out bValueDbl);

        // Marked as a CIE Lab spot color with SPOT_CXF_COLOR as its database type; its values go
        // into TargetLab rather than ColorVal.
        ColorDefinition colorDefinition = new ColorDefinition();
        colorDefinition.ColorName = spotColorName;
        colorDefinition.ColorType = ColorDefinition.colorType.CIE_L_A_B___SPOT_COLOR;
        colorDefinition.ChannelColor = ChannelType.SPOT;
        colorDefinition.SpotColorDbType = SpotDbType.SPOT_CXF_COLOR;
        bool isUnsupportedfilter;
        // For example, "Pol" yields NotDefined with the unsupported flag set, while "NoFilter"
        // yields NotDefined with the flag cleared.
        colorDefinition.PreferredFilter = GetFilter(previewFilter, out isUnsupportedfilter);
        colorDefinition.IsPreferredFilterUnsupported = isUnsupportedfilter;

        colorDefinition.TargetLab = new Lab();
        colorDefinition.TargetLab.L = lValueDbl;
        colorDefinition.TargetLab.a = aValueDbl;
        colorDefinition.TargetLab.b = bValueDbl;

        return colorDefinition;
    }

    /// <summary>
    /// Maps the filter text to a StandardProofControlFilter by exact, case-sensitive match. Only
    /// "NotSupported" and "Pol" set isUnsupported. Any unlisted text, including lowercase "m1" or
    /// an empty string, falls to the default and returns NotDefined with the flag false.
    /// </summary>
    private static StandardProofControlFilter GetFilter(string filter, out bool isUnsupported)
    {
        isUnsupported = false;
        switch (filter)
        {
            case "NotSupported":
                isUnsupported = true;
                return StandardProofControlFilter.NotDefined;
            case "NoFilter":
                return StandardProofControlFilter.NotDefined;
            case "UVCut":
                return StandardProofControlFilter.UVCut;
            case "Pol":
                isUnsupported = true;
                return StandardProofControlFilter.NotDefined;
            case "M0":
                return StandardProofControlFilter.M0;
            case "M1":
                return StandardProofControlFilter.M1;
            case "M2":
                return StandardProofControlFilter.M2;
            default:
                return StandardProofControlFilter.NotDefined;
        }
    }

    /// <summary>
    /// Adds the alt color space lab color definition.
    /// </summary>
    /// <param name="spotColorNode">The spot color node.</param>
    /// <returns>new ColorDefinition with alternate color space</returns>
    private static ColorDefinition AddAlternateColorSpaceLabColorDefinition(XmlNode spotColorNode)
    {
        // Unlike the CxF version, no filter is read, so this needs only the nodes checked by
        // IsLabAlternateColorspaceAvailable.
        var spotColorName = spotColorNode.SelectSingleNode("spotcolorName").InnerText;
        var lValue = spotColorNode.SelectSingleNode("alternateColorspace/L").InnerText;
        var aValue = spotColorNode.SelectSingleNode("alternateColorspace/a").InnerText;
        var bValue = spotColorNode.SelectSingleNode("alternateColorspace/b").InnerText;

        double lValueDbl;
        double.TryParse(lValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out lValueDbl);

        double aValueDbl;
        double.TryParse(aValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out aValueDbl);

        double bValueDbl;
        double.TryParse(bValue,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out bValueDbl);

        // The entry is typed as a CIE Lab spot color but keeps SPOT_CMYK as its database type, and
        // this method fills TargetLab rather than ColorVal.
        ColorDefinition colorDefinition = new ColorDefinition();
        colorDefinition.ColorName = spotColorName;
        colorDefinition.ColorType = ColorDefinition.colorType.CIE_L_A_B___SPOT_COLOR;
        colorDefinition.ChannelColor = ChannelType.SPOT;
        colorDefinition.SpotColorDbType = SpotDbType.SPOT_CMYK;

        colorDefinition.TargetLab = new Lab();
        colorDefinition.TargetLab.L = lValueDbl;
        colorDefinition.TargetLab.a = aValueDbl;
        colorDefinition.TargetLab.b = bValueDbl;

        return colorDefinition;
    }

    /// <summary>
    /// Takes the serialized xmpmeta element and makes its prefixes resolvable. When that works, it
    /// replaces the caller's description with an XMPSourceImageDescription built from the result
    /// and the current description.
    /// </summary>
    private void LoadXmp(ref SourceImageDescription imgPropsFromFile, string xmpStr)
    {
        var xmpXml = string.Empty;
        try
        {
            // Collects each distinct prefix once. For example, the element names x:xmpmeta,
            // rdf:RDF and rdf:Description give the list x, rdf.
            IList<string> prefixList = new List<string>();

            // With Namespaces off, undeclared prefixes do not stop the read, and LocalName returns
            // the full prefixed name, which is why the colon search below works. XmlResolver null
            // keeps external resources from being fetched.
            XmlReader xmlReader = new XmlTextReader(new StringReader(xmpStr)) { Namespaces = false, XmlResolver = null };
            while (xmlReader.Read())
            {
                var ln = xmlReader.LocalName;
                var colon = ln.IndexOf(":");
                // Read visits nodes but not attributes, so only prefixes on element names are
                // gathered. A colon at position 0 is ignored.
                if (colon > 0 && !prefixList.Contains(ln.Substring(0, colon)))
                {
                    prefixList.Add(ln.Substring(0, colon));
                }
            }
            xmlReader.Close();

            // Each collected prefix is then declared on the root element with
            // ImageXMP.XMPDummyNamespaceValue, so OuterXml carries a declaration for every prefix
            // found.
            XmlDocument doc = XmlUtil.GetXmlDocumentFromStringIgnoreNS(xmpStr);
            foreach (var p in prefixList)
            {
                doc.DocumentElement.SetAttribute("xmlns:" + p, ImageXMP.XMPDummyNamespaceValue);
            }

            xmpXml = doc.OuterXml;
        }
        catch (Exception ex)
        {
            // Any failure in either pass leaves xmpXml empty, so the description stays as it was.
            Logging.LogException(ex);
            xmpXml = string.Empty;
        }

        if (!string.IsNullOrEmpty(xmpXml))
        {
            // Through ref, this reassignment reaches LoadFromXML and the public factory, so every
            // later assignment in the load goes to the XMP object.
            XMPSourceImageDescription xmp = new XMPSourceImageDescription(xmpXml, imgPropsFromFile);
            imgPropsFromFile = xmp;
        }
    }

    /// <summary>
    /// Loads the image source description from the XML.
    /// </summary>
    /// <param name="imgPropsFromFile">SourceImageDescription instance.</param>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="dontRipPhotoshopEPS">if set to <c>true</c> [dont rip photoshop EPS].</param>
    /// <returns>true when successful, otherwise false.</returns>
    private bool LoadFromXML(ref SourceImageDescription imgPropsFromFile, string loadXML, bool dontRipPhotoshopEPS)
    {
        // ProcessDefinition is stored on the object that exists before any XMP swap happens.
        XmlDocument doc = XmlUtil.GetXmlDocumentFromString(loadXML);
        imgPropsFromFile.ProcessDefinition = ReadProcessDefinition(doc);

        XmlNode xmpNode = XmlTool.GetXmlNode(doc.DocumentElement, "x:xmpmeta");
        if (xmpNode != null)
        {
            LoadXmp(ref imgPropsFromFile, xmpNode.OuterXml);
        }

        XmlNode cxfDataNode = XmlTool.GetXmlNode(doc.DocumentElement, "cxfData");
        // Raw CxF data is kept as the whole element's OuterXml, and only when the element has
        // inner content.
        if (cxfDataNode != null && !string.IsNullOrEmpty(cxfDataNode.InnerXml))
        {
            imgPropsFromFile.cxfData = cxfDataNode.OuterXml;
        }

        // Both color lists are filled before the common-node check, so they are built even when
        // the load then returns false.
        LoadAlternateColorspaces(imgPropsFromFile, doc);
        LoadCxFColorDefinitions(imgPropsFromFile, doc);

        // common - Node
        String commonStr = XmlTool.GetXmlNodeString(doc.DocumentElement, "common");
        // Without a common node the load fails and the caller returns null.
        if (commonStr == null || string.IsNullOrEmpty(commonStr))
            return false;

        // FoundCLSID must be a valid GUID string; both conversions throw otherwise, which ends the
        // load through the caller's catch.
        string foundClsidStr = XmlTool.ReadXmlNode(XmlTool.GetXmlNode(doc.DocumentElement, "common"), "FoundCLSID");
        imgPropsFromFile.FileTypeID = XmlConvert.ToGuid(foundClsidStr);

        Guid typeID = new Guid(foundClsidStr);

        // The sub file type defaults to iftUnknown and is only refined from fileParams/filetype.
        FileType subFileType = FileType.iftUnknown;
        var pdfOutParamsNode = XmlTool.GetXmlNode(doc.DocumentElement, "page|info|PDFoutParams");
        XmlNode additionalParamNode = XmlTool.GetXmlNode(doc.DocumentElement, "page|info|AdditionalParameters|fileParams");
        if (additionalParamNode != null)
        {
            foundClsidStr = XmlTool.ReadXmlNode(additionalParamNode, "filetype");
            // Enum.TryParse here is case-sensitive and also accepts numeric strings; any other
            // text resets the value to iftUnknown. At this point foundClsidStr holds the filetype
            // text, not a GUID.
            if (!Enum.TryParse(foundClsidStr, out subFileType))
            {
                subFileType = FileType.iftUnknown;
            }
        }

        // Both paths reuse the same parsed document and also receive the raw XML string for the
        // color-information pass.
        if (HasSpecialParameters(typeID, subFileType, dontRipPhotoshopEPS, pdfOutParamsNode != null))
        {
            return GetSpecialParams(ref imgPropsFromFile, doc, loadXML, typeID);
        }
        else
        {
            return GetAdditionalParams(ref imgPropsFromFile, loadXML, doc);
        }
    }

    /// <summary>
    /// Determines whether [has special parameters] [the specified type ID].
    /// </summary>
    /// <param name="typeID">The type ID.</param>
    /// <param name="subFileType">The sub file type.</param>
    /// <param name="dontRipPhotoshopEPS">if set to <c>true</c> [dont rip photoshop EPS].</param>
    /// <param name="hasPdfParams">if set to <c>true</c> [has PDF params].</param>
    /// <returns>true if special parameters, otherwise false.</returns>
    private bool HasSpecialParameters(Guid typeID, FileType subFileType, bool dontRipPhotoshopEPS, bool hasPdfParams)
    {
        // Decision table for the special-parameter path. PDF and PostScript always qualify,
        // Photoshop EPS qualifies unless dontRipPhotoshopEPS is set, and Proof qualifies only with
        // PDFoutParams or a Photoshop EPS sub file type. For example, Photoshop EPS with the flag
        // true returns false and is read through GetAdditionalParams.
        if (typeID == ImageTypes.PDF)
        {
            return true;
        }
        if (typeID == ImageTypes.PostScript)
        {
            return true;
        }
        if (typeID == ImageTypes.Photoshop_EPS && !dontRipPhotoshopEPS)
        {
            return true;
        }
        if (typeID == ImageTypes.Proof && hasPdfParams)
        {
            return true;
        }
        if (typeID == ImageTypes.Proof && subFileType == FileType.iftPhotoshopEPS)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the additional params.
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="doc">The XML document</param>
    /// <returns>true when successful, otherwise false</returns>
    private bool GetAdditionalParams(ref SourceImageDescription imgPropsFromFile, string loadXML, XmlDocument doc)
    {
        // Every pixel-image description needs AdditionalParameters; without it the load fails.
        XmlNode additionalParamNode = XmlTool.GetXmlNode(doc.DocumentElement, "page/info/AdditionalParameters");
        if (additionalParamNode == null)
        {
            return false;
        }

        // int.TryParse uses the current culture. A missing or non-integer pixelX or pixelY makes
        // the load fail, and XPixel is already set when pixelY fails.
        string foundStr = XmlTool.ReadXmlNode(additionalParamNode, "pixelParams/pixelX");
        int xValue = 0;
        if (!int.TryParse(foundStr, out xValue))
        {
            return false;
        }

        imgPropsFromFile.XPixel = xValue;
        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "pixelParams/pixelY");
        if (!int.TryParse(foundStr, out xValue))
        {
            return false;
        }
        imgPropsFromFile.YPixel = xValue;

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "resParams/resolutionX");
        imgPropsFromFile.ResolutionX = XmlConvert.ToDouble(foundStr);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "resParams/resolutionY");
        imgPropsFromFile.ResolutionY = XmlConvert.ToDouble(foundStr);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "resParams/resolutionX_unit");
        // Unit names are matched ignoring case; an unknown or empty name throws.
        imgPropsFromFile.ResolutionUnitX = (ResolutionUnit)Enum.Parse(typeof(ResolutionUnit), foundStr, true);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "resParams/resolutionY_unit");
        imgPropsFromFile.ResolutionUnitY = (ResolutionUnit)Enum.Parse(typeof(ResolutionUnit), foundStr, true);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "dimParams/width");
        imgPropsFromFile.Width = XmlConvert.ToDouble(foundStr);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "dimParams/height");
        imgPropsFromFile.Height = XmlConvert.ToDouble(foundStr);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "dimParams/width_unit");
        imgPropsFromFile.WidthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), foundStr, true);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "dimParams/height_unit");
        imgPropsFromFile.HeightUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), foundStr, true);

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/channels");
        // The channel count is required; a value that is not an integer returns false.
        if (!int.TryParse(foundStr, out xValue))
        {
            return false;
        }
        imgPropsFromFile.Channels = xValue;

        // Replaces any FileName passed to the public factory with the value from the XML.
        imgPropsFromFile.FileName = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/filename");      

        string filePathName = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/filepathname");
        // filepathname may list several plane files separated by '|'. Only the first one is used
        // for timestamps, so "c.tif|m.tif" checks c.tif, while the full string goes on to
        // ReadCompleteColorInformation.
        string justPartOfFilePathName = filePathName;
        
        if (justPartOfFilePathName.Contains("|"))
        {
            justPartOfFilePathName = justPartOfFilePathName.Split('|')[0];
        }

        // Timestamps are only set when that first file exists on this machine; otherwise
        // LastChanged and Created keep their earlier values.
        if (File.Exists(justPartOfFilePathName))
        {
            imgPropsFromFile.LastChanged = File.GetLastWriteTime(justPartOfFilePathName);
            imgPropsFromFile.Created = File.GetCreationTime(justPartOfFilePathName);
        }

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/filetype");
        imgPropsFromFile.FileTypeEnum = (FileType)Enum.Parse(typeof(FileType), foundStr, true);
        // Pixel images are not rip types; GetSpecialParams sets this flag to true instead.
        imgPropsFromFile.IsRipFileType = false;

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/rasterSize");
        var foundStr2 = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/rasterAngle");
        // Raster parameters count only when both rasterSize and rasterAngle are non-empty. The
        // size unit is then required, and an unknown name throws.
        if (!string.IsNullOrEmpty(foundStr) && !string.IsNullOrEmpty(foundStr2))
        {
            imgPropsFromFile.HasRasterParams = true;
            imgPropsFromFile.RasterSize = XmlConvert.ToDouble(foundStr);
            foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/rasterSize_unit");
            imgPropsFromFile.RasterSizeUnit = (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), foundStr, true);
            imgPropsFromFile.RasterAngle = XmlConvert.ToDouble(foundStr2);
        }

        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/bitsPerChannel");
        // The fallback to bitsPerPixel happens only when bitsPerChannel reads as exactly "".
        // Whichever value remains must parse as an integer.
        if (foundStr == "")
        {
            foundStr = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/bitsPerPixel");
        }
        if (!int.TryParse(foundStr, out xValue))
        {
            return false;
        }
        imgPropsFromFile.BitsPerChannel = xValue;

        imgPropsFromFile.EmbeddedProfileName = XmlTool.ReadXmlNode(additionalParamNode, "fileParams/EmbeddedProfileName");
        // 0 is passed as the default value for the embedded profile size.
        imgPropsFromFile.EmbeddedProfileSize = XmlTool.ReadXmlNodeInt(additionalParamNode, "fileParams/embeddediccsize", 0);

        XmlNode ctOffsetNode = XmlTool.GetXmlNode(additionalParamNode, "ctOffsetParams");
        // The CT offset block is all-or-nothing. When ctOffsetParams is present, X, Y and the unit
        // must all convert, and HasCTOffset is set only after they do.
        if (ctOffsetNode != null)
        {
            foundStr = XmlTool.ReadXmlNode(ctOffsetNode, "ctOffsetX");
            imgPropsFromFile.CtOffsetX = XmlConvert.ToDouble(foundStr);

            foundStr = XmlTool.ReadXmlNode(ctOffsetNode, "ctOffsetY");
            imgPropsFromFile.CtOffsetY = XmlConvert.ToDouble(foundStr);

            foundStr = XmlTool.ReadXmlNode(ctOffsetNode, "ctOffsetUnit");
            imgPropsFromFile.CTOffsetUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), foundStr, true);

            imgPropsFromFile.HasCTOffset = true;
        }
        else
        {
            imgPropsFromFile.HasCTOffset = false;
        }

        // Cleared first so the field never keeps an earlier value when dynamicLabels is missing or
        // empty.
        imgPropsFromFile.DynamicLabels = string.Empty;
        foundStr = XmlTool.ReadXmlNode(additionalParamNode, "dynamicLabels");
        if (!string.IsNullOrEmpty(foundStr))
        {
            imgPropsFromFile.DynamicLabels = foundStr;
        }

        // pdfUseCase false means CMYK channels are not reordered for pixel images.
        return ReadCompleteColorInformation(ref imgPropsFromFile, loadXML, filePathName, false);
    }

    /// <summary>
    /// Looks up processParams and passes its markup to the string overload; with no such node the
    /// result is null.
    /// </summary>
    private ProcessDefinition ReadProcessDefinition(XmlDocument doc)
    {
        XmlNode procParams = XmlTool.GetXmlNode(doc.DocumentElement, "page|info|AdditionalParameters|processParams");
        if (procParams != null)
        {
            return this.ReadProcessDefinition(procParams.OuterXml);
        }
        return null;
    }

    /// <summary>
    /// Reads the Process Definition.
    /// </summary>
    /// <param name="xml">The xml.</param>
    /// <returns>The process definition, or null if the xml is empty.</returns>
    public ProcessDefinition ReadProcessDefinition(string xml)
    {
        if (!string.IsNullOrEmpty(xml))
        {
            // The root tag is renamed so the serializer sees a ProcessDefinition element. The
            // replace is literal, so a start tag with attributes or whitespace is left as it is.
            var xmlReplaced = xml.Replace("<processParams>", "<ProcessDefinition>")
                .Replace("</processParams>", "</ProcessDefinition>");
            return GenericXmlClassSerializer<ProcessDefinition>.LoadXmlFromStringIgnoreNS(xmlReplaced);
        }
        return null;
    }

    /// <summary>
    /// Gets the special params.
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    /// <param name="doc">The doc.</param>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="typeID">The type ID.</param>
    /// <returns>true when succeessful, otherwise false</returns>
    private bool GetSpecialParams(ref SourceImageDescription imgPropsFromFile, XmlDocument doc,
                                  string loadXML, Guid typeID)
    {
        // page/size - Node
        XmlNode sizeNode = XmlTool.GetXmlNode(doc.DocumentElement, "page/size");
        // On this path, page width and height come from page/size rather than from
        // AdditionalParameters.
        string foundStr = XmlTool.ReadXmlNode(sizeNode, "width");
        imgPropsFromFile.Width = XmlConvert.ToDouble(foundStr);
        
        foundStr = XmlTool.ReadXmlNode(sizeNode, "height");
        imgPropsFromFile.Height = XmlConvert.ToDouble(foundStr);
        // One usedUnit value is applied to both height and width.
        foundStr = XmlTool.ReadXmlNode(sizeNode, "usedUnit");
        imgPropsFromFile.HeightUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), foundStr, true);
        imgPropsFromFile.WidthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), foundStr, true);

        // page/info/PDFoutParams - Node
        XmlNode pdfNode = XmlTool.GetXmlNode(doc.DocumentElement, "page|info|PDFoutParams");
        string type = XmlTool.ReadXmlNode(pdfNode, "typeDescription");

        // The x3Out path counts only if it is non-empty and the file exists on disk. Only then are
        // the embedded profile fields, the oiDescription and the PDF/X flag read.
        string foundX3Out = XmlTool.ReadXmlNode(pdfNode, "x3Out");
        imgPropsFromFile.XoneXthreeDefinitionAvailable = !string.IsNullOrEmpty(foundX3Out)
                                                         && File.Exists(foundX3Out);

        if (imgPropsFromFile.XoneXthreeDefinitionAvailable)
        {
            imgPropsFromFile.EmbeddedProfileName = foundX3Out;
            imgPropsFromFile.EmbeddedPDFProfileName = XmlTool.ReadXmlNode(pdfNode, "EmbeddedPDFProfileName");
            imgPropsFromFile.OiDescription = XmlTool.ReadXmlNode(pdfNode, "oiDescription");
            // Any of the substrings X1, X3 or X4 in typeDescription marks conformance, so "PDF/X4"
            // gives true and "PDF/A" gives false. When no x3Out file exists, the flag is left
            // untouched.
            imgPropsFromFile.IsPdfXConform = type.Contains("X3") || type.Contains("X1") || type.Contains("X4");
        }

        // printingOrder - Nodes
        foreach (XmlNode node in pdfNode.SelectNodes(@"printingOrder"))
        {
            imgPropsFromFile.PrintingOrder.Add(node.InnerText);
        }

        // determining file type
        FileType type2;
        // Maps the four special GUIDs to their FileType; any other GUID gives iftUnknown.
        if (!new Dictionary<Guid, FileType>
                {
                    { ImageTypes.PDF, FileType.iftPDF },
                    { ImageTypes.PostScript, FileType.iftPS },
                    { ImageTypes.Photoshop_EPS, FileType.iftPhotoshopEPS },
                    { ImageTypes.Proof, FileType.iftProof }
                }
                .TryGetValue(typeID, out type2))
        {
            type2 = FileType.iftUnknown;
        }
        imgPropsFromFile.FileTypeEnum = type2;

        // is presep
        if (typeID == ImageTypes.Proof && XmlTool.ReadXmlNodeInt(pdfNode, "isPresep", 0) == 1)
        {
            imgPropsFromFile.BitsPerChannel = 1;
        }

        // The file name from the public overload is checked as given, so timestamps need the full
        // path. Right after, FileName is cut to its bare name, so "in/a.pdf" becomes "a.pdf".
        if (File.Exists(imgPropsFromFile.FileName))
        {
            imgPropsFromFile.LastChanged = File.GetLastWriteTime(imgPropsFromFile.FileName);
            imgPropsFromFile.Created = File.GetCreationTime(imgPropsFromFile.FileName);
        }
        imgPropsFromFile.IsRipFileType = true;

        imgPropsFromFile.FileName = Path.GetFileName(imgPropsFromFile.FileName);
        
        // The bare file name is passed as the plane path, and pdfUseCase is true, which allows
        // CMYK reordering.
        var retVal = ReadCompleteColorInformation(ref imgPropsFromFile, loadXML, imgPropsFromFile.FileName, true);
        // Channels is taken from the FileInfo list even when the color read returned false. The
        // count includes any entries the list already held.
        imgPropsFromFile.Channels = imgPropsFromFile.FileInfoList.Count;

        return retVal;
    }

    /// <summary>
    /// Reads the complete color information.
    /// </summary>
    /// <param name="imgPropsFromFile">The img props from file.</param>
    /// <param name="loadXML">The load XML.</param>
    /// <param name="filePathName">Name of the file path.</param>
    /// <param name="pdfUseCase">if set to <c>true</c> [PDF use case].</param>
    /// <returns>true when successful, otherwise false.</returns>
    private bool ReadCompleteColorInformation(ref SourceImageDescription imgPropsFromFile, 
                                              string loadXML, 
                                              string filePathName, 
                                              bool pdfUseCase)
    {
        // Null or empty XML cannot describe channels, so it returns false.
        if (loadXML == null || loadXML.Length <= 0)
            return false;

        string foundStr;
        List<ColorSpace?> colorSpaces = null;
        try
        {
            // The XML is parsed again here instead of reusing the caller's document.
            XmlDocument doc = XmlUtil.GetXmlDocumentFromString(loadXML);
            int planeIndex = 0;

            // Splitting on '|' yields one entry per plane file; a string without '|' gives a
            // single entry.
            string[] filePlanePathName = filePathName.Split('|');
            if (filePlanePathName == null)
                return false;

            bool isEsko = false;
            if (!isEsko)
            {
                // channelNodeList holds the colorInfo nodes. FileParams and
                // AdditionalParameters/fileParams are looked up separately so each channel can be
                // matched to its own file parameters by position.
                XmlNodeList channelNodeList = doc.SelectNodes("//ImageInfo/page/colorInfo");
                XmlNodeList channelNodeList3 = doc.SelectNodes("//ImageInfo/page/info/FileParams");
                XmlNodeList additionalParamNodeList = doc.SelectNodes("//ImageInfo/page/info/AdditionalParameters/fileParams");

                // With no colorInfo nodes there is nothing to add, and the load still counts as
                // successful.
                if (channelNodeList == null || channelNodeList.Count == 0)
                {
                    return true;
                }

                // colorSpaces is used both to drop auxiliary channels in ValidateChannel and to
                // decide whether to reorder CMYK channels.
                colorSpaces = ColorspaceFromChannels.GetColorSpaceList(channelNodeList);

                // More plane paths than colorInfo nodes means one file per plane, so each path
                // part gets its own FileInfo with no channel type set. For example,
                // "c.tif|m.tif|y.tif" with one colorInfo gives planes 0, 1 and 2.
                if (filePlanePathName.Length > channelNodeList.Count)
                {
                    foreach (string pathName in filePlanePathName)
                    {
                        SourceImageDescription.FileInfo fi = new SourceImageDescription.FileInfo();
                        fi.PlaneIndex = planeIndex;
                        fi.FilePathName = pathName;
                        fi.Name = pathName;
                        imgPropsFromFile.FileInfoList.Add(fi);

                        string xmlNodePath = "AdditionalParameters/fileParams";
                        // Per-plane inkBook text comes from the FileParams at this plane's index,
                        // or else from the AdditionalParameters fileParams list at that index.
                        var additionalParamNode = XmlTool.GetXmlNode(channelNodeList3[planeIndex], xmlNodePath);
                        if (additionalParamNode != null)
                        {
                            foundStr = XmlTool.ReadXmlNode(additionalParamNode, "inkBook");
                            UpdateEskoInkBookXMPData(foundStr, fi); 
                        }
                        else if (planeIndex < additionalParamNodeList.Count)
                        {
                            foundStr = XmlTool.ReadXmlNode(additionalParamNodeList[planeIndex], "inkBook");
                            UpdateEskoInkBookXMPData(foundStr, fi);
                        } 

                        // planeIndex counts the entries actually added. Skipped channels do not
                        // advance it, so the per-channel branch reads FileParams by node position.
                        planeIndex++;
                    }
                }
                else
                {
                    // nodeIndex counts every colorInfo node, skipped or not. For example, with
                    // CMYK present, the nodes OBJECT then CYAN give CYAN nodeIndex 1 but
                    // planeIndex 0.
                    int nodeIndex = -1;
                    foreach (XmlNode node in channelNodeList)
                    {
                        nodeIndex++;
                        foundStr = XmlTool.ReadXmlNode(node, "color");
                        // Color names are matched ignoring case; an unknown name throws, and the
                        // whole color read then returns false.
                        ChannelType chType = (ChannelType)Enum.Parse(typeof(ChannelType), foundStr, true);

                        if (!ValidateChannel(colorSpaces, chType))
                        {
                            continue;
                        }

                        SourceImageDescription.FileInfo fi = new SourceImageDescription.FileInfo();
                        fi.ChannelType = chType;
                        fi.PlaneIndex = planeIndex;
                        // In this branch every channel shares the full filePathName, unlike the
                        // per-plane branch.
                        fi.FilePathName = filePathName;
                        fi.Name = filePathName;

                        string xmlNodePath = "AdditionalParameters/fileParams";
                        var additionalParamNode = XmlTool.GetXmlNode(channelNodeList3[nodeIndex], xmlNodePath);
                        if (additionalParamNode != null)
                        {
                            fi.OrigFilePathName = XmlTool.ReadXmlNode(additionalParamNode, "filepathname");
                            fi.OrigFileType = XmlTool.ReadXmlNode(additionalParamNode, "filetype");
                        }
                        else
                        {
                            // When this channel has no fileParams of its own but the document has
                            // exactly one FileParams, the original path and type from that first
                            // node are used.
                            if (channelNodeList3.Count == 1)
                            {
                                var firstNode = XmlTool.GetXmlNode(channelNodeList3[0], xmlNodePath);
                                fi.OrigFilePathName = XmlTool.ReadXmlNode(firstNode, "filepathname");
                                fi.OrigFileType = XmlTool.ReadXmlNode(firstNode, "filetype");
                            }
                        }

                        // The entry is added before ColorName is set; since the list holds the
                        // same object, later assignments still show up in it.
                        imgPropsFromFile.FileInfoList.Add(fi);
                        fi.ColorName = XmlTool.ReadXmlNode(node, "spotcolorName");

                        // Raster settings come from the colorInfo node when it has inkBook text.
                        // Otherwise they come from this channel's fileParams, and failing that
                        // from the fileParams list at the same node position.
                        foundStr = XmlTool.ReadXmlNode(node, "inkBook");
                        if (!string.IsNullOrEmpty(foundStr))
                        {
                            UpdateEskoInkBookXMPData(foundStr, fi);
                            UpdateRasterParams(node, fi);
                        }
                        else
                        {
                            if (additionalParamNode != null)
                            {
                                foundStr = XmlTool.ReadXmlNode(additionalParamNode, "inkBook");

                                UpdateEskoInkBookXMPData(foundStr, fi);
                                UpdateRasterParams(additionalParamNode, fi);
                            }
                            else if (nodeIndex < additionalParamNodeList.Count)
                            {
                                foundStr = XmlTool.ReadXmlNode(additionalParamNodeList[nodeIndex], "inkBook");

                                UpdateEskoInkBookXMPData(foundStr, fi);
                                UpdateRasterParams(additionalParamNodeList[nodeIndex], fi);
                            }
                        }

                        planeIndex++;
                    }
                }
            }

            // Reordering runs only on the special-parameter path and only when the channel set
            // includes CMYK.
            if (colorSpaces != null && colorSpaces.Contains(ColorSpace.csCMYK) && pdfUseCase)
            {
                ReorderProcessChannels(imgPropsFromFile.FileInfoList);
            }

            if (XmlTool.GetXmlNode(doc.DocumentElement, "page/info/FileParams") == null)
            {
                if (isEsko)
                {
                    return false;
                }
                return true;
            }
        }
        catch (Exception ex)
        {
            // Any exception during channel building is traced with its stack and turns into false.
            // Entries added before the failure stay in FileInfoList.
            Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), 
                "ReadCompleteColorInformation", ex.StackTrace));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads per-channel screen settings. Angle, size and unit are each optional, and any one that
    /// is present sets HasRasterParams.
    /// </summary>
    private static void UpdateRasterParams(XmlNode channelNode, SourceImageDescription.FileInfo fileInfo)
    {
        const NumberStyles style = NumberStyles.Any;
        double outVal;

        var rasterAngle = XmlTool.ReadXmlNode(channelNode, "rasterAngle");
        // Uses the same Any/invariant parsing as the color values, but here a failed parse leaves
        // the field untouched rather than storing 0.
        if (double.TryParse(rasterAngle, style, CultureInfo.InvariantCulture, out outVal))
        {
            fileInfo.HasRasterParams = true;
            fileInfo.RasterAngle = outVal;
        }

        var rasterSize = XmlTool.ReadXmlNode(channelNode, "rasterSize");
        if (double.TryParse(rasterSize, style, CultureInfo.InvariantCulture, out outVal))
        {
            fileInfo.HasRasterParams = true;
            fileInfo.RasterSize = outVal;
        }

        // rasterUnit takes precedence; rasterSize_unit is read only when rasterUnit is empty.
        var rasterUnit = XmlTool.ReadXmlNode(channelNode, "rasterUnit");

        if (string.IsNullOrEmpty(rasterUnit))
        {
            rasterUnit = XmlTool.ReadXmlNode(channelNode, "rasterSize_unit");
        }

        if (!string.IsNullOrEmpty(rasterUnit))
        {
            fileInfo.HasRasterParams = true;
            // An unknown unit name throws, which ReadCompleteColorInformation turns into false.
            fileInfo.RasterUnit = (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), rasterUnit, true);
        }
    }

    private static void UpdateEskoInkBookXMPData(string readStr, SourceImageDescription.FileInfo fileInfo)
    {
    }

    /// <summary>
    /// Reorders the list in place so process channels sit in their computed slots. The non-process
    /// positions are then refilled with copies of the non-process entries in their original
    /// relative order.
    /// </summary>
    private void ReorderProcessChannels(IList<IFileInfo> channelList)
    {
        //Reorderes the number for CMYK channels 
        //E.g. If only M and Y is there, sets the M to 2 and Y to 3 (rather than 3 and 4).

        int[] processColorsReorderedIfMissing = { 0, 1, 2, 3 };
        // The snapshot is taken before any swap, so deviceChannelsToBeInserted lists every entry
        // outside the CYAN to BLACK range in arrival order.
        var clonedChannelList = new List<IFileInfo>(channelList);
        var deviceChannelsToBeInserted =
            clonedChannelList.FindAll(c => !((int)c.ChannelType >= (int)ChannelType.CYAN &&
            (int)c.ChannelType <= (int)ChannelType.BLACK));

        // Walks the process types by incrementing the enum. For each type absent from the list,
        // every slot from the index equal to that type's numeric value onward is lowered by one.
        for (ChannelType ct = ChannelType.CYAN; ct <= ChannelType.BLACK; ct++)
        {
            if(!clonedChannelList.Exists(c => (c.ChannelType == ct)))
            {
                for (int i = (int)ct; i < processColorsReorderedIfMissing.Length; i++)
                    processColorsReorderedIfMissing[i]--;
            }
        }

        // Check whether order of components corresponds to CMYK workspace: the first channel
        // should contain cyan, the second magenta, the third yellow and the fourth black.
        for (int chIdx = 0; chIdx < channelList.Count && chIdx < processColorsReorderedIfMissing.Length; chIdx++)
        {
            // ChannelType.CYAN + chIdx steps through the process types in order. FindChannelIndex
            // gives that type's current position, or -1 when it is absent.
            int pos = FindChannelIndex(channelList, ChannelType.CYAN + chIdx);
            int slot = processColorsReorderedIfMissing[chIdx];
            // A present process channel that is not in its slot is swapped into it. The displaced
            // entry takes the old position, so every entry stays in the list exactly once.
            if (pos != slot && pos >= 0)
            {
                IFileInfo swapWith = channelList[slot];
                channelList[slot] = channelList[pos];
                channelList[pos] = swapWith;
            }
        }

        //No spot channels are in the head. Overwrite missing spot channels in the head by CMYK channels,
        //move extra CMYK channels to the tail.
        for (int chIdx = 0; chIdx < channelList.Count; chIdx++)
        {
            // After the swaps, non-process entries may sit in shuffled positions. Each one met
            // here is replaced, in position order, by a new FileInfo built from the next snapshot
            // entry. Swaps keep the number of non-process entries unchanged, so the snapshot is
            // used up exactly.
            var chInfo = channelList[chIdx];
            switch (chInfo.ChannelType)
            {
                case ChannelType.CYAN:
                case ChannelType.MAGENTA:
                case ChannelType.YELLOW:
                case ChannelType.BLACK:
                    //ok, nothing to do with it; it is a process color at proper position
                    break;
                default:
                    if (deviceChannelsToBeInserted != null && deviceChannelsToBeInserted.Count > 0)
                    {
                        // insert the process component on the head position
                        channelList[chIdx] =
                            new SourceImageDescription.FileInfo(deviceChannelsToBeInserted[0]);
                        deviceChannelsToBeInserted.RemoveAt(0);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first index with the given type, or -1 when no entry has it.
    /// </summary>
    private int FindChannelIndex(
        IList<IFileInfo> channelList, ChannelType channelType)
    {
        for (int i = 0; i < channelList.Count; i++)
        {
            if (channelList[i].ChannelType == channelType)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Validates the channel.
    /// </summary>
    /// <param name="colorSpaces">The channels.</param>
    /// <param name="chType">The channel type</param>
    /// <returns>true if channel is valid, otherwise false</returns>
    private bool ValidateChannel(List<ColorSpace?> colorSpaces, ChannelType chType)
    {
        // Both groups are dropped only when the colorspace list contains CMYK; in any other
        // colorspace every channel type is kept.
        if (chType == ChannelType.PROCESS_ID || chType == ChannelType.OBJECT || chType == ChannelType.CMYK_AND_OBJECT)
        {
            // PROCESS_ID, OBJECT or CMYK_AND_OBJECT component need to be omitted 
            // in the estimation of component count
            if (colorSpaces.Contains(ColorSpace.csCMYK))
            {
                return false;
            }
        }
        // For example, a COATING channel next to CMYK is skipped and gets no FileInfo, while the
        // same channel in a non-CMYK file is kept.
        if (chType == ChannelType.DESIGN_SPOT_WHITE ||
            chType == ChannelType.DESIGN_SPOT_PMS8055_5_92_0_96 ||
            chType == ChannelType.COATING)
        {
            if (colorSpaces.Contains(ColorSpace.csCMYK))
            {
                return false;
            }
        }
        return true;
    }
    #endregion
}
