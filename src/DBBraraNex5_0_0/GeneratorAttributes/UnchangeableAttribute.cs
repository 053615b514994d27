/*
 * Class-only marker attribute; it has no members and carries no data.
 */
using System;

namespace DBBraraNex5_0_0.GeneratorAttributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UnchangeableAttribute : Attribute
    {
    }
}
