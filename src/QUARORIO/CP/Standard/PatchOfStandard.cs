/*
 * Pairs an ink index with a target Lab value for one patch. Both objects are created once and
 * never replaced, so ChangeTargetLab copies L, a and b into the existing target and references
 * from Target stay current.
 */
namespace QUARORIO.CP.Standard
{
    public class PatchOfStandard
    {
        private readonly PCIMultiColorIndex _ink = new PCIMultiColorIndex();
        private readonly BasicTypes.Definitions.Lab _target = new BasicTypes.Definitions.Lab();

        public PCIMultiColorIndex Ink
        {
            get
            {
                return _ink;
            }
        }

        public BasicTypes.Definitions.Lab Target
        {
            get
            {
                return _target;
            }
        }

        public void ChangeTargetLab(BasicTypes.Definitions.Lab lab)
        {
            _target.L = lab.L;
            _target.a = lab.a;
            _target.b = lab.b;
        }
    }
}
