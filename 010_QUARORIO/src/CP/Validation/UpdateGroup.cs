using QUARORIO.CPTypes;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Names follow Scope_Aspect, where the prefix is the level whose change triggers revalidation.
    /// Values are implicit and sequential, for example Job_Printer is 8. Inserting a member
    /// renumbers every later one, so append new members if values are stored or compared
    /// numerically.
    /// </summary>
    public enum UpdateGroup
    {
        /// <summary>
        /// Zero, so an unset UpdateGroup reads as Unknown_Unknown.
        /// </summary>
        Unknown_Unknown = 0,

        Common_Error,

        // errors for job root according to changes done on root
        JobRoot_Common,
        JobRoot_Layout,

        Job_AddJobElement,
        Job_RemoveJobElement,
        Job_RemoveJobStripOrLabelElement,

        // for job and all jobelements
        Job_Common,

        // errors comes are at job level
        Job_Printer,
        Job_PaperSize,
        Job_Layout,
        Job_ColorProcessCalibration,
        Job_SpotColorDB,
        Job_SpotColorSet,
        Job_Paper,
        Job_CaliContainer,
        Job_JobElementOperation,
        Job_AddLayerJob,
        Job_RemoveLayerJob,
        Job_OpenColor,
        Job_PaperTint,
        Job_ProofJobticketValues,
        Job_Name,
        Job_OpenColorFilter,
        Job_CxfColors,

        // subjob updates
        SideJob_AddJobElement,
        SideJob_RemoveJobElement,
        SideJob_Common,
        SideJob_Layout,
        SideJob_LayoutTranslation,

        LayerJob_Common,

        // errors comes are at frame level
        Frame_Common,
        Frame_Layout,
        Frame_LayoutTranslation,
        Frame_PaperSize,
        Frame_AddJobElement,
        Frame_RemoveJobElement,

        Strip_Common,
        Strip_Layout,
        Strip_Channels,
        Strip_ChannelOrder,

        JobStrip_Common,
        JobStrip_Layout,
        JobStrip_ColorProcessStandard,
        JobStrip_MeasurementTerms,
        JobStrip_Background,

        Label_Common,
        Label_Layout,

        // errors comes are at image level
        Image_Layout,
        Image_LayoutTranslation,
        Image_Common,
        Image_ScreenInfo,
        Image_Channel,
        Image_ChannelOrder,
        Image_ColorProcessStandard,
        Image_AddJobElement,
        Image_RemoveJobElement,
        Image_State,
        Image_RIP,
        Image_CTFileOffset,
        Image_CleanupBackup,
        Image_Files,
        Image_StandardDetail,
        Image_Background,
        Image_OpenColor,
        Image_LastChannelOrderCreationMethod,
        Image_StripScreeningAngle,

        CutImage_Common,
        CutImage_Layout,
        CutImage_LayoutTranslation,
        CutImage_RIP,
        CutImage_CutPath,

        Hotfolder_Common,
        Hotfolder_Input,
        Hotfolder_Workflow,
        Hotfolder_CleanupBackup,
        Workflow_Common,
        Workflow_Layout,
        Workflow_ScreenInfo,
        Workflow_Separation,
        Workflow_Input,
        Workflow_RIP,
        Workflow_ColorProcessStandard,
        Workflow_ColorProcessCalibration,
        Workflow_PaperSize,
        Workflow_JobElement,
        Workflow_CleanupBackup,
        Workflow_Printer,
        Workflow_Filter,
        Workflow_Background,

        /// <summary>
        /// Workflow counterparts of Job_SpotColorDB and Job_SpotColorSet.
        /// </summary>
        Workflow_SpotColorDB,
        Workflow_SpotColorSet,

        Workflow_PrinterRelated,

        NestingTemplate_Common,
        NestingTemplate_Layout,

        Pattern_Input,
        Pattern_Filter,
        Pattern_Files,
        Filter_Profile,
        Filter_FileName
    }
}
