/*
 * Checks the values that a proof job ticket sets on a job's images and records each problem as a
 * high-rank error on one validation result grouped under CreateOrImportJob. Validate adds that
 * result to the caller's list before anything else, so every element gets an entry, even a non-job
 * element or a clean job. It then walks each image whose process definition is set and, for
 * ImageDef instances, calls one helper per section the ticket filled in. The helpers compare
 * ticket values with the image's resolved color process, the printer, standard, spot color and
 * remote site pools, the database entities, the workflow cache and files on disk. The workflow id
 * comes from the first frame holding the image and feeds the printer-in-use and hotfolder lookups;
 * both return paths of Validate report success, so findings travel only through the errors list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BasicTools.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using ColorSpace = QUARORIO.CPTypes.Types.ColorSpace;
using IJob = QUARORIO.Caching.Interfaces.IJob;
using SharpnessMethodType = QUARORIO.Types.SharpnessMethodType;
using Sharpening = QUARORIO.CPTypes.Classes.JobTicket.Sharpening;

namespace QUARORIO.CacheStructure.Validator
{
    using File = System.IO.File;
    /// <summary>
    /// Validator for job elements that only reads its dependencies; the fields are assigned once in
    /// the constructor and never changed, so one instance can be reused for several jobs in turn.
    /// </summary>
    internal sealed class JobProofJobticketValuesValidator : IValidator<Caching.Interfaces.IJobElement>
    {
        /// <summary>
        /// Cyan, Magenta, Yellow and Black are lowered in ValidateChannelMappingRule to name
        /// process channels when matching them with a rule's input channel name.
        /// </summary>
        private const string BLACK_STR = "Black";
        private const string BLUE_STR = "Blue";
        private const string CYAN_STR = "Cyan";
        private const string GREEN_STR = "Green";
        private const string MAGENTA_STR = "Magenta";
        private const string RED_STR = "Red";
        private const string YELLOW_STR = "Yellow";
        /// <summary>
        /// Compared without a leading dot against the lower-cased profile name through EndsWith, so
        /// "Proof.MXD" and "proof.mxd" both count as mxd files.
        /// </summary>
        private const string FILE_EXTENSION_MXD = "mxd";
        private const string FILE_EXTENSION_MX5 = "mx5";
        /// <summary>
        /// Stripped from channel names before comparing them with rule input channel names; for
        /// example "Multi ICC: Orange" becomes "Orange".
        /// </summary>
        public const string MULTI_ICC_PREFIX = "Multi ICC: ";
        private IEntityCache<Types.IWorkflow> _workflowCache;
        private CPTypes.System.IPrinterPool _printerPool;
        private CPTypes.System.IStandardPool _standardPool;
        private CPTypes.System.ISpotColorPool _spotColorPool;
        private CPTypes.System.IRemoteSitePool _remoteSitePool;
        /// <summary>
        /// May be null because the constructor parameter is optional;
        /// ValidateColorManagementCustomStandard reads it for the licence checks on mx5 and mxd
        /// profile names.
        /// </summary>
        private IProductInfo _productInfo;
        /// <summary>
        /// Optional as well; GetHotfolder returns null when it is missing, while the channel
        /// mapping rule lookups call it directly.
        /// </summary>
        private IDBEntities _dbEntites;
        private IDbCommon _dbCommon;

        /// <summary>
        /// The group is fixed and does not depend on the element being validated.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.Standard; }
        }

        /// <summary>
        /// Only stores the references; nothing is loaded or checked until Validate runs.
        /// </summary>
        internal JobProofJobticketValuesValidator(IEntityCache<Types.IWorkflow> workflowCache, CPTypes.System.IPrinterPool printerPool, CPTypes.System.IStandardPool standardPool, CPTypes.System.ISpotColorPool spotColorPool, CPTypes.System.IRemoteSitePool remoteSitePool, IDbCommon dbCommon, IProductInfo productInfo = null, IDBEntities dbEntites = null)
        {
            _workflowCache = workflowCache;
            _printerPool = printerPool;
            _standardPool = standardPool;
            _spotColorPool = spotColorPool;
            _remoteSitePool = remoteSitePool;
            _productInfo = productInfo;
            _dbEntites = dbEntites;
            _dbCommon = dbCommon;
        }

        /// <summary>
        /// Adds exactly one result to valResults per call and fills its errors list through the
        /// helpers; the list itself is not replaced, only appended to.
        /// </summary>
        public IQuarorioResult Validate(Caching.Interfaces.IJobElement jobElement, ref IList<IValidatorResult<Caching.Interfaces.IJobElement>> valResults)
        {
            // The result is created and registered before the type check, so callers can count one
            // entry per validated element whatever its type.
            IValidatorResult<Caching.Interfaces.IJobElement> valRes = new ValidationResult<Caching.Interfaces.IJobElement>(jobElement, UpdateGroup.CreateOrImportJob);
            valResults.Add(valRes);

            // Elements that are not jobs pass with an empty result.
            if (!(jobElement is Caching.Interfaces.IJob))
                return QuarorioResultFactory.GetSuccess();

            // The job name is checked once per job, before any image is looked at.
            ValidateJobName(jobElement as Caching.Interfaces.IJob, ref valRes);

            // Only images whose ticket brought a process definition are visited; images without
            // one have nothing to compare.
            var images = JobTreeFilter<Caching.Interfaces.IImage>.FilterJobTree(jobElement, i => i.SourceImageDescription.ProcessDefinition != null);
            foreach (var image in images)
            {
                // Other IImage implementations are skipped silently, since the helpers need
                // ImageDef members such as ColorProcess and Channels.
                if (image is ImageDef)
                {
                    var imageDef = image as ImageDef;
                    // Frames are matched by holding this image directly in their child list; when
                    // none does, workflowId stays Guid.Empty and the workflow cache lookups in the
                    // helpers receive that empty id.
                    var frames = JobTreeFilter<Caching.Interfaces.IFrame>.FilterJobTree(jobElement, (f) => f.ReadOnlyChildsList.Contains(image));
                    var workflowId = Guid.Empty;
                    if (frames.Count > 0)
                    {
                        workflowId = frames[0].WorkflowID; // Enough to get the WF from the first Frame
                    }
                    // Each ticket section is checked only when present, and the sections are
                    // independent, so one image can collect errors from several helpers.
                    if (imageDef.SourceImageDescription.ProcessDefinition.OutputDevice != null)
                    {
                        // The job's printer id is passed so the chosen paper can be tied to that
                        // printer and the workflow's printer settings.
                        ValidateOutputDevicePrinterPaper((jobElement as Caching.Interfaces.IJob).Printer,
                            workflowId, imageDef.SourceImageDescription.ProcessDefinition.OutputDevice, ref valRes);
                    }

                    // Crop, scale and page checks all read the same PrintingFunction, so a null
                    // section skips all three.
                    if (imageDef.SourceImageDescription.ProcessDefinition.PrintingFunction != null)
                    {
                        ValidateCropAndScale(imageDef, imageDef.SourceImageDescription.ProcessDefinition.PrintingFunction, ref valRes);
                        ValidateMultiPage(imageDef, imageDef.SourceImageDescription.ProcessDefinition.PrintingFunction, ref valRes);
                    }

                    // All three standard checks run on the same ColorManagement section and can
                    // each add their own error.
                    if (imageDef.SourceImageDescription.ProcessDefinition.ColorManagement != null)
                    {
                        ValidateColorManagementCustomStandard(imageDef, imageDef.SourceImageDescription.ProcessDefinition.ColorManagement, ref valRes);
                        ValidateColorManagementStandardName(imageDef, workflowId, imageDef.SourceImageDescription.ProcessDefinition.ColorManagement, ref valRes);
                        ValidateColorManagementStandardId(imageDef, imageDef.SourceImageDescription.ProcessDefinition.ColorManagement, ref valRes);
                    }

                    if (imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRule != null)
                    {
                        ValidateChannelMappingRule(imageDef, imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRule, ref valRes);
                    }

                    // The rule id and rule name are looked up independently; a ticket that sets
                    // both can receive two not-found errors.
                    if (imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID != Guid.Empty)
                    {
                        ValidateChannelMappingRuleID(imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID, ref valRes);
                    }

                    if (!string.IsNullOrWhiteSpace(imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName))
                    {
                        // The name is trimmed before lookup, so " Rule A " is searched as "Rule
                        // A"; whitespace-only names never reach the lookup.
                        ValidateChannelMappingRuleName(imageDef.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName.Trim(), ref valRes);
                    }

                    // An empty path still reaches File.Exists, which returns false for it, so it
                    // yields the missing-file error.
                    if (imageDef.SourceImageDescription.ProcessDefinition.ProofControlValidation != null && imageDef.SourceImageDescription.ProcessDefinition.ProofControlValidation.FilePathName != null)
                    {
                        ValidateProofControlValidationFilePath(imageDef.SourceImageDescription.ProcessDefinition.ProofControlValidation.FilePathName, ref valRes);
                    }

                    // An empty spot set list counts as absent and skips the spot color check.
                    if (imageDef.SourceImageDescription.ProcessDefinition.SpotSets != null && imageDef.SourceImageDescription.ProcessDefinition.SpotSets.Count > 0)
                    {
                        ValidateSpotColors(imageDef, ref valRes);
                    }

                    if (imageDef.SourceImageDescription.ProcessDefinition.RemoteSite != null)
                    {
                        ValidateRemoteSiteName(imageDef, ref valRes);
                    }

                    if (imageDef.SourceImageDescription.ProcessDefinition.ColorGradationMapping != null)
                    {
                        ValidateColorGradationMapping(imageDef, ref valRes);
                    }

                    // Print order is checked only when the ticket marks it as set in the proof
                    // file; otherwise the channel order is left unchecked.
                    if (imageDef.SourceImageDescription.ProcessDefinition.IsPrintOrderSetInProofFile)
                    {
                        ValidatePrintOrder(imageDef, ref valRes);
                    }

                    if (imageDef.SourceImageDescription.ProcessDefinition.Sharpening != null)
                    {
                        ValidateSharpening(imageDef, imageDef.SourceImageDescription.ProcessDefinition.Sharpening, ref valRes);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// File.Exists also returns false for paths that are malformed or not accessible, so those
        /// cases produce the same error as a missing file.
        /// </summary>
        private void ValidateProofControlValidationFilePath(string proofControlValidationFilePathName, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (!File.Exists(proofControlValidationFilePathName))
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_ProofControlValidationPath
                };

                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Reports at most one missing spot color per image: the first enabled, non multi-ICC spot
        /// channel whose color definition was not found in the database ends the scan.
        /// </summary>
        private void ValidateSpotColors(ImageDef image, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (image == null)
                return;

            // There are cases where MXN is created from custom standard. If OpenColor profile is uploaded, then it will be stored in the SpotSets. Detail ID won't exist in SpotColorPool since the color and CGATs will be read from the profile, no need to validate here
            if (image.ColorProcess.TypeOfProfile == ProfileType.MxnProfile &&
                image.ColorProcess.StandardDetailID != Guid.Empty &&
                _standardPool.GetDetail(image.ColorProcess.StandardDetailID).MXNProperties != null &&
                _standardPool.GetDetail(image.ColorProcess.StandardDetailID).MXNProperties.OpenColorProjectId != Guid.Empty)
            {
                return;
            }

            // Disabled channels and channels without a color definition are not considered.
            foreach (Caching.Interfaces.IChannel channel in image.Channels)
            {
                if (channel.Enabled)
                {
                    Caching.Interfaces.IColorDefinitionAdmin cd = channel.ColorDefinition;
                    if (cd != null)
                    {
                        if (cd.ColorType == ColorDefinition.colorType.spotColor && !cd.IsMultiICC && cd.FoundInDB == false)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = string.Format(Resources.WorkflowJob_ProofJobticket_SpotColorNotFound, cd.ColorName),
                            };

                            valRes.errors.Add(result);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks each rule detail in order. A CMYK or Lab value out of range ends the whole method
        /// after one error, an unknown spot color id adds an error and moves on to the next detail,
        /// and a channel whose spot detail is missing adds an error and stops the channel scan for
        /// that detail only.
        /// </summary>
        private void ValidateChannelMappingRule(ImageDef image, CPTypes.Classes.ChannelMappingRuleEntity channelMappingRuleEntity, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            foreach (var ruleMapping in channelMappingRuleEntity.RuleMappingDetails)
            {
                // Each CMYK component must lie in 0 to 100; for example c = 120 or k = -1 fails,
                // while 0 and 100 pass.
                if (ruleMapping.CMYK != null)
                {
                    // validate the values
                    if (ruleMapping.CMYK.c < 0 || ruleMapping.CMYK.c > 100 || ruleMapping.CMYK.m < 0 || ruleMapping.CMYK.m > 100
                        || ruleMapping.CMYK.y < 0 || ruleMapping.CMYK.y > 100 || ruleMapping.CMYK.k < 0 || ruleMapping.CMYK.k > 100)
                    {
                        var result = new JobCommonError<Caching.Interfaces.IJobElement>
                        {
                            GroupID = UpdateGroup.CreateOrImportJob,
                            Rank = MsgRank.High,
                            Description = Resources.WorkflowJob_ProofJobticket_CMYKValueOutOfRange,

                        };

                        valRes.errors.Add(result);
                        return;
                    }
                }

                if (ruleMapping.Lab != null)
                {
                    // validate the values

                    if (ruleMapping.Lab.L < 0 || ruleMapping.Lab.L > 100 || ruleMapping.Lab.a < -128 || ruleMapping.Lab.a > 127 || ruleMapping.Lab.b < -128 || ruleMapping.Lab.b > 127)
                    {
                        var result = new JobCommonError<Caching.Interfaces.IJobElement>
                        {
                            GroupID = UpdateGroup.CreateOrImportJob,
                            Rank = MsgRank.High,
                            Description = Resources.WorkflowJob_ProofJobticket_LABValueOutOfRange,

                        };

                        valRes.errors.Add(result);
                        return;
                    }
                }

                if (ruleMapping.SpotColorId != Guid.Empty)
                {
                    // The rule's spot color must exist in the pool before its details can be
                    // matched with the image channels below.
                    var localSpot = _spotColorPool.GetSpotColor(ruleMapping.SpotColorId);
                    if (localSpot == null)
                    {
                        var result = new JobCommonError<Caching.Interfaces.IJobElement>
                        {
                            GroupID = UpdateGroup.CreateOrImportJob,
                            Rank = MsgRank.High,
                            Description = Resources.WorkflowJob_ProofJobticket_SpotColorSetNotUsed,

                        };

                        valRes.errors.Add(result);
                        continue;
                    }

                    // Every channel is compared with the rule's input channel name, so the spot
                    // detail is checked on each matching channel until the first failure.
                    foreach (var channel in image.Channels)
                    {
                        var sourceChannelName = channel.ChannelName;

                        // ChannelColor decides the name for process channels, so a cyan channel is
                        // matched as "cyan" whatever its own ChannelName says.
                        var channelTypeName = channel.ColorDefinition.ChannelColor;

                        if (channelTypeName == ChannelType.cyan) sourceChannelName = CYAN_STR.ToLowerInvariant();
                        else if (channelTypeName == ChannelType.magenta) sourceChannelName = MAGENTA_STR.ToLowerInvariant();
                        else if (channelTypeName == ChannelType.yellow) sourceChannelName = YELLOW_STR.ToLowerInvariant();
                        else if (channelTypeName == ChannelType.black) sourceChannelName = BLACK_STR.ToLowerInvariant();
                        else if (channel.ChannelName.StartsWith(MULTI_ICC_PREFIX)) sourceChannelName = channel.ChannelName.Replace(MULTI_ICC_PREFIX, string.Empty);

                        // The comparison ignores case, so a rule naming "Cyan" matches the lowered
                        // "cyan".
                        if (string.Equals(sourceChannelName, ruleMapping.InputChannelName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The channel's spot detail id must belong to the spot color the rule
                            // refers to; a detail from a different spot color yields null here.
                            var localSpotDetail = localSpot.GetDetail(channel.ColorDefinition.SpotColorDetailID);
                            if (localSpotDetail == null)
                            {
                                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                                {
                                    GroupID = UpdateGroup.CreateOrImportJob,
                                    Rank = MsgRank.High,
                                    Description = Resources.WorkflowJob_ProofJobticket_SpotColorSetNotUsed,
                                };

                                valRes.errors.Add(result);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the rule up by id in the database entities; a null result means no such rule is
        /// stored.
        /// </summary>
        private void ValidateChannelMappingRuleID(Guid guid, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            var rule = _dbEntites.ChannelMappingRules.Get(guid);
            if (rule == null)
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_ChannelMappingRuleNotFound,
                };
                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Same check as the id lookup but by the trimmed rule name, with the same error text.
        /// </summary>
        private void ValidateChannelMappingRuleName(string ruleName, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            var rule = _dbEntites.ChannelMappingRules.Get(ruleName);
            if (rule == null)
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_ChannelMappingRuleNotFound,
                };
                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Checks only when the ticket gives a standard id. The standard is found by the image's
        /// standard name; if no standard has that name no error is raised, and otherwise its ID
        /// must equal the ticket's id.
        /// </summary>
        private void ValidateColorManagementStandardId(ImageDef image, QUARORIO.CPTypes.Classes.JobTicket.ColorManagement cm, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (cm.StandardId == Guid.Empty)
                return;

            CP.Standard.Standard standard = _standardPool.GetStandardByName(image.ColorProcess.StandardName);
            if (standard != null && cm.StandardId != standard.ID)
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_StandardNotSet,
                };

                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// A ticket standard name passes when it equals the image's standard name either as is or
        /// with "_Imported" removed; for example image "Offset_Imported" accepts ticket "Offset".
        /// The comparison is case-sensitive.
        /// </summary>
        private void ValidateColorManagementStandardName(ImageDef image, Guid workflowId, QUARORIO.CPTypes.Classes.JobTicket.ColorManagement cm, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (string.IsNullOrEmpty(cm.StandardName))
                return;

            // Replace removes every occurrence of "_Imported", not only a trailing one.
            string imageStandardName = image.ColorProcess.StandardName.Replace("_Imported", string.Empty);

            if (cm.StandardName != image.ColorProcess.StandardName && cm.StandardName != imageStandardName)
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                };

                // The hotfolder is looked up only after a mismatch, and only to choose the error
                // text.
                var hf = GetHotfolder(workflowId);

                // The literal "Unknown" gets its own message naming the smart hotfolder rule set,
                // or Resources.None when no hotfolder or rule set id is known.
                if (cm.StandardName == "Unknown")
                {
                    string ruleSetName = GetSmartHotfolderRuleSetName(hf != null ? hf.RulesetForSmartHotfolder : Guid.Empty);
                    result.Description = string.Format(Resources.WorkflowJob_ProofJobticket_NoRuleAppliesToTheImageFileName, ruleSetName);
                }
                else if (hf != null)
                {
                    if (hf.HotfolderType == HotfolderType.ApplyColormanagement)
                    {
                        result.Description = Resources.WorkflowJob_ProofJobticket_StandardNotSet;
                    }
                    else if (hf.HotfolderType == HotfolderType.SmartHotfolder)
                    {
                        result.Description = string.Format(Resources.WorkflowJob_SmartHotfolder_StandardNotSet, cm.StandardName);
                    }
                }
                else
                {
                    result.Description = Resources.WorkflowJob_ProofJobticket_StandardNotSet;
                }

                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Returns Resources.None for an empty id; otherwise loads the rule set XML through
        /// _dbCommon into ruleSet, parses it with SetXml and returns the entity's Name.
        /// </summary>
        private string GetSmartHotfolderRuleSetName(Guid shfRuleSetId)
        {
            var name = string.Empty;
            if (shfRuleSetId == Guid.Empty)
            {
                name = Resources.None;
            }
            else
            {
                CPTypes.Classes.SmartHotfolderRuleEntity smartHotfolderRuleSetEntity = new CPTypes.Classes.SmartHotfolderRuleEntity();
                string ruleSet = string.Empty;
                _dbCommon.GetSingleSmartHotfolderRuleSet(shfRuleSetId, ref ruleSet);
                smartHotfolderRuleSetEntity.SetXml(ruleSet);
                name = smartHotfolderRuleSetEntity.Name;
            }

            return name;
        }

        /// <summary>
        /// Returns null when the workflow is not in the cache, when no database entities were
        /// given, or when no loaded hotfolder has an ID equal to the workflow's Hotfolder; each
        /// call reloads the full hotfolder list.
        /// </summary>
        private IHotfolder GetHotfolder(System.Guid workflowId)
        {
            IHotfolder Hf = null;
            IWorkflow wf = _workflowCache.Get(workflowId);
            if (wf != null && _dbEntites != null)
            {
                System.Collections.Generic.List<IWorkflowElement> objHfs = new System.Collections.Generic.List<IWorkflowElement>();

                _dbEntites.GetHotfolders(out objHfs);
                // The first element whose ID matches is cast to IHotfolder.
                Hf = (IHotfolder)objHfs.FirstOrDefault(
                    delegate(IWorkflowElement data)
                    {
                        if (data.ID == wf.Hotfolder)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    });
            }

            return Hf;
        }


        /// <summary>
        /// Runs two independent checks, so one image can get both a scale error and a crop error.
        /// </summary>
        private void ValidateCropAndScale(ImageDef image, PrintingFunction pf, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            // withouth the PrintingFunction, Scale and Crop doesn't matter in the validation
            if (pf != null && pf.Scale != null)
            {
                // Each scale axis must lie above 0 and at most 100; for example 0 fails, 100
                // passes and 100.5 fails.
                if (pf.Scale.ScaleX <= 0 || pf.Scale.ScaleY <= 0
                    || pf.Scale.ScaleX > 100 || pf.Scale.ScaleY > 100)
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_InvalidScaleValues,
                    };

                    valRes.errors.Add(result);
                }
            }

            if (pf != null && pf.Crop != null)
            {
                // Each crop side must be zero or positive; any single negative side raises one
                // error.
                if (pf.Crop.Bottom < 0 || pf.Crop.Left < 0
                    || pf.Crop.Right < 0 || pf.Crop.Top < 0)
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_InvalidCropValues,
                    };

                    valRes.errors.Add(result);
                }
            }
        }

        /// <summary>
        /// Skips tickets without sharpening or with method None. Dot proofs reject sharpening
        /// outright, RGB channel sets are checked against the RGB fields, and every other color
        /// space uses the CMYK fields.
        /// </summary>
        private void ValidateSharpening(ImageDef image, Sharpening sharpening, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (sharpening != null && sharpening.CurrentSharpness != SharpnessMethodType.None)
            {
                if (image.ColorProcess != null &&
                    image.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.ErrMsg_NoSharpDP,
                    };

                    // Sharpening is rejected for dot proofs. The return skips the range
                    // checks, so this is the only error in that case.
                    valRes.errors.Add(result);
                    return;
                }

                // The color space is derived from the image's channels, not from the ticket.
                if (ColorspaceFromChannels.GetColorSpace(image.Channels) == ColorSpace.csRGB)
                {
                    if (sharpening.CurrentSharpness == SharpnessMethodType.Sharpness)
                    {
                        // Sharpness must lie in 0 to 20; for example 21 fails.
                        if (sharpening.SharpnessRGB < 0 || sharpening.SharpnessRGB > 20)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidSharpnessValues,
                            };
                            valRes.errors.Add(result);
                            return;
                        }
                    }
                    else if (sharpening.CurrentSharpness == SharpnessMethodType.Unsharp)
                    {
                        if (sharpening.UnsharpAmountRGB < 0 || sharpening.UnsharpAmountRGB > 500)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpAmountValues,
                            };
                            valRes.errors.Add(result);
                        }

                        if (sharpening.UnsharpRadiusRGB < 0 || sharpening.UnsharpRadiusRGB > 250)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpRadiusValues,
                            };
                            valRes.errors.Add(result);
                        }

                        if (sharpening.UnsharpThresholdRGB < 0 || sharpening.UnsharpThresholdRGB > 255)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpThresholdValues,
                            };
                            valRes.errors.Add(result);
                            return;
                        }
                    }
                }
                else
                {
                    // Same ranges as the RGB branch, read from the CMYK fields.
                    if (sharpening.CurrentSharpness == SharpnessMethodType.Sharpness)
                    {
                        if (sharpening.SharpnessCMYK < 0 || sharpening.SharpnessCMYK > 20)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidSharpnessValues,
                            };

                            valRes.errors.Add(result);
                            return;
                        }
                    }
                    else if (sharpening.CurrentSharpness == SharpnessMethodType.Unsharp)
                    {
                        if (sharpening.UnsharpAmountCMYK < 0 || sharpening.UnsharpAmountCMYK > 500)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpAmountValues,
                            };
                            valRes.errors.Add(result);
                        }

                        if (sharpening.UnsharpRadiusCMYK < 0 || sharpening.UnsharpRadiusCMYK > 250)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpRadiusValues,
                            };
                            valRes.errors.Add(result);
                        }

                        if (sharpening.UnsharpThresholdCMYK < 0 || sharpening.UnsharpThresholdCMYK > 255)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_InvalidUnsharpThresholdValues,
                            };
                            valRes.errors.Add(result);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Only the exact string "-1" is rejected; page lists such as "1" or "2-4" pass untouched.
        /// </summary>
        private void ValidateMultiPage(ImageDef image, PrintingFunction pf, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (!string.IsNullOrEmpty(pf.Pages) && pf.Pages == "-1") //  -1 means entire pdf file
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_InvalidPageNumber,
                };

                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Skips tickets without a profile name. An mx5 name needs the Mx5 licence and an mxd name
        /// needs the OpenColor licence; a failed licence check ends the method. Otherwise the name
        /// must exactly match the profile the image resolved for its profile type and proof type.
        /// </summary>
        private void ValidateColorManagementCustomStandard(ImageDef image, QUARORIO.CPTypes.Classes.JobTicket.ColorManagement cm, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (string.IsNullOrEmpty(cm.ProfileName))
                return;

            if (cm.ProfileName.ToLowerInvariant().EndsWith(FILE_EXTENSION_MXD) || cm.ProfileName.ToLowerInvariant().EndsWith(FILE_EXTENSION_MX5))
            {
                // A name can end with only one of the two extensions, so at most one licence check
                // applies.
                var mx5File = cm.ProfileName.ToLowerInvariant().EndsWith(FILE_EXTENSION_MX5);
                bool mxdFile = cm.ProfileName.ToLowerInvariant().EndsWith(FILE_EXTENSION_MXD);

                if (mx5File && !_productInfo.IsLicenseAvailable(Licenses.Mx5))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_Mx5DotProof_LicenseCheckFailed,
                    };

                    valRes.errors.Add(result);
                    return;
                }
                if (mxdFile && !_productInfo.IsLicenseAvailable(Licenses.OpenColor))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_OpenColorDotProof_LicenseCheckFailed,
                    };

                    valRes.errors.Add(result);
                    return;
                }
            }

            // Profile types other than the three listed add no error here.
            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.ICCProfile:
                    // For ICC profiles the ticket name must match the input profile,
                    // case-sensitively.
                    var icc = image.ColorProcess.UsedProfile as IICC;
                    if (cm.ProfileName != icc.InputProfile)
                    {
                        var result = new JobCommonError<Caching.Interfaces.IJobElement>
                        {
                            GroupID = UpdateGroup.CreateOrImportJob,
                            Rank = MsgRank.High,
                            Description = Resources.WorkflowJob_ProofJobticket_ProfileNotSet,
                        };

                        valRes.errors.Add(result);
                        return;
                    }
                    break;

                case ProfileType.MxnProfile:
                    var MXN = image.ColorProcess.UsedProfile as IMXN;
                    // Dot proofs compare against the dot proof profile and all other proof types
                    // against the contone profile.
                    if (image.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                    {
                        if (cm.ProfileName != MXN.DotProofProfile)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_ProfileNotSet,
                            };

                            valRes.errors.Add(result);
                            return;
                        }

                    }
                    else
                    {
                        if (cm.ProfileName != MXN.ContoneProfile)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_ProfileNotSet,
                            };

                            valRes.errors.Add(result);
                            return;
                        }
                    }
                    break;
                case ProfileType.MxProfile:
                    // Same comparison as the MXN case, read from the IMX profile.
                    var MX = image.ColorProcess.UsedProfile as IMX;
                    if (image.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                    {
                        if (cm.ProfileName != MX.DotProofProfile)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_ProfileNotSet,
                            };

                            valRes.errors.Add(result);
                            return;
                        }

                    }
                    else
                    {
                        if (cm.ProfileName != MX.ContoneProfile)
                        {
                            var result = new JobCommonError<Caching.Interfaces.IJobElement>
                            {
                                GroupID = UpdateGroup.CreateOrImportJob,
                                Rank = MsgRank.High,
                                Description = Resources.WorkflowJob_ProofJobticket_ProfileNotSet,
                            };

                            valRes.errors.Add(result);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Flags any job name containing one or more of the characters &lt; &gt; : " / \ | ? *; for
        /// example "Job:1" fails and "Job_1" passes.
        /// </summary>
        private void ValidateJobName(IJob job, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            // Regex.Escape makes the backslash and the other metacharacters literal inside the
            // character class.
            var regex = new Regex("[" + Regex.Escape("<>:\"/\\|?*") + "]+"); // invalid characters https://support.microsoft.com/en-us/kb/3000483

            if (regex.IsMatch(job.Name))
            {
                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_InvalidCharactersInJobName,
                };
                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Runs only when the ticket names a paper. Two independent checks follow: the paper must
        /// exist and belong to the job's printer, and the workflow must mark that printer as in
        /// use.
        /// </summary>
        private void ValidateOutputDevicePrinterPaper(Guid printerID, Guid workflowId, OutputDevice outputDevice, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (outputDevice.PrinterPaperId != Guid.Empty)
            {
                var printerPaper = _printerPool.GetPrinterPaper(outputDevice.PrinterPaperId);
                // A paper that exists but belongs to another printer gives the same error as a
                // missing paper.
                if (printerPaper == null || printerPaper.PrinterID != printerID)
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_PrinterNotChanged,
                    };
                    valRes.errors.Add(result);
                }

                var wf = _workflowCache.Get(workflowId);
                // When the workflow is not in the cache, for example with an empty id because no
                // frame held the image, the in-use check is skipped.
                if (wf != null)
                {
                    bool printerInUse = false;
                    // Only the entry keyed by the job's printer matters; settings for other
                    // printers are ignored.
                    foreach (var pItem in wf.WFPrinterSettings)
                    {
                        if (pItem.Key == printerID)
                        {
                            if (pItem.Value.InUse)
                            {
                                printerInUse = true;
                                break;
                            }
                        }
                    }

                    if (!printerInUse)
                    {
                        var result = new JobCommonError<Caching.Interfaces.IJobElement>
                        {
                            GroupID = UpdateGroup.CreateOrImportJob,
                            Rank = MsgRank.High,
                            Description = Resources.WorkflowJob_ProofJobticket_PrinterNotInUse,
                        };
                        valRes.errors.Add(result);
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty remote site id must resolve in the pool; only when the id is empty is the
        /// name checked, and both empty gives no error.
        /// </summary>
        private void ValidateRemoteSiteName(ImageDef image, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if ((image.SourceImageDescription.ProcessDefinition.RemoteSite.RemoteSiteID != Guid.Empty && _remoteSitePool.GetRemoteSite(image.SourceImageDescription.ProcessDefinition.RemoteSite.RemoteSiteID) == null)
                || (image.SourceImageDescription.ProcessDefinition.RemoteSite.RemoteSiteID == Guid.Empty && !string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.RemoteSiteName) && _remoteSitePool.GetRemoteSiteByName(image.SourceImageDescription.ProcessDefinition.RemoteSite.RemoteSiteName) == null))
            {//Validate Remote Site ID or Remore Site Name

                var result = new JobCommonError<Caching.Interfaces.IJobElement>
                {
                    GroupID = UpdateGroup.CreateOrImportJob,
                    Rank = MsgRank.High,
                    Description = Resources.WorkflowJob_ProofJobticket_RemoteSiteNotFound,
                };

                valRes.errors.Add(result);
            }
        }

        /// <summary>
        /// Skipped for MxProfile images. Otherwise channels must already be listed in PrintOrder
        /// order: each channel's index in the sorted list must equal its position. For orders [1,
        /// 3, 2] the second channel sorts to index 2, not 1, so the error is raised and the scan
        /// stops.
        /// </summary>
        private void ValidatePrintOrder(ImageDef image, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (image.ColorProcess.TypeOfProfile.Equals(ProfileType.MxProfile))
            {
                return;
            }

            var i = 0;
            foreach (var channel in image.Channels)
            {
                // OrderBy is a stable sort, so channels sharing a PrintOrder keep their listed
                // order and pass.
                if (!image.Channels.OrderBy(x => x.ColorDefinition.PrintOrder).ToList().IndexOf(channel).Equals(i))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_PrintOrderIncorrect,
                    };

                    valRes.errors.Add(result);
                    return;
                }
                i++;
            }
        }

        /// <summary>
        /// Runs up to three checks in order and stops at the first one that fails: every entry
        /// needs a color name, every given gradation path must exist, and each such file must
        /// contain the text "Akima".
        /// </summary>
        private void ValidateColorGradationMapping(ImageDef image, ref IValidatorResult<Caching.Interfaces.IJobElement> valRes)
        {
            if (image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.Count > 0)
            {
                if (image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.Any(x => string.IsNullOrEmpty(x.ColorName)))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_ColorGradationDetailsNotFound,
                    };

                    valRes.errors.Add(result);
                    return;
                }

                // Entries with an empty path skip both file checks.
                if (image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.Any(x => !string.IsNullOrEmpty(x.GradationPath) && !System.IO.File.Exists(x.GradationPath)))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_ColorGradationFileNotFound,
                    };
                    valRes.errors.Add(result);
                    return;
                }

                // Reads each referenced file in full; files that pass the existence check but lack
                // the text get the not-valid error.
                if (image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.Any(x => !string.IsNullOrEmpty(x.GradationPath) && !System.IO.File.ReadAllText(x.GradationPath).Contains("Akima")))
                {
                    var result = new JobCommonError<Caching.Interfaces.IJobElement>
                    {
                        GroupID = UpdateGroup.CreateOrImportJob,
                        Rank = MsgRank.High,
                        Description = Resources.WorkflowJob_ProofJobticket_ColorGradationFileNotValid,
                    };
                    valRes.errors.Add(result);
                }
            }

        }
    }
}
