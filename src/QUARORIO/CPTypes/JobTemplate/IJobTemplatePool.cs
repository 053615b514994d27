using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using QUARORIO.CPTypes.System;
using static QUARORIO.CPTypes.Image.ChannelOrder.Method;

namespace QUARORIO.CPTypes.JobTemplate
{
    /// <summary>
    /// Each Set method returns bool, so callers learn whether the default was stored.
    /// </summary>
    public interface IJobTemplatePool
    {
        String GetJobTemplateParams(Guid jobTemplateID);
        String GetJobElementDefaults(Guid jobTemplateID);
        void UpdateTemplatePool();

        bool SetJobLabelDefaults(ICPSystem cpSystem, ILabel jobDefaultLabel);
        bool SetImageLabelDefaults(ICPSystem cpSystem, ILabel imageDefaultLabel);
        bool SetJobMarksDefaults(ICPSystem cpSystem, IFrame jobDefaultFrame);
        bool SetJobStripDefaults(ICPSystem cpSystem, List<IJobStrip> strips);
        bool SetImageStripDefaults(ICPSystem cpSystem, List<IStrip> strips);
        bool SetJobPriorityAndCopies(int priority, int copies);
        bool SetJobCleanupParams(ICPSystem cpSystem, IImage img);
        bool SetPrinterTypeRipProperties(ICPSystem cpSystem, IImage img, Guid printer);
        bool SetSharpnessDefaults(ICPSystem cpSystem, IImage img);
        bool SetPaperTintSimulationDefault(bool paperTintSimulation);
        bool SetGaplessPaperTintDefault(bool gaplessPaperTintSimulation);
        bool SetScreensetComboboxDefaultSelection(string defaultSelection);
        string GetScreensetComboboxDefaultSelection();
        bool SetJobSpotColorPriorityDefaults(string spotSetItemsXml, Guid calibrationContainerID, Guid paperTypeID);
        /// <summary>
        /// Method comes from the using static import of the channel order namespace.
        /// </summary>
        bool SetJobImageChannelPrintOrderDefaults(Method channelOrderingMethod);
    }


    // ReSharper disable InconsistentNaming
    [Guid("7D3CD0B4-4041-483d-81AB-5A240208B52B")]
    public enum JobTemplateLayout
    {
        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_topLeft,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_topMiddle,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_topRight,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_middleLeft,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_CenterFrame,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_middleRight,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_bottomLeft,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_bottomCenter,

        /// <summary>
        /// Element: Custom JobTemplateLayout element
        /// </summary>
        jtLayoutPosition_bottomRight,
    }
}
