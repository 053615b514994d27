/*
 * Registers a printer model through its attributes and gives it its own Caliset instance
 * configuration, which offers two ink sets. The selected ink set, held in the inherited InkSet
 * index, becomes a single capability option carrying that ink set's display name.
 */
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("ProofMaster LR")]
    [QUARORIOId("6E0FD79F-2E4E-4725-B2EB-0CB07390A509")]
    [QUARORIOLicense(3612)]
    [QUARORIOImage("ProofMaster_LR")]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    internal class ProofJetF780 : RolandVs
    {
        public class InstanceConfigurationForCaliset : Versa.RolandVersa.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Both arguments are ignored. The item values 0 and 1 equal the items' positions in
            /// the list, so Options can index this list directly by InkSet.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return
                   new QUARORIOPropertyItemCollection
                    {
                        new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKLcLmLk, 0),
                        new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKLcLmLkW, 1)
                    };
            }

            protected override IEnumerable<ICapOption> Options
            {
                get
                {
                    // A negative InkSet means no ink set is chosen, and callers then get null
                    // rather than an empty sequence.
                    if (InkSet < 0)
                        return null;

                    // Passing nulls works because GetInks ignores its arguments. This line expects
                    // InkSet to be 0 or 1; for example, 1 yields the second item's display name.
                    ICapOption inkSetOption = new PrnShared.Roland.VersaCamm.CapabilitiesProofJetF780.RlInkSet(GetInks(null, null)[InkSet].DisplayName);

                    return new[] { inkSetOption };
                }
            }
        }
    }
}
