/*
 * Describes a logged job record as flat string properties, plus lists of image, message and
 * standard parameters.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;


namespace QUARORIO.CPTypes.System
{
    public interface ILogJobInfo
    {
        #region Job Properties
        String JobId { get; set; }
        String JobName { get; set; }
        String JobState { get; set; }
        String JobType { get; set; }
        String NestingTemplate { get; set; }
        String Printer { get; set; }
        String PrinterStandard { get; set; }
        String MxProfile { get; set; }
        String IccSettings { get; set; }        
        /// <summary>
        /// Sizes, counts, timestamps and usage figures are all typed as String, so callers must
        /// format and parse these values themselves.
        /// </summary>
        String JobFrameWidth { get; set; }
        String JobFrameHeight { get; set; }        
        String Created { get; set; }
        String Printed { get; set; }        
        String Priority { get; set; }
        String Copies { get; set; }
        String MediaUsagePerJob { get; set; }
        String MediaUsagePerImage { get; set; }
        String InkUsagePerJob { get; set; }
        String InkUsagePerImage { get; set; }
        String UsedMediaType { get; set; }
        String UserId { get; set; }

        // for pdf images
        String PDFFormat { get; set; }
        String EmbeddedOutputIntent { get; set; }
        #endregion


        /// <summary>
        /// Each list property has a setter, so the whole list can be replaced and not only its
        /// items.
        /// </summary>
        List<ImageParams> Images { get; set; }
        List<MessageParams> Messages { get; set; }
        List<StandardParams> Standards { get; set; }  
    }
}
