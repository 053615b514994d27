/*
 * Value pairing a rule's name with its Guid id.
 */
using System;

namespace QUARORIO.CP.JobImageDlg
{
    public struct RuleItem
    {
        public string Name;
        public Guid Id;
    }
}
