/*
 * Looks up one channel mapping rule entity by ID or by name, and is hidden from COM.
 */
using QUARORIO.CPTypes.Classes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    [ComVisibleAttribute(false)]
    public interface IDbChannelMappingRule
    {
        ChannelMappingRuleEntity Get(Guid id);
        ChannelMappingRuleEntity Get(string name);
    }
}
