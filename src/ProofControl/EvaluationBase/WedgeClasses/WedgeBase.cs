using System;
using System.Collections.Generic;
using System.Xml;
using ProofControl.EvaluationBase.CommonClasses;

namespace ProofControl.EvaluationBase.WedgeClasses
{
    /// <summary>
    /// A proof control wedge (strip definition): root "Wedge" with Name, RowsPerWedge,
    /// PatchesPerRow and Ink/Patch (C, M, Y, K) in row order.
    /// </summary>
    public class WedgeBase
    {
        public WedgeBase()
        {
            Name = string.Empty;
            Patches = new List<PatchOfWedge>();
        }

        public string Name { get; set; }

        public int RowsPerWedge { get; set; }

        public int PatchesPerRow { get; set; }

        public List<PatchOfWedge> Patches { get; set; }

        /// <summary>
        /// Reads the wedge; false with a message when it is no wedge or its patch count does not
        /// fill its rows.
        /// </summary>
        public bool LoadFromXml(string wedgeXml, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(wedgeXml);
                XmlElement root = doc.DocumentElement;
                if (root.Name != "Wedge")
                {
                    errorMessage = "The root element is not Wedge.";
                    return false;
                }

                Name = XmlValues.Text(root, "Name") ?? string.Empty;
                RowsPerWedge = XmlValues.Int(root, "RowsPerWedge", 0);
                PatchesPerRow = XmlValues.Int(root, "PatchesPerRow", 0);
                Patches = new List<PatchOfWedge>();
                foreach (XmlNode patchNode in root.SelectNodes("Ink/Patch"))
                {
                    Patches.Add(new PatchOfWedge { Ink = XmlValues.Cmyk(patchNode) });
                }

                if (Patches.Count == 0 || Patches.Count != RowsPerWedge * PatchesPerRow)
                {
                    errorMessage = string.Format("The wedge has {0} patches for {1} rows of {2}.", Patches.Count, RowsPerWedge, PatchesPerRow);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
    }
}
