/*
 * Kinds of data an import can hold, from proof standards and spot colors to media, templates and
 * rules, with None as the zero default.
 */
namespace QUARORIO.CPTypes.ExportImport
{
    public enum ImportDataType
    {
        None,
        ProofStandard,
        ProofStandardDetail,
        SpotColor,
        SpotColorDetail,
        Hotfolder,
        Workflow,
        Media,
        CaliContainer,
        MediaSize,
        Pattern, 
        FilterTemplate,
        NestingTemplate,          
        Strip,
        ChannelMappingRule,
        SmartHotfolderRule,
        DBLabelTemplate
    }
}
