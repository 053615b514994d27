/*
 * Builds a proof job ticket from incoming files. The files are grouped into images, and each group
 * becomes an Image entry listing its file names. The hotfolder's smart rule set, when one is
 * configured, is applied to each image's first file to choose a color profile or standard and any
 * active spot color sets. If no group gets a match, color management falls back to "Unknown" when
 * a rule set demanded it, otherwise to the workflow's proof standard or to a profile taken from
 * the workflow's color process. The hotfolder XML is read once, but it is reparsed and its rule
 * set looked up again for every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Db;
using QUARORIO.Types;
using QUARORIO.XmlClasses.ImageCombinations;

namespace QUARORIO.Caching.Managers
{
    using Image = QUARORIO.CPTypes.Classes.JobTicket.Image;
    /// <summary>
    /// Declares no fields of its own, so each NewProofXml call works on a fresh ticket and fresh
    /// local state.
    /// </summary>
    [Log("Jobticket")]
    public class ProofJobTicketCreator : TraceBase<ProofJobTicketCreator>, IProofJobTicketCreator
    {
        public IQuarorioResult NewProofXml(Dictionary<string, IPageSelectionInfo> files, IWorkflow workflow, QUARORIO.Caching.Interfaces.IHfServiceSystem env, Guid patternId, out bool isRecognized, out JobTicket proofXml)
        {
            // The out values are set before any early return, so callers get an empty ticket and
            // isRecognized false even when an error result comes back.
            proofXml = new JobTicket();
            isRecognized = false;

            // Once any selected rule set asks for it, this flag stays true for the rest of the
            // call. It only takes effect if no group ends up recognized.
            bool putJobInError = false;
            // Remembers single-file names already added. A repeated single file skips its whole
            // group, so no extra Image is created and no rules run for it. Sub-image groups are
            // not checked against this list.
            List<string> files_ = new List<string>();

            List<ImageFileGroup> imageFilesGroups;
            var sDbFileSettings = env.HotfolderDb.DBCommon.GetDbFileSettings();
            // On a grouping error, that result is returned at once with the still-empty ticket.
            IQuarorioResult result = JobManager.GroupImagesForJobs(files, patternId, sDbFileSettings, env.Interop.HFTools, out imageFilesGroups,
                                                              workflow.RipSettings.DontRipPhotoshopEps,
                                                              workflow.RipSettings.AdvancedRipProperties);
            if (result.IsError)
                return result; // Return error.

            string hotfolderXml = string.Empty;
            // A failed read and an empty hotfolder XML are both treated as errors.
            if (!env.HotfolderDb.DBCommon.GetHotfolder(workflow.Hotfolder, ref hotfolderXml) || string.IsNullOrEmpty(hotfolderXml))
                return QuarorioResultFactory.GetCustomError("Problem with reading Hotfolder in 'CreateProofXmlIntern' method");

            // Create an image entry for each image file group.
            foreach (var imageFilesGroup in imageFilesGroups)
            {
                Image image = new Image { Identifier = string.Empty, PatternId = patternId };
                // A group with sub-images becomes one Image holding every sub-image file. Either
                // branch leaves the Image with at least one file.
                if (imageFilesGroup.ImageFilesGroup.files.file.SubImages != null 
                    && imageFilesGroup.ImageFilesGroup.files.file.SubImages.files.Length > 0)
                {
                    foreach (t_ImageFileHierachyFile subImage in imageFilesGroup.ImageFilesGroup.files.file.SubImages.files)
                    {
                        Trace(TraceLevels.Info, subImage.FileName);

                        File file = new File { FileName = subImage.FileName };
                        image.Files.Add(file);
                    }
                }
                else
                {
                    Trace(TraceLevels.Info, imageFilesGroup.ImageFilesGroup.files.file.FileName);

                    if (files_.Contains(imageFilesGroup.ImageFilesGroup.files.file.FileName))
                        continue;

                    files_.Add(imageFilesGroup.ImageFilesGroup.files.file.FileName);
                    File file = new File { FileName = imageFilesGroup.ImageFilesGroup.files.file.FileName };
                    image.Files.Add(file);
                }
                proofXml.Images.Add(image);

                // The XML is parsed again for each group, and the rule set below is fetched from
                // the database again for each group.
                var hfDoc = new XmlDocument();
                hfDoc.LoadXml(hotfolderXml);

                QUARORIO.CPTypes.Classes.SmartHotfolderRuleEntity selectedRuleSet = GetSmartHotfolderRuleEntity(env.HotfolderDb.DBCommon, hfDoc);

                if (selectedRuleSet != null)
                {
                    string firstMatch = string.Empty;
                    string detectedObject = string.Empty;
                    string message = string.Empty;
                    SmartHotfolderRuleDetailsEntity ruleDetails = new SmartHotfolderRuleDetailsEntity();

                    string fileNameForMatching = string.Empty;

                    if (selectedRuleSet.PutJobInErrorInCaseNoRuleApplied)
                    {
                        putJobInError = true;
                    }

                    if (image.Files.Count > 0)
                    {
                        // Rules are matched against the first file only, which is the first
                        // sub-image for multi-file groups.
                        fileNameForMatching = image.Files[0].FileName;
                    }

                    string imagePath = hfDoc.DocumentElement.SelectSingleNode("Path").InnerText;
                    env.SmartHotfolderRuleSetApplier.ApplyRules(selectedRuleSet, imagePath, fileNameForMatching, out firstMatch, out ruleDetails, out message, out detectedObject);

                    // An empty match leaves this group unrecognized, but the loop continues with
                    // the remaining groups.
                    if (string.IsNullOrEmpty(firstMatch))
                    {
                        Trace(TraceLevels.Error, "FirstMatch is empty for " + fileNameForMatching + " " + imagePath);
                    }
                    else
                    {
                        var selectedProfile = string.Empty;
                        var selectedStandard = string.Empty;
                        // With SearchCustomProfile the match is a profile name, otherwise it is a
                        // standard name. Exactly one of the two ends up non-empty.
                        if (selectedRuleSet.SearchType == SmartHotfolderRuleSearchType.SearchCustomProfile)
                        {
                            selectedProfile = firstMatch;
                        }
                        else
                        {
                            selectedStandard = firstMatch;
                        }

                        // A new ColorManagement is created on every match, so when several groups
                        // match, the last one determines the ticket's values.
                        proofXml.ProcessDefinition.ColorManagement = new QUARORIO.CPTypes.Classes.JobTicket.ColorManagement();
                        proofXml.ProcessDefinition.ColorManagement.ProfileName = selectedProfile;
                        proofXml.ProcessDefinition.ColorManagement.StandardName = selectedStandard;
                        if (!string.IsNullOrEmpty(selectedStandard))
                        {
                            // GetStandardId yields Guid.Empty when no stored standard has exactly
                            // this name.
                            proofXml.ProcessDefinition.ColorManagement.StandardId = GetStandardId(selectedStandard, env.HotfolderDb.DBCommon);
                        }
                        else
                        {
                            proofXml.ProcessDefinition.ColorManagement.StandardId = Guid.Empty;
                        }

                        // Only active spot sets are copied, in their original order. If none are
                        // active, SpotSets keeps whatever an earlier group set.
                        var dbSpotSets = ruleDetails.SpotSets.Where(x => x.Active).ToList();
                        if (dbSpotSets.Count > 0)
                        {
                            var spotSets = new List<SpotColorSet>();
                            foreach (var dbSpotSet in dbSpotSets)
                            {
                                SpotColorSet spotSet = new SpotColorSet();
                                spotSet.Name = dbSpotSet.Name;
                                spotSet.Priority = dbSpotSet.Priority;
                                // An empty gradation leaves GradationPath at its default.
                                if (!string.IsNullOrEmpty(dbSpotSet.Gradation))
                                {
                                    spotSet.GradationPath = dbSpotSet.Gradation;
                                }

                                spotSets.Add(spotSet);
                            }
                            proofXml.ProcessDefinition.SpotSets = spotSets;
                        }

                        // A single matching group is enough to mark the whole ticket as
                        // recognized.
                        isRecognized = true;
                    }
                }
            }

            if (!isRecognized)
            {
                Trace(TraceLevels.Error, "Jobticket not recognized");

                proofXml.ProcessDefinition.ColorManagement = new QUARORIO.CPTypes.Classes.JobTicket.ColorManagement();

                if (putJobInError)
                {
                    // Only the standard name is set here. Profile name and standard id keep the
                    // defaults of the new ColorManagement.
                    proofXml.ProcessDefinition.ColorManagement.StandardName = "Unknown";
                }
                else
                {
                    // A proof standard configured on the workflow takes precedence over any
                    // profile from the color process.
                    if (workflow.ColorManagementSettings.ProofStandardID != Guid.Empty)
                    {
                        proofXml.ProcessDefinition.ColorManagement.StandardName = workflow.ColorManagementSettings.ColorProcess.StandardName;
                        proofXml.ProcessDefinition.ColorManagement.StandardId = workflow.ColorManagementSettings.ProofStandardID;
                        proofXml.ProcessDefinition.ColorManagement.ProfileName = string.Empty;
                    }
                    else
                    {
                        var profileType = workflow.ColorManagementSettings.ColorProcess.TypeOfProfile;
                        string profileName = string.Empty;

                        //Check IMX
                        switch (profileType)
                        {
                            case ProfileType.IMX1:
                                var pdf10Profiles = workflow.ColorManagementSettings.ColorProcess.UsedProfile as IMX;
                                // DotProof selects the dot-proof profile. Every other proof type
                                // uses the contone profile.
                                if (workflow.ColorManagementSettings.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                                {
                                    profileName = pdf10Profiles.DotProofProfile;
                                }
                                else
                                {
                                    profileName = pdf10Profiles.ContoneProfile;
                                }
                                break;
                            case ProfileType.IMX1N:
                                var pdf10NProfiles = workflow.ColorManagementSettings.ColorProcess.UsedProfile as IMXN;
                                if (workflow.ColorManagementSettings.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                                {
                                    profileName = pdf10NProfiles.DotProofProfile;
                                }
                                else
                                {
                                    profileName = pdf10NProfiles.ContoneProfile;
                                }
                                break;
                            case ProfileType.ICCProfile:
                                profileName = (workflow.ColorManagementSettings.ColorProcess.UsedProfile as IICC).InputProfile;
                                break;
                        }
                        // Profile types other than the three handled cases leave the profile name
                        // empty.
                        proofXml.ProcessDefinition.ColorManagement.ProfileName = profileName;
                        proofXml.ProcessDefinition.ColorManagement.StandardName = string.Empty;
                        proofXml.ProcessDefinition.ColorManagement.StandardId = Guid.Empty;
                    }
                }
            }
            // An unrecognized ticket is not an error here: the grouping result is returned and
            // callers must check isRecognized.
            return result;
        }

        /// <summary>
        /// Returns the rule set named by the hotfolder's RulesetForSmartHotfolder element. It
        /// returns null when that element is missing, when it holds an empty Guid, or when the
        /// database has no matching entry.
        /// </summary>
        private QUARORIO.CPTypes.Classes.SmartHotfolderRuleEntity GetSmartHotfolderRuleEntity(IDbCommon db, XmlDocument hotfolderDoc)
        {
            var rulesetNode = hotfolderDoc.DocumentElement.SelectSingleNode("RulesetForSmartHotfolder");
            if (rulesetNode == null)
            {
                Trace(TraceLevels.Info, "No RuleSet.");
                return null;
            }

            // The Guid constructor throws FormatException when the element text is not a valid
            // Guid.
            var guidRuleSet = new Guid(rulesetNode.InnerText);
            if (guidRuleSet == Guid.Empty)
            {
                Trace(TraceLevels.Info, "RuleSet id not found: " + rulesetNode.InnerText);
                return null;
            }

            var ruleSet = string.Empty;
            // The database fills ruleSet by reference, and an empty string means the id was not
            // found.
            db.GetSingleSmartHotfolderRuleSet(guidRuleSet, ref ruleSet);
            if (string.IsNullOrEmpty(ruleSet))
            {
                Trace(TraceLevels.Info, "RuleSet not found: " + rulesetNode.InnerText);
                return null;
            }

            var ruleSetResult = new QUARORIO.CPTypes.Classes.SmartHotfolderRuleEntity();
            ruleSetResult.SetXml(ruleSet);
            return ruleSetResult;
        }

        /// <summary>
        /// Searches the standard names linearly with an exact, case-sensitive comparison and
        /// returns the first matching key, or Guid.Empty. For example, with {A:"X", B:"Y"} and "Y",
        /// the result is B.
        /// </summary>
        private Guid GetStandardId(string selectedStandard, IDbCommon db)
        {
            var standard = Guid.Empty;

            var standards = db.GetStandardNamesForJobCreation();
            foreach (KeyValuePair<Guid, string> pair in standards)
            {
                if (pair.Value == selectedStandard)
                {
                    standard = pair.Key;
                    break;
                }
            }
            return standard;
        }

    }
}
