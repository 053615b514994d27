/*
 * Converts label XML to an ILabel and back, without the XML declaration.
 */
using System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.Labels
{
    public interface ILabelsTool
    {
        ILabel GetLabel(String labelXml);

        String GetLabelXmlWithoutDeclaration(ILabel label);
    }
}
