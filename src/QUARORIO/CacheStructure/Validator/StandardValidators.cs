/*
 * ImageCommonValidator finds the first image child of a frame or sheet element and adds one
 * Sharpening result entry for it to the caller's list. Up to three errors can go into that entry:
 * active sharpening with proof type 0, a non-1-bit image that is not a RIP candidate with proof
 * type 0 and a non-MXN standard, and internal measurement with no chart ID on a file the charts
 * repository does not know as a chart. Instances come only from Create, which stores the
 * repository for the third check. SharpnessError is a serializable error preset to the Sharpening
 * group, rank 1, priority 1.
 */
using System;

using System.Collections.Generic;

using BasicTools.Logging;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;

using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CacheStructure.Validator
{
    using Properties = QUARORIO.Localized.Resources.Properties;
    /// <summary>
    /// Checks only the first image child of a frame or sheet. With no image, success is returned
    /// and no result entry is added.
    /// </summary>
    internal sealed class ImageCommonValidator : IValidator<IJobElement>
    {
        /// <summary>
        /// Assigned only through Create; it is read only when an image measures internally and has
        /// no chart ID, because the &amp;&amp; chain stops earlier otherwise.
        /// </summary>
        IChartsRepository _chartsRepository;

        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IImage image = null;
            // The cast throws InvalidCastException if the element does not implement IChilds.
            foreach (IJobElement iElement in ((IChilds)jobElement).ReadOnlyChildsList)
            {
                if (iElement is IImage)
                {
                    image = iElement as IImage;
                    break;
                }
            }

            if (image == null)
                return QuarorioResultFactory.GetSuccess();

            // The entry is added before any check runs, so an image with no errors still leaves an
            // entry in valResults.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(image, UpdateGroup.Sharpening);

            valResults.Add(valRes);

            // Sharpening is reported as an error when the proof type is 0 and sharpening is
            // active.
            if (image.SharpeningParameters.CurrentSharpness != QUARORIO.Types.SharpnessMethodType.None && image.ColorProcess != null && image.ColorProcess.ProofType == 0)
            {
                var error = new ColorError<IJobElement>(image)
                {
                    GroupID = UpdateGroup.Sharpening,
                    Description = Properties.Resources.ErrMsg_NoSharpDP
                };

                valRes.errors.Add(error);
            }

            // Reads ColorProcess with the same null check used above.
            if (image.SourceImageDescription.BitsPerChannel != 1 &&
                !QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(image) &&
                image.ColorProcess != null &&
                image.ColorProcess.ProofType == 0 &&
                image.ColorProcess.TypeOfStandardDefinition != StandardType.MXN)
            {
                var error = new ColorError<IJobElement>(image)
                {
                    GroupID = UpdateGroup.Sharpening,
                    Description = Properties.Resources.Dialog_Standard_MxnContoneWrongTypeTip
                };

                valRes.errors.Add(error);
            }
            
            // Internal measurements without chart.
            if (image.MeasureInternal && string.IsNullOrEmpty(image.ChartIDString) && !_chartsRepository.IsChart(image.FilePathName))
            {
                // Rank2 is set only here; the other two errors set no rank.
                var error = new ColorError<IJobElement>(image)
                {
                    Rank = MsgRank.Rank2,
                    GroupID = UpdateGroup.Sharpening,
                    Description = Properties.Resources.WrnMsg_AutomaticMeasurementNotPossibleFormat(image.FilePathName)
                };

                valRes.errors.Add(error);
            }
            // The result is success even when errors were added, so callers must inspect
            // valResults to find them.
            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.FrameAndSheet; }
        }

        private ImageCommonValidator(IChartsRepository chartsRepository)
        {
            _chartsRepository = chartsRepository;
        }

        public static ImageCommonValidator Create(IChartsRepository chartsRepository)
        {
            return new ImageCommonValidator(chartsRepository);
        }
    }

    [Serializable]
    public class SharpnessError<T> : ErrorBase<T> where T : IElement
    {
        /// <summary>
        /// Carries the same message as the first sharpening check in ImageCommonValidator.
        /// </summary>
        public SharpnessError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.Sharpening;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrMsg_NoSharpDP;
            _priority = 1;
            _item = item;
        }
    }
}
