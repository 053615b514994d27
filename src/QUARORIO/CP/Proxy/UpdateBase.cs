namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// Values follow declaration order, so NoElement is 0 and the default; add members at the end.
    /// ValidationRootElement is true for Job, SideJob, LayerJob, Frame, CutImage, Hotfolder,
    /// Workflow and NestingTemplate, and false for NoElement, JobRoot, Image, Strip, JobStrip and
    /// Label.
    /// </summary>
    public enum UpdateBase
    {
        /// <summary>
        /// change does not refer to a SideJob or Job or LayerJob
        /// </summary>
        [ValidationRootElement(false)]
        NoElement,
        /// <summary>
        /// Job root is changed
        /// </summary>
        [ValidationRootElement(false)]
        JobRoot,

        /// <summary>
        /// job is changed
        /// </summary>
        [ValidationRootElement(true)]
        Job,

        /// <summary>
        /// sideJob is changed
        /// </summary>
        [ValidationRootElement(true)]
        SideJob,

        /// <summary>
        /// layerJob is changed
        /// </summary>
        [ValidationRootElement(true)]
        LayerJob,

        /// <summary>
        /// frame is changed
        /// </summary>
        [ValidationRootElement(true)]
        Frame,

        /// <summary>
        /// Image is changed
        /// </summary>
        [ValidationRootElement(false)]
        Image,

        /// <summary>
        /// cut image is changed
        /// </summary>
        [ValidationRootElement(true)]
        CutImage,

        /// <summary>
        /// Strip (with separations) is changed
        /// </summary>
        [ValidationRootElement(false)]
        Strip,

        /// <summary>
        /// JobStrip is changed
        /// </summary>
        [ValidationRootElement(false)]
        JobStrip,

        /// <summary>
        /// Label is changed
        /// </summary>
        [ValidationRootElement(false)]
        Label,

        /// <summary>
        /// Hotfolder is changed
        /// </summary>
        [ValidationRootElement(true)]
        Hotfolder,

        /// <summary>
        /// Workflow is changed
        /// </summary>
        [ValidationRootElement(true)]
        Workflow,

        /// <summary>
        /// NestingTemplate is changed
        /// </summary>
        [ValidationRootElement(true)]
        NestingTemplate
    }
}
