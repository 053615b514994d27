/*
 * Validatable profile settings: a database connection, next-gen and dot-proof flags, and the
 * linked OpenColor project's ID, name, keywords and last change, written by GetXml and read by
 * SetXml, which returns a bool.
 */
using System;
using QUARORIO.BasicTypes.Interfaces;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IMxnStandardProperties : IValidate
    {
        string DatabaseConnection { get; set; }
        bool UseNextGenProfiles { get; set; }
        bool UseDotProofProject { get; set; }
        Guid OpenColorProjectId { get; set; }
        string OpenColorProjectName { get; set; }
        string Keywords { get; set; }
        DateTime OpenColorProjectLastChange { get; set; }
        
        bool SetXml(string serXml);

        string GetXml();
    }
}
