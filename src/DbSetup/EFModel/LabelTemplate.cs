/*
 * Entity for a named label template of a CategoryType, stored as XML with a designer file path,
 * optional ContextId and UserDefined flag.
 */
using System;

namespace DbSetup.EFModel;

public class LabelTemplate
{
    public Guid ID { get; set; }

    public Guid? ContextId { get; set; }

    public string Name { get; set; }

    public string CategoryType { get; set; }

    public string LabelDesignerFilepath { get; set; }

    public string LabelTemplateXml { get; set; }

    public bool UserDefined { get; set; }
}
