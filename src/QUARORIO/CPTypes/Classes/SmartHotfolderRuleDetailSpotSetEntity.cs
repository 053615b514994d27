/*
 * Holds a name, priority, active flag and gradation text as plain auto-properties, with no logic
 * or validation.
 */
namespace QUARORIO.CPTypes.Classes
{
    public class SmartHotfolderRuleDetailSpotSetEntity
    {
        public string Name { get; set; }

        public int Priority { get; set; }

        public bool Active { get; set; }

        public string Gradation { get; set; }
    }
}
