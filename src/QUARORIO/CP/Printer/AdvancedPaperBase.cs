/*
 * Abstract base for paper descriptions identified by a paper-type Guid, serialized as an
 * AdvancedPaper node whose PaperType is a child node. Subclasses supply ToString, CopyData and
 * Clone. The copying constructor sets the type first and then passes a non-null legacy source to
 * the subclass's CopyData. With a null source, only the type is set.
 */
using QUARORIO.CPTypes.Printer;
using System;
using System.Collections.Generic;
using QUARORIO.Tools.XML;
using Newtonsoft.Json;

namespace QUARORIO.CP.Printer
{

  [QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
  public abstract class AdvancedPaperBase : IAdvancedPaper, IAdvancedPaperLegacy, ICloneable
  {
    protected Guid _paperType = Guid.Empty;
    public AdvancedPaperBase(Guid paperType)
    {
      _paperType = paperType;
    }

    public AdvancedPaperBase(Guid paperType, IAdvancedPaperLegacy iOriginal) : this(paperType) {
      if(iOriginal != null)CopyData(iOriginal);
    }

    [QUARORIOXmlSerializeProperty(NodeName = "PaperType")]
    public Guid PaperType
    {
      get { return _paperType; }
      set { _paperType = value; }
    }

    public abstract override string ToString();
    public abstract void CopyData(IAdvancedPaperLegacy from);
    
    public abstract object Clone();

    public virtual void WriteDiagnosticParameters(DiagnosticUseCase useCase, Dictionary<string, string> sink) {}

    /// <summary>
    /// Only PaperType is compared, so two papers of the same type count as equal whatever else they
    /// hold; toCompare must not be null.
    /// </summary>
    public virtual bool IsEqualTo(IAdvancedPaper toCompare) {
      return (PaperType == toCompare.PaperType);
    }
  } 
}
