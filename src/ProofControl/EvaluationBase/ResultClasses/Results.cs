using System.Collections.Generic;
using System.Xml;
using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.ResultClasses
{
    /// <summary>
    /// Outcome of a proof control evaluation. GetXml writes root "Results" with Result ("Passed"
    /// or "Rejected"), Max_dE, Avg_dE, Quantile (when checked), IsoNormVersion, one Rules element
    /// per rule (Rule_dE, Result) and one Patch per patch (C, M, Y, K, dE, Result); this is what
    /// ProofControlResult reads from ProofControlData/Results.
    /// </summary>
    public class Results
    {
        public Results()
        {
            Rules = new List<RuleOfResult>();
            Patches = new List<PatchOfResults>();
        }

        public List<RuleOfResult> Rules { get; private set; }

        public List<PatchOfResults> Patches { get; private set; }

        public double Max_dE { get; set; }

        public double Avd_dE { get; set; }

        public bool QuantileChecked { get; set; }

        public double Quantile { get; set; }

        public ISONormVersionEnum ISONormVersion { get; set; }

        public ResultEnum Result { get; set; }

        public string GetXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Results");
            doc.AppendChild(root);

            XmlValues.Add(root, "Result", Result.ToString());
            XmlValues.Add(root, "Max_dE", Max_dE);
            XmlValues.Add(root, "Avg_dE", Avd_dE);
            if (QuantileChecked)
            {
                XmlValues.Add(root, "Quantile", Quantile);
            }
            XmlValues.Add(root, "IsoNormVersion", ISONormVersion.ToString());

            foreach (RuleOfResult rule in Rules)
            {
                XmlElement ruleNode = XmlValues.Add(root, "Rules", null);
                XmlValues.Add(ruleNode, "Rule_dE", rule.Rule_dE);
                XmlValues.Add(ruleNode, "Result", rule.Result.ToString());
            }

            foreach (PatchOfResults patch in Patches)
            {
                XmlElement patchNode = XmlValues.Add(root, "Patch", null);
                XmlValues.AddCmyk(patchNode, patch.Ink);
                XmlValues.Add(patchNode, "dE", patch.dE);
                XmlValues.Add(patchNode, "Result", patch.Result.ToString());
            }

            return doc.OuterXml;
        }
    }
}
