/*
 * Holds one proof control standard in memory and converts it to and from its XML text. LoadFromXml
 * fills the measurement description, the overall and spot colour limits, the target patches and
 * the rules from a parsed document. GetXml writes the same values back in a layout that
 * LoadFromXml accepts, so a save followed by a load gives back the data.
 * ArePatchesCompatibleWithWedge then checks a loaded standard against the inks of a wedge, using
 * SameInk to compare them. Both lists belong to the instance and are cleared and refilled on every
 * load.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.MeasurementClasses;
using ProofControl.EvaluationBase.WedgeClasses;

namespace ProofControl.EvaluationBase.StandardClasses
{
    /// <summary>
    /// A proof control standard: root "Standard" with Name, MeasurementDesc (Light, Angle, Filter,
    /// Backing, MeasurementDeviceCS), Analysis, Max_dE, Avg_dE, optional Quantile, IsoNormVersion,
    /// SpotColorGeneralRule (SpotColor_Analysis, SpotColor_Max_dE), one Patch per target (C, M, Y,
    /// K, L, a, b) and one Rules element per rule (RuleName/Text, Culture, RuleType, Criteria,
    /// Analysis, Fields with C, M, Y, K).
    /// </summary>
    public class StandardBase
    {
        /// <param name="expectedPatches">Capacity the patch list starts with.</param>
        public StandardBase(int expectedPatches)
        {
            // Every member starts non-null, so GetXml and the users of the lists can run on an
            // instance that was never loaded.
            Name = string.Empty;
            // expectedPatches only reserves capacity; the list still starts empty and LoadFromXml
            // adds the patches.
            Patches = new List<PatchOfStandard>(expectedPatches);
            Rules = new List<RuleOfStandard>();
            MeasurementDescription = new MeasurementDescription();
        }

        public string Name { get; set; }

        public MeasurementDescription MeasurementDescription { get; private set; }

        public AnalysisType Analysis { get; set; }

        public double Max_dE { get; set; }

        public double Avg_dE { get; set; }

        /// <summary>Percentile (0–100) checked against Max_dE instead of the maximum.</summary>
        public int Quantile { get; set; }

        /// <summary>
        /// This can be set, but LoadFromXml overwrites it from Quantile, and GetXml uses it to
        /// decide whether Quantile is saved.
        /// </summary>
        public bool QuantileChecked { get; set; }

        public ISONormVersionEnum ISONormVersion { get; set; }

        public AnalysisType SpotColorAnalysis { get; set; }

        public double SpotColorMaxDeltaE { get; set; }

        /// <summary>
        /// The setter is private, but callers can still add to or remove from the list itself;
        /// LoadFromXml clears it before reading.
        /// </summary>
        public List<PatchOfStandard> Patches { get; private set; }

        public int NumberOfPatches
        {
            get { return Patches.Count; }
        }

        public List<RuleOfStandard> Rules { get; private set; }

        /// <summary>
        /// Reads the standard. With patchesRequired a standard without targets is refused.
        /// </summary>
        public bool LoadFromXml(string standardXml, out string errorMessage, bool patchesRequired)
        {
            // errorMessage is empty on success and carries the reason on every false return.
            errorMessage = string.Empty;
            try
            {
                // With XmlResolver set to null, the parser does not fetch external DTDs or
                // entities named in the text.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(standardXml);
                XmlElement root = doc.DocumentElement;
                // The root check runs before any property is assigned, so a wrong root leaves the
                // instance as it was.
                if (root.Name != "Standard")
                {
                    errorMessage = "The root element is not Standard.";
                    return false;
                }

                Name = XmlValues.Text(root, "Name") ?? string.Empty;

                XmlNode descNode = root.SelectSingleNode("MeasurementDesc");
                MeasurementDescription.Light = XmlValues.Enum(descNode, "Light", Light.D50);
                // The Angle text goes through ToAngle, which accepts the three forms GetXml writes
                // and falls back to two degrees.
                MeasurementDescription.Angle = ToAngle(XmlValues.Text(descNode, "Angle"));
                MeasurementDescription.Filter = Measurement.ToFilter(XmlValues.Text(descNode, "Filter"));
                MeasurementDescription.Backing = Measurement.ToBacking(XmlValues.Text(descNode, "Backing"));
                MeasurementDescription.DeviceCS = XmlValues.Enum(descNode, "MeasurementDeviceCS", DeviceTypeForMeasurementDataWrapper.Photometric);

                // The overall Analysis must be read before the rules, because each rule is given
                // it in its own Analysis call.
                Analysis = XmlValues.Analysis(root, "Analysis", AnalysisType.dE76);
                Max_dE = XmlValues.Double(root, "Max_dE", double.MaxValue);
                Avg_dE = XmlValues.Double(root, "Avg_dE", double.MaxValue);
                Quantile = XmlValues.Int(root, "Quantile", 0);
                // QuantileChecked is derived rather than read: a Quantile of 95 gives true, and a
                // Quantile of 0 gives false.
                QuantileChecked = Quantile > 0;
                ISONormVersion = XmlValues.Enum(root, "IsoNormVersion", ISONormVersionEnum.None);

                // Without a SpotColorGeneralRule group, the spot values are looked for directly
                // under the root; GetXml leaves the group out when SpotColorAnalysis is None.
                XmlNode spotRuleNode = root.SelectSingleNode("SpotColorGeneralRule") ?? root;
                SpotColorAnalysis = XmlValues.Analysis(spotRuleNode, "SpotColor_Analysis", AnalysisType.None);
                SpotColorMaxDeltaE = XmlValues.Double(spotRuleNode, "SpotColor_Max_dE", 0);

                // Clearing first makes a load replace the patches of an earlier load rather than
                // add to them.
                Patches.Clear();
                foreach (XmlNode patchNode in root.SelectNodes("Patch"))
                {
                    // The ink and Lab values may sit in Ink and Lab child elements or directly in
                    // Patch; GetXml writes them directly, and the fallback to the patch node reads
                    // them back.
                    XmlNode inkNode = patchNode.SelectSingleNode("Ink") ?? patchNode;
                    PatchOfStandard patch = new PatchOfStandard();
                    patch.Ink = XmlValues.Cmyk(inkNode);
                    patch.Target = XmlValues.Lab(patchNode.SelectSingleNode("Lab") ?? patchNode);
                    Patches.Add(patch);
                }

                Rules.Clear();
                foreach (XmlNode ruleNode in root.SelectNodes("Rules"))
                {
                    RuleOfStandard rule = new RuleOfStandard();
                    // Each RuleName holds one translation, kept as a Culture/Text pair in document
                    // order.
                    foreach (XmlNode nameNode in ruleNode.SelectNodes("RuleName"))
                    {
                        rule.Names.Add(new KeyValuePair<string, string>(XmlValues.Text(nameNode, "Culture"), XmlValues.Text(nameNode, "Text")));
                    }
                    rule.RuleType = XmlValues.Enum(ruleNode, "RuleType", RuleType.avg);
                    rule.Criteria = XmlValues.Double(ruleNode, "Criteria", double.MaxValue);
                    // The standard's overall Analysis is passed here as the rule's default, which
                    // is why it is read before this loop.
                    rule.Analysis = XmlValues.Analysis(ruleNode, "Analysis", Analysis);
                    // Each Fields element is one CMYK combination of the rule; GetXml writes one
                    // element per combination.
                    foreach (XmlNode fieldNode in ruleNode.SelectNodes("Fields"))
                    {
                        rule.Fields.Add(XmlValues.Cmyk(fieldNode));
                    }
                    Rules.Add(rule);
                }

                // This check comes after all reading, so on this false return the properties
                // already hold the loaded data.
                if (patchesRequired && Patches.Count == 0)
                {
                    errorMessage = "The standard has no patches.";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any parse or conversion exception becomes a false return with its message; the
                // lists may then be partly filled.
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes the standard in the form LoadFromXml reads.
        /// </summary>
        public bool GetXml(ref string standardXml, ref string errorMessage)
        {
            try
            {
                // A fresh document is built on each call, and standardXml is assigned only once
                // building has succeeded.
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Standard");
                doc.AppendChild(root);

                XmlValues.Add(root, "Name", Name);
                XmlElement desc = XmlValues.Add(root, "MeasurementDesc", null);
                XmlValues.Add(desc, "Light", MeasurementDescription.Light.ToString());
                // The angle is written as tenDegrees, twoDegrees or degree45, which ToAngle maps
                // back: tendegrees contains ten, degree45 contains 45, and twodegrees falls
                // through to two degrees.
                XmlValues.Add(desc, "Angle", MeasurementDescription.Angle == Angle.degree10 ? "tenDegrees" : MeasurementDescription.Angle == Angle.degree2 ? "twoDegrees" : "degree45");
                XmlValues.Add(desc, "Filter", MeasurementDescription.Filter.ToString());
                XmlValues.Add(desc, "Backing", MeasurementDescription.Backing.ToString());
                XmlValues.Add(desc, "MeasurementDeviceCS", MeasurementDescription.DeviceCS.ToString());

                XmlValues.Add(root, "Analysis", XmlValues.AnalysisText(Analysis));
                XmlValues.Add(root, "Max_dE", Max_dE);
                XmlValues.Add(root, "Avg_dE", Avg_dE);
                // Quantile is written only when QuantileChecked is true, so the flag, not the
                // value, decides whether a quantile is saved.
                if (QuantileChecked)
                {
                    XmlValues.Add(root, "Quantile", Quantile);
                }
                XmlValues.Add(root, "IsoNormVersion", ISONormVersion.ToString());
                if (SpotColorAnalysis != AnalysisType.None)
                {
                    XmlElement spotRule = XmlValues.Add(root, "SpotColorGeneralRule", null);
                    XmlValues.Add(spotRule, "SpotColor_Analysis", XmlValues.AnalysisText(SpotColorAnalysis));
                    XmlValues.Add(spotRule, "SpotColor_Max_dE", SpotColorMaxDeltaE);
                }

                foreach (PatchOfStandard patch in Patches)
                {
                    XmlElement patchNode = XmlValues.Add(root, "Patch", null);
                    // CMYK and L, a, b go straight into Patch without Ink or Lab children; a
                    // missing Target component is written as 0 by GetValueOrDefault.
                    XmlValues.AddCmyk(patchNode, patch.Ink);
                    XmlValues.Add(patchNode, "L", patch.Target.L.GetValueOrDefault());
                    XmlValues.Add(patchNode, "a", patch.Target.A.GetValueOrDefault());
                    XmlValues.Add(patchNode, "b", patch.Target.B.GetValueOrDefault());
                }

                foreach (RuleOfStandard rule in Rules)
                {
                    XmlElement ruleNode = XmlValues.Add(root, "Rules", null);
                    foreach (KeyValuePair<string, string> name in rule.Names)
                    {
                        XmlElement nameNode = XmlValues.Add(ruleNode, "RuleName", null);
                        XmlValues.Add(nameNode, "Text", name.Value);
                        XmlValues.Add(nameNode, "Culture", name.Key);
                    }
                    XmlValues.Add(ruleNode, "RuleType", rule.RuleType.ToString());
                    XmlValues.Add(ruleNode, "Criteria", rule.Criteria);
                    XmlValues.Add(ruleNode, "Analysis", XmlValues.AnalysisText(rule.Analysis));
                    foreach (Cmyk field in rule.Fields)
                    {
                        XmlValues.AddCmyk(XmlValues.Add(ruleNode, "Fields", null), field);
                    }
                }

                // On success errorMessage keeps whatever the caller passed in.
                standardXml = doc.OuterXml;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// True when every wedge patch has a standard patch with the same ink (to 0.1 %).
        /// </summary>
        public bool ArePatchesCompatibleWithWedge(List<PatchOfWedge> wedgePatches)
        {
            // A null list or a different count fails before any ink is compared; for example, 40
            // wedge patches against 42 standard patches give false.
            if (wedgePatches == null || wedgePatches.Count != Patches.Count)
            {
                return false;
            }

            foreach (PatchOfWedge wedgePatch in wedgePatches)
            {
                // Any standard patch with the same ink matches a wedge patch, so the order of the
                // two lists does not matter.
                if (!Patches.Exists(p => SameInk(p.Ink, wedgePatch.Ink)))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool SameInk(Cmyk first, Cmyk second)
        {
            // Each channel is rounded to one decimal before comparing: 50.04 and 49.96 both become
            // 50.0 and match, while 50.04 and 50.06 become 50.0 and 50.1 and do not. Math.Round
            // rounds midpoints to even by default, so 0.25 becomes 0.2.
            return Math.Round(first.Cyan, 1) == Math.Round(second.Cyan, 1) &&
                   Math.Round(first.Magenta, 1) == Math.Round(second.Magenta, 1) &&
                   Math.Round(first.Yellow, 1) == Math.Round(second.Yellow, 1) &&
                   Math.Round(first.Black, 1) == Math.Round(second.Black, 1);
        }

        private static Angle ToAngle(string text)
        {
            // Null or empty text, and any text matched by neither check below, gives two degrees.
            text = (text ?? string.Empty).ToLowerInvariant();
            // The ten check runs before the 45 check, so a text holding both, such as 10/45, is
            // read as ten degrees.
            if (text.Contains("ten") || text.Contains("10"))
            {
                return Angle.degree10;
            }
            if (text.Contains("45"))
            {
                return Angle.degree45;
            }
            return Angle.degree2;
        }
    }
}
